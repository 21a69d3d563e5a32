using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Singleton77
    {
        internal static Polyline ToPolyline(Circle circle) => circle.ToPolyline();
    }
}
