using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EllipsePolylineConverter
    {
        internal static Polyline EllipseToPolyline(Ellipse ellipse) => ellipse.Ellipse2Polyline();
        internal static Polyline ToPolyline(Ellipse ellipse) => ellipse.Ellipse2Polyline();
    }
}
