using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EditorCurrentViewSetter
    {
        internal static void SetCurrentView(Editor editor, ViewTableRecord view) => editor.SetCurrentView(view);
    }
}
