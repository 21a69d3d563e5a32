using CYLAVIO.Models;

namespace Singletons
{
    internal static class TextStyleDataFactory
    {
        // The style's name, font, bold and italic flags, width factor and height, as Drawing.createTextStyle takes them;
        // the style data carries no height (Drawing.createTextStyle leaves the height unfixed).
        internal static TextStyleData CreateTextStyle(string name, string font, bool bold, bool italic, double widthFactor, double height) => new TextStyleData { Name = name, FontFile = font, IsBold = bold, IsItalic = italic, widthFactor = widthFactor };
        internal static TextStyleData CreateTextStyleData(string name, string font, bool bold, bool italic, double widthFactor, double height) => new TextStyleData { Name = name, FontFile = font, IsBold = bold, IsItalic = italic, widthFactor = widthFactor };
    }
}
