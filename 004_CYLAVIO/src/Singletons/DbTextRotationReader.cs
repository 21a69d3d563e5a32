using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbTextRotationReader
    {
        internal static double GetRotation(DBText text) => text.Rotation;
    }
}
