using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EditorJigDragger
    {
        internal static PromptResult Drag(Editor editor, Jig jig) => editor.Drag(jig);
    }
}
