using LanlaZa.EditorInput;
using Teigha.Geometry;

namespace Singletons
{
    internal static class EditorUcsSetter
    {
        internal static void SetCurrentUcs(Editor editor, Matrix3d ucs) => editor.CurrentUserCoordinateSystem = ucs;
    }
}
