using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SharedHolder023
    {
        internal static Ray CreateRay() => new Ray();
    }
}
