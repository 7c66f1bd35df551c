using System.Globalization;

namespace EltaFen
{
    public static class Common
    {
        /// <summary>
        /// Fixed point with the given number of decimals, in the invariant culture: 125.0 with 3
        /// gives "125.000".
        /// </summary>
        public static string MyToString(this double value, int decimals)
        {
            return value.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }
    }
}
