/*
 * A fixed-point 4x4 matrix, mRC is row R, column C. A struct, so Quat4 fills a copy of identity.
 */
namespace eltafen.Net
{
    public struct Mat44
    {
        public Float m00, m01, m02, m03;
        public Float m10, m11, m12, m13;
        public Float m20, m21, m22, m23;
        public Float m30, m31, m32, m33;

        public static Mat44 identity
        {
            get
            {
                Mat44 m = new Mat44();
                m.m00 = m.m11 = m.m22 = m.m33 = Float.unit;
                return m;
            }
        }
    }
}
