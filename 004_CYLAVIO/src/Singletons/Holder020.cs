using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class Holder020
    {
        internal static void WriteMessage(Editor editor, string message) => editor.WriteMessage(message);
    }
}
