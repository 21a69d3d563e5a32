using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0698
    {
        internal static bool Check(Polyline polyline) => polyline.Closed;
    }
}
