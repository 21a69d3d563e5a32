using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder10214
    {
        internal static void SetCurrentView(Editor editor, ViewTableRecord view) => editor.SetCurrentView(view);
    }
}
