using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class DrawingRegenerator
    {
        internal static void Refresh(Editor editor) => editor.Regen();
        internal static void Regen(Editor editor) => editor.Regen();
        internal static void Regenerate(Editor editor) => editor.Regen();
        internal static void UpdateScreen(Editor editor) => editor.Regen();
    }
}
