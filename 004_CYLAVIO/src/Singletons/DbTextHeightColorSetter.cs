using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbTextHeightColorSetter
    {
        internal static void Invoke(DBText text, double height) => text.Height = height;
        internal static void SetColor(DBText text, Teigha.Colors.Color color) => text.Color = color;
        internal static void SetHeight(DBText text, double height) => text.Height = height;
    }
}
