using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder03918
    {
        internal static bool IsClosed(Polyline3d polyline) => polyline.Closed;
    }
}
