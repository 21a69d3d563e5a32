using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CircleToPolylineConverter
    {
        internal static Polyline ToPolyline(Circle circle) => circle.ToPolyline();
    }
}
