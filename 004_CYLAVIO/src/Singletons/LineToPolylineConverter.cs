using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class LineToPolylineConverter
    {
        internal static Polyline EntityToPolyline(Line line) => line.ConvertToPolyline();
        internal static Polyline LineToPolyline(Line line) => line.ConvertToPolyline();
        internal static Polyline ToPolyline(Line line) => line.ConvertToPolyline();
    }
}
