using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TextStyleFontSetter
    {
        internal static void SetFont(TextStyleTableRecord style, Teigha.GraphicsInterface.FontDescriptor font) => style.Font = font;
    }
}
