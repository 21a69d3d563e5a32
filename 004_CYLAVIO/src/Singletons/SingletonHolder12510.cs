using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder12510
    {
        internal static Polyline ToPolyline(Entity entity) => entity.ConvertToPOlyline();
    }
}
