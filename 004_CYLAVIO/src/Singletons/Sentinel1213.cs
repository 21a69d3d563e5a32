using System.Globalization;

namespace Singletons
{
    internal static class Sentinel1213
    {
        internal static double ParseValue(string text, CultureInfo culture) => double.Parse(text, culture);
    }
}
