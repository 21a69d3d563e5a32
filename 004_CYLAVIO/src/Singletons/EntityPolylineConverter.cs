using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityPolylineConverter
    {
        internal static Polyline ToPolyline(Entity entity) => entity.ConvertToPOlyline();
    }
}
