/*
 * DeltaData holds a stat modifier made of a flat Plus, a Ratio in ten-thousandths and a Multiply
 * factor, and applies it to a base value as (val + Plus) × (10000 + Ratio) / 10000 × Multiply.
 * Adding two modifiers sums Plus and Ratio, multiplies Multiply and keeps a positive Tag, with the
 * right operand's Tag winning.
 */
using System;

public struct DeltaData {
    public int Plus;
    public int Ratio;
    public float Multiply;
    public int Tag;

    public DeltaData(int valPlus, int valRatio, float valMultiply = 1f) {
        Plus = valPlus;
        Ratio = valRatio;
        Multiply = valMultiply;
        Tag = 0;
    }

    /// <summary>
    /// Empty is the identity for +, with Multiply 1; new DeltaData() instead has Multiply 0, which
    /// turns every applied result into 0.
    /// </summary>
    public static DeltaData Empty { get { return new DeltaData(0, 0, 1f); } }

    public bool HasVal() {
        return Plus != 0 || Ratio != 0f || (Multiply != 1f);
    }

    public void PlusNew(int val) {
        Plus += val;
    }

    public void RatioNew(int val) {
        Ratio += val;
    }

    public void MultiplyNew(float val) {
        Multiply *= val;
    }

    public int ApplyToVal_Int(float val, bool abovezero = true) {
        float tempval = ApplyToVal(val, abovezero);
        // Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
        return (int)Math.Round(tempval);
    }

    public float ApplyToVal(float val, bool abovezero = true) {
        // E.g. val 100, Plus 20, Ratio 5000, Multiply 2: 120 × 15000 / 10000 × 2 = 360; with
        // abovezero, negative results clamp to 0.
        float ret = (val + Plus) * (Ratio + 10000) / 10000f * Multiply;
        return abovezero ? Math.Max(ret, 0f) : ret;
    }

    public override bool Equals(object obj) {
        if (!(obj is DeltaData))
            return false;

        var value = (DeltaData)obj;
        return Plus == value.Plus &&
               Ratio == value.Ratio &&
               Multiply == value.Multiply &&
               Tag == value.Tag;
    }

    public override int GetHashCode() {
        var hashCode = -1402712254;
        hashCode = hashCode * -1521134295 + Plus.GetHashCode();
        hashCode = hashCode * -1521134295 + Ratio.GetHashCode();
        hashCode = hashCode * -1521134295 + Multiply.GetHashCode();
        hashCode = hashCode * -1521134295 + Tag.GetHashCode();
        return hashCode;
    }

    public static DeltaData operator +(DeltaData ls, DeltaData lr) {
        DeltaData ret = new DeltaData();
        ret.Plus = ls.Plus + lr.Plus;
        ret.Ratio = ls.Ratio + lr.Ratio;
        ret.Multiply = ls.Multiply * lr.Multiply;

        if (ls.Tag > 0) {
            ret.Tag = ls.Tag;
        }

        if (lr.Tag > 0) {
            ret.Tag = lr.Tag;
        }
        return ret;
    }
}
