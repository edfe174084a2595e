/*
 * Formats numbers: integers grouped with commas in the invariant culture, and fractions as rounded
 * percentages.
 */
using System;
using System.Globalization;

public class NumberFormatter
{
    public static string ValueToStringAddComma(ulong value)
    {
        // 12345 gives "12,345".
        return value.ToString("N0", CultureInfo.InvariantCulture);
    }

    public static string ValueToStringAddCommaMoney(ulong value, bool isChip)
    {
        return ValueToStringAddComma(value);
    }

    public static string ValueToStringWithPercent(float value)
    {
        // 0.256f becomes 25.6 and rounds to 26, giving "26%". Math.Round rounds halves to even, so
        // 0.125 gives "12%".
        return Math.Round(value * 100) + "%";
    }
}
