using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel1132
    {
        internal static bool IsNull(ResultBuffer a, ResultBuffer b) => a == b;
    }
}
