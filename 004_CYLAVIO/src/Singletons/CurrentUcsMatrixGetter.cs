using LanlaZa.EditorInput;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CurrentUcsMatrixGetter
    {
        internal static Matrix3d GetCurrentUcs(Editor editor) => editor.CurrentUserCoordinateSystem;
        internal static Matrix3d GetCurrentUserCoordinateSystem(Editor editor) => editor.CurrentUserCoordinateSystem;
        internal static Matrix3d GetUcs(Editor editor) => editor.CurrentUserCoordinateSystem;
        internal static Matrix3d GetUcsMatrix(Editor editor) => editor.CurrentUserCoordinateSystem;
    }
}
