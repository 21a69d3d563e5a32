using LanlaZa.EditorInput;
using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder1262
    {
        internal static void SetCurrentUcs(Editor editor, Matrix3d ucs) => editor.CurrentUserCoordinateSystem = ucs;
    }
}
