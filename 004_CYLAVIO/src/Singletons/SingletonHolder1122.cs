using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder1122
    {
        internal static RasterImageDef CreateImageDef() => new RasterImageDef();
    }
}
