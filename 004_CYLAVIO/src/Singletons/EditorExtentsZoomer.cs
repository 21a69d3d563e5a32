using CYLAVIO.Extensions;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EditorExtentsZoomer
    {
        internal static void Invoke(Editor editor, Extents3d extents) => editor.Zoom(extents);
    }
}
