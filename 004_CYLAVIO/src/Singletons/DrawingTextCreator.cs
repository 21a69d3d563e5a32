using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class DrawingTextCreator
    {
        internal static DBText CreateText(Point2d location, double height, string text) => CYLAVIO.Drawing.getText(location, height, text);
    }
}
