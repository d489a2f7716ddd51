using System;
using System.Globalization;

/// <summary>
/// Big number of gold and HP: value = numBase * 10^cifang. Values below 1000000 (and every
/// negative value) keep cifang 0 with the plain value in numBase, e.g. 0.8 or -3 (an obstacle);
/// larger values keep 1 &lt;= numBase &lt; 10. Zero is numBase 0, cifang 0. Operators return new
/// objects, so a NumberClass shared by several holders is never changed by arithmetic.
/// </summary>
public class NumberClass
{
    public float numBase;   //底数
    public int cifang;      //次方(10的几次方)

    //显示单位: 每级1000, T之后为aa,ab...zz,aaa...
    static readonly string[] Units = { "", "K", "M", "B", "T" };

    public NumberClass()
    {
    }

    public NumberClass(float num)
    {
        Set(num, 0);
    }

    /// <summary>
    /// Stores m * 10^e in the form above. A negative value past float range is held as
    /// float.MinValue.
    /// </summary>
    NumberClass Set(double m, int e)
    {
        numBase = 0;
        cifang = 0;
        if (m == 0 || double.IsNaN(m))
            return this;
        int k = (int)Math.Floor(Math.Log10(Math.Abs(m)));
        m /= Math.Pow(10, k);
        e += k;
        if (e < 6 || m < 0)
        {
            numBase = (float)Math.Max(m * Math.Pow(10, e), float.MinValue);
            return this;
        }
        float f = (float)m;
        if (f >= 10) { f /= 10; e++; }
        if (f < 1) { f *= 10; e--; }
        numBase = f;
        cifang = e;
        return this;
    }

    /// <summary>
    /// num^exp, e.g. Pow(2, 200); past double range it is worked out in log space.
    /// </summary>
    public static NumberClass Pow(float num, int exp)
    {
        double r = Math.Pow(num, exp);
        if (!double.IsInfinity(r))
            return new NumberClass().Set(r, 0);
        double lg = exp * Math.Log10(Math.Abs(num));
        int e = (int)Math.Floor(lg);
        double m = Math.Pow(10, lg - e);
        return new NumberClass().Set(num < 0 && exp % 2 != 0 ? -m : m, e);
    }

    /// <summary>
    /// Reads ToString's form ("12.5K", "1.02aa", "-3") and plain numbers ("450").
    /// </summary>
    public static NumberClass Parse(string str)
    {
        str = str.Trim();
        int i = str.Length;
        while (i > 0 && char.IsLetter(str[i - 1]))
            i--;
        double m = double.Parse(str.Substring(0, i), NumberStyles.Float, CultureInfo.InvariantCulture);
        return new NumberClass().Set(m, 3 * UnitIndex(str.Substring(i)));
    }

    /// <summary>
    /// Short display form: up to two decimals and a unit per power of 1000, e.g. 0.8, 999, 1.5K,
    /// 153.6K, 12.35M, 1.61aa. Only a negative value starts with "-".
    /// </summary>
    public override string ToString()
    {
        if (numBase == 0)
            return "0";
        double m = Math.Abs(numBase);
        int e = cifang + (int)Math.Floor(Math.Log10(m));
        m /= Math.Pow(10, e - cifang);
        int n = e < 3 ? 0 : e / 3;
        string text = (m * Math.Pow(10, e - 3 * n)).ToString("0.##", CultureInfo.InvariantCulture);
        if (text == "1000")
        {
            n++;
            text = "1";
        }
        return (numBase < 0 ? "-" : "") + text + Unit(n);
    }

    static string Unit(int n)
    {
        if (n < Units.Length)
            return Units[n];
        n -= Units.Length;
        int len = 2;
        for (long size = 26 * 26; n >= size; size *= 26, len++)
            n -= (int)size;
        string unit = "";
        for (int i = 0; i < len; i++, n /= 26)
            unit = (char)('a' + n % 26) + unit;
        return unit;
    }

    static int UnitIndex(string unit)
    {
        int n = Array.IndexOf(Units, unit);
        if (n >= 0)
            return n;
        if (unit.Length < 2)
            throw new FormatException("NumberClass: unknown unit " + unit);
        n = Units.Length;
        for (int len = 2; len < unit.Length; len++)
            n += (int)Math.Pow(26, len);
        int k = 0;
        foreach (char c in unit)
        {
            if (c < 'a' || c > 'z')
                throw new FormatException("NumberClass: unknown unit " + unit);
            k = k * 26 + (c - 'a');
        }
        return n + k;
    }

    static NumberClass Sum(NumberClass a, NumberClass b, int sign)
    {
        int e = Math.Max(a.cifang, b.cifang);
        return new NumberClass().Set(a.numBase * Math.Pow(10, a.cifang - e) + sign * b.numBase * Math.Pow(10, b.cifang - e), e);
    }

    public static NumberClass operator +(NumberClass a, NumberClass b)
    {
        return Sum(a, b, 1);
    }

    //减到0或以下时cifang为0,numBase<=0(怪物死亡判断)
    public static NumberClass operator -(NumberClass a, NumberClass b)
    {
        return Sum(a, b, -1);
    }

    public static NumberClass operator *(NumberClass a, float b)
    {
        return new NumberClass().Set((double)a.numBase * b, a.cifang);
    }

    public static NumberClass operator /(NumberClass a, int b)
    {
        return new NumberClass().Set((double)a.numBase / b, a.cifang);
    }

    /// <summary>
    /// The ratio a/b as a float, e.g. for a progress bar; 0 when b is zero.
    /// </summary>
    public static float operator /(NumberClass a, NumberClass b)
    {
        if (b.numBase == 0)
            return 0;
        return (float)(a.numBase / (double)b.numBase * Math.Pow(10, a.cifang - b.cifang));
    }

    public static bool operator >(NumberClass a, NumberClass b)
    {
        return (a - b).numBase > 0;
    }

    public static bool operator <(NumberClass a, NumberClass b)
    {
        return (a - b).numBase < 0;
    }

    public static bool operator >=(NumberClass a, NumberClass b)
    {
        return (a - b).numBase >= 0;
    }

    public static bool operator <=(NumberClass a, NumberClass b)
    {
        return (a - b).numBase <= 0;
    }
}
