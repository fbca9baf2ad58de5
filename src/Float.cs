/*
 * The fixed-point number of configs, scripts and battle maths: a whole count of millionths, so
 * sums and products come out the same on every machine. Products and quotients are computed in
 * 128 bits and truncated toward zero. Sin and Cos sum the given number of Taylor terms (radians).
 */
using System;
using System.Globalization;

public struct Float
{
    private const long SCALE = 1000000;

    private long raw;

    public static readonly Float zero = FromRaw(0);
    public static readonly Float unit = FromRaw(SCALE);
    public static readonly Float inverse_1_2 = FromRaw(SCALE / 2);

    private static readonly Float pi = FromRaw(3141593);
    private static readonly Float half_pi = FromRaw(1570796);

    private static Float FromRaw(long raw)
    {
        Float f;
        f.raw = raw;
        return f;
    }

    public static Float New(int v)
    {
        return FromRaw(v * SCALE);
    }

    public static Float New(double v)
    {
        return FromRaw((long)Math.Round(v * SCALE));
    }

    /// <summary>
    /// Text that is not a number (an empty config field) gives zero.
    /// </summary>
    public static Float New(string v)
    {
        decimal d;
        if (!decimal.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
        {
            return zero;
        }
        return FromRaw((long)Math.Round(d * SCALE));
    }

    public static Float operator +(Float a, Float b)
    {
        return FromRaw(a.raw + b.raw);
    }

    public static Float operator -(Float a, Float b)
    {
        return FromRaw(a.raw - b.raw);
    }

    public static Float operator -(Float a)
    {
        return FromRaw(-a.raw);
    }

    public static Float operator *(Float a, Float b)
    {
        return FromRaw((long)((Int128)a.raw * b.raw / SCALE));
    }

    public static Float operator /(Float a, Float b)
    {
        return FromRaw((long)((Int128)a.raw * SCALE / b.raw));
    }

    public static explicit operator double(Float a)
    {
        return (double)a.raw / SCALE;
    }

    public static Float Sqrt(Float a)
    {
        if (a.raw <= 0)
        {
            return zero;
        }
        Int128 n = (Int128)a.raw * SCALE;
        Int128 x = (Int128)Math.Sqrt((double)n);
        while (x * x > n)
        {
            x--;
        }
        while ((x + 1) * (x + 1) <= n)
        {
            x++;
        }
        return FromRaw((long)x);
    }

    public static Float Sin(Float a, int terms)
    {
        a = Reduce(a);
        // sin(x) = sin(pi - x) brings x into [-pi/2, pi/2], where few terms are enough
        if (a.raw > half_pi.raw)
        {
            a = pi - a;
        }
        else if (a.raw < -half_pi.raw)
        {
            a = -pi - a;
        }
        Float x2 = a * a;
        Float term = a;
        Float sum = a;
        for (int i = 1; i < terms; i++)
        {
            term = -term * x2 / New((2 * i) * (2 * i + 1));
            sum = sum + term;
        }
        return sum;
    }

    public static Float Cos(Float a, int terms)
    {
        a = Reduce(a);
        // cos(x) = -cos(pi - x)
        bool negate = false;
        if (a.raw > half_pi.raw)
        {
            a = pi - a;
            negate = true;
        }
        else if (a.raw < -half_pi.raw)
        {
            a = -pi - a;
            negate = true;
        }
        Float x2 = a * a;
        Float term = unit;
        Float sum = unit;
        for (int i = 1; i < terms; i++)
        {
            term = -term * x2 / New((2 * i - 1) * (2 * i));
            sum = sum + term;
        }
        return negate ? -sum : sum;
    }

    /// <summary>
    /// The same angle within [-pi, pi].
    /// </summary>
    private static Float Reduce(Float a)
    {
        long twoPi = 2 * pi.raw;
        long r = a.raw % twoPi;
        if (r > pi.raw)
        {
            r -= twoPi;
        }
        else if (r < -pi.raw)
        {
            r += twoPi;
        }
        return FromRaw(r);
    }

    public static Float Lerp(Float a, Float b, Float t)
    {
        return a + (b - a) * t;
    }

    public override string ToString()
    {
        return ((decimal)raw / SCALE).ToString(CultureInfo.InvariantCulture);
    }
}
