using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class InstanceHolder09414
    {
        internal static Polyline ToPolyline(Arc arc) => arc.ConvertToPOlyline();
    }
}
