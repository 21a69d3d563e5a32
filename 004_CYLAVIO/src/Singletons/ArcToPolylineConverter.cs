using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class ArcToPolylineConverter
    {
        internal static Polyline ToPolyline(Arc arc) => arc.ConvertToPOlyline();
    }
}
