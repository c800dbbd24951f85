namespace Ers.Util
{
    /// <summary>
    /// Numeric helpers for observation values.
    /// </summary>
    public static class NumericUtils
    {
        public static bool IsNonZero(decimal value)
        {
            return value != 0m;
        }
    }
}
