using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder0049
    {
        internal static double GetRotation(DBText text) => text.Rotation;
    }
}
