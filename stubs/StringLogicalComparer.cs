// Stand-in for the outside StringLogicalComparer: compares strings the way a person reads them,
// numbers inside names by value, so "WS2" comes before "WS10". Where two numbers have the same
// value, the one with more leading zeroes comes first (DefaultZeroesFirst).
using System;
using System.Collections;

public class StringLogicalComparer : IComparer
{
    public static readonly IComparer DefaultZeroesFirst = new StringLogicalComparer();

    public int Compare(object x, object y)
    {
        string a = (string)x, b = (string)y;
        int i = 0, j = 0;
        while (i < a.Length && j < b.Length)
        {
            int result;
            if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
            {
                int si = i, sj = j;
                while (i < a.Length && char.IsDigit(a[i])) i++;
                while (j < b.Length && char.IsDigit(b[j])) j++;
                string na = a.Substring(si, i - si), nb = b.Substring(sj, j - sj);
                string ta = na.TrimStart('0'), tb = nb.TrimStart('0');
                // Equal digit counts compare as text; otherwise the longer number is larger.
                result = ta.Length != tb.Length ? ta.Length - tb.Length : string.CompareOrdinal(ta, tb);
                if (result == 0)
                    result = nb.Length - na.Length;
            }
            else
            {
                result = char.ToUpperInvariant(a[i]).CompareTo(char.ToUpperInvariant(b[j]));
                i++;
                j++;
            }
            if (result != 0)
                return result;
        }
        return (a.Length - i) - (b.Length - j);
    }
}
