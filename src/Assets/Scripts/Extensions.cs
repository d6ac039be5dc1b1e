using System.Collections.Generic;

public static class Extensions
{
    // True when value equals one of values
    public static bool In<T>(this T value, params T[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (EqualityComparer<T>.Default.Equals(value, values[i])) return true;
        }
        return false;
    }
}
