using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EditorMessageWriter
    {
        internal static void WriteFormattedMessage(Editor editor, string format, object[] args) => editor.WriteMessage(format, args);
        internal static void WriteMessage(Editor editor, string format, object[] args) => editor.WriteMessage(format, args);
    }
}
