using System.Globalization;

namespace Singletons
{
    internal static class CultureDoubleParser
    {
        internal static double ParseValue(string text, CultureInfo culture) => double.Parse(text, culture);
    }
}
