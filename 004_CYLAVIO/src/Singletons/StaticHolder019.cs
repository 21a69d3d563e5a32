using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder019
    {
        internal static bool IsSame(ResultBuffer a, ResultBuffer b) => a != b;
    }
}
