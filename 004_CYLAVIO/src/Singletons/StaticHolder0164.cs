using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class StaticHolder0164
    {
        internal static PromptResult Drag(Editor editor, Jig jig) => editor.Drag(jig);
    }
}
