using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class SingletonHolder0242
    {
        internal static ElevationColor Create() => new ElevationColor();
    }
}
