using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder1186
    {
        internal static void SetFont(TextStyleTableRecord style, Teigha.GraphicsInterface.FontDescriptor font) => style.Font = font;
    }
}
