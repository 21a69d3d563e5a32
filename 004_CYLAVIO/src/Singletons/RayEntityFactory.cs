using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RayEntityFactory
    {
        internal static Ray CreateRay() => new Ray();
    }
}
