/*
 * A fixed-point 3D vector made of three Float, for Quat4's rotations.
 */
namespace eltafen.Net
{
    public struct Float3
    {
        public Float x;
        public Float y;
        public Float z;

        public static Float3 New(Float x, Float y, Float z)
        {
            Float3 self;
            self.x = x;
            self.y = y;
            self.z = z;
            return self;
        }

        public static Float3 Cross(Float3 lhs, Float3 rhs)
        {
            return New(
                lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.x * rhs.y - lhs.y * rhs.x);
        }

        public static Float3 operator +(Float3 a, Float3 b)
        {
            return New(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Float3 operator *(Float3 a, Float d)
        {
            return New(a.x * d, a.y * d, a.z * d);
        }
    }
}
