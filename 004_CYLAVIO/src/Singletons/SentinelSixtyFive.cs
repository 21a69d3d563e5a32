using CYLAVIO.Models;
namespace Singletons
{
    internal static class SentinelSixtyFive
    {
        internal static TextStyleData CreateTextStyle(string name, string font, bool bold, bool italic, double height, double widthFactor) => new TextStyleData(name, font, bold, italic, height, widthFactor);
        internal static TextStyleData EnsureTextStyle(string name, string font, bool bold, bool italic, double height, double widthFactor) => new TextStyleData(name, font, bold, italic, height, widthFactor);
    }
}
