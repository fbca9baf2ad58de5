/*
 * Represents a rotation as a quaternion with Float components and provides the usual operations on
 * it. Callers build one with New, AngleAxis or Euler, combine rotations with the product operator,
 * and apply them to Float3 points or turn them into a Mat44. Lerp and any long chain of products
 * can move the result off unit length, so Normalize or Normalized is meant to follow them.
 */
using System;
using eltafen.Net;

public struct Quat4
{
    public Float x;
    public Float y;
    public Float z;
    public Float w;
    /// <summary>
    /// Maps index 0 to 3 onto x, y, z and w in that order, so this[3] is w. Any other index throws
    /// in both get and set.
    /// </summary>
    public Float this[int index]
    {
        get
        {
            switch (index)
            {
                case 0:
                    return x;
                case 1:
                    return y;
                case 2:
                    return z;
                case 3:
                    return w;
                default:
                    throw new Exception("invalid index!");
            }
        }
        set
        {
            switch (index)
            {
                case 0:
                    x = value;
                    break;
                case 1:
                    y = value;
                    break;
                case 2:
                    z = value;
                    break;
                case 3:
                    w = value;
                    break;
                default:
                    throw new Exception("invalid index!");
            }
        }
    }
    public Quat4 Normalized
    {
        get { return Normalize(this); }
    }
    public static Quat4 New(Float x, Float y, Float z, Float w)
    {
        Quat4 self;
        self.x = x;
        self.y = y;
        self.z = z;
        self.w = w;
        return self;
    }
    public static Quat4 New(double x, double y, double z, double w)
    {
        Quat4 self;
        self.x = Float.New(x);
        self.y = Float.New(y);
        self.z = Float.New(z);
        self.w = Float.New(w);
        return self;
    }
    /// <summary>
    /// This is the Hamilton product. As a rotation, lhs * rhs applies rhs first and then lhs, so
    /// the order of the operands matters.
    /// </summary>
    public static Quat4 operator *(Quat4 lhs, Quat4 rhs)
    {
        return New(
            lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
            lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
            lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
            lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
    }
    /// <summary>
    /// Uses the cross-product form v + 2w(q×v) + 2q×(q×v). This equals rotating the point only when
    /// the quaternion has unit length.
    /// </summary>
    public static Float3 operator *(Quat4 rotation, Float3 point)
    {
        Float3 xyz = Float3.New(rotation.x, rotation.y, rotation.z);
        Float3 t = Float3.Cross(xyz, point);
        Float3 xyzt = Float3.Cross(xyz, t);
        return point + t * (rotation.w * Float.New(2)) + xyzt * Float.New(2);
    }
    /// <summary>
    /// The axis is used as given, with no normalizing, so a unit-length result needs a unit-length
    /// axis.
    /// </summary>
    public static Quat4 AngleAxis(Float angle, Float3 axis)
    {
        Float s = Float.Sin(angle * Float.inverse_1_2, 5);
        Quat4 res;
        res.x = axis.x * s;
        res.y = axis.y * s;
        res.z = axis.z * s;
        res.w = Float.Cos(angle * Float.inverse_1_2, 5);
        return res;
    }
    public static Float Dot(Quat4 lhs, Quat4 rhs)
    {
        return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z + lhs.w * rhs.w;
    }
    public static Quat4 Euler(Float3 euler)
    {
        return Euler(euler.x, euler.y, euler.z);
    }
    /// <summary>
    /// Builds the quaternion from the sines and cosines of each input scaled by Float.inverse_1_2.
    /// With all three inputs at zero, every sine is 0 and every cosine is 1, which gives (0, 0, 0,
    /// 1), the same as identity.
    /// </summary>
    public static Quat4 Euler(Float pitch, Float yaw, Float roll)
    {
        Float hy = yaw * Float.inverse_1_2;
        Float hp = pitch * Float.inverse_1_2;
        Float hr = roll * Float.inverse_1_2;
        Float cy = Float.Cos(hy, 5);
        Float sy = Float.Sin(hy, 5);
        Float cp = Float.Cos(hp, 5);
        Float sp = Float.Sin(hp, 5);
        Float cr = Float.Cos(hr, 5);
        Float sr = Float.Sin(hr, 5);

        Quat4 r;
        r.x = cr * sp * cy + sr * cp * sy;
        r.y = cr * cp * sy - sr * sp * cy;
        r.z = sr * cp * cy - cr * sp * sy;
        r.w = cr * cp * cy + sr * sp * sy;
        return r;
    }
    public static Quat4 identity = New(Float.zero, Float.zero, Float.zero, Float.unit);
    /// <summary>
    /// Only negates the vector part. This matches the true inverse only when q has unit length.
    /// </summary>
    public static Quat4 Inverse(Quat4 q)
    {
        return New(-q.x, -q.y, -q.z, q.w);
    }
    /// <summary>
    /// Interpolates each component on its own. The result is generally not unit length, so callers
    /// wanting a rotation should normalize it.
    /// </summary>
    public static Quat4 Lerp(Quat4 from, Quat4 to, Float t)
    {
        return New(
            Float.Lerp(from.x, to.x, t),
            Float.Lerp(from.y, to.y, t),
            Float.Lerp(from.z, to.z, t),
            Float.Lerp(from.w, to.w, t));
    }
    /// <summary>
    /// The 2x products are built once from the doubled components. Starting from Mat44.identity
    /// leaves every cell outside the upper 3x3 as the identity set it. For the identity quaternion
    /// every product is zero, so the diagonal is 1 and the other cells are 0.
    /// </summary>
    public static Mat44 ToRotationMatrix(Quat4 q)
    {
        Float xx = q.x + q.x;
        Float yy = q.y + q.y;
        Float zz = q.z + q.z;
        Float wx = xx * q.w;
        Float wy = yy * q.w;
        Float wz = zz * q.w;
        Float xx2 = xx * q.x;
        Float xy = yy * q.x;
        Float xz = zz * q.x;
        Float yy2 = yy * q.y;
        Float yz = zz * q.y;
        Float zz2 = zz * q.z;
        Mat44 m = Mat44.identity;
        m.m00 = Float.unit - (yy2 + zz2);
        m.m01 = xy - wz;
        m.m02 = xz + wy;
        m.m10 = xy + wz;
        m.m11 = Float.unit - (xx2 + zz2);
        m.m12 = yz - wx;
        m.m20 = xz - wy;
        m.m21 = yz + wx;
        m.m22 = Float.unit - (xx2 + yy2);
        return m;
    }
    /// <summary>
    /// Scales every component by one over the square root of the sum of squares. For example, (0,
    /// 0, 0, 2) becomes (0, 0, 0, 1).
    /// </summary>
    public static Quat4 Normalize(Quat4 q)
    {
        Float mag = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
        Float magR = Float.unit / Float.Sqrt(mag);
        return New(q.x * magR, q.y * magR, q.z * magR, q.w * magR);
    }
}
