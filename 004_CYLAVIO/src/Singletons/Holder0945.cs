using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder0945
    {
        internal static string GetLinetype(Entity entity) => entity.Linetype;
        internal static bool IsClosed(Polyline polyline) => polyline.Closed;
    }
}
