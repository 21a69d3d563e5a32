using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TextRotationSetter
    {
        internal static void Invoke(DBText text, double rotation) => text.Rotation = rotation;
        internal static void SetRotation(DBText text, double rotation) => text.Rotation = rotation;
    }
}
