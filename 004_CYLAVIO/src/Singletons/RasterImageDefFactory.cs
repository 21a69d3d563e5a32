using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RasterImageDefFactory
    {
        internal static RasterImageDef CreateImageDef() => new RasterImageDef();
    }
}
