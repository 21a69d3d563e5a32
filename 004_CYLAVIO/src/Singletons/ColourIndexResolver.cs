using System;
using Teigha.Colors;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ColourIndexResolver
    {
        internal static int Convert(DBObject entity) => ((Entity)entity).ColorIndex;
        internal static short GetColorIndex(Color color) => color.ColorIndex;
        internal static short GetColorIndex(System.Drawing.Color color) => Color.FromRgb(color.R, color.G, color.B).ColorIndex;
        internal static short GetColorIndex(System.Windows.Media.Color color) => Color.FromRgb(color.R, color.G, color.B).ColorIndex;
    }
}
