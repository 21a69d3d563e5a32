using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SingletonHolder11321
    {
        internal static void WriteFormattedMessage(Editor editor, string format, object[] args) => editor.WriteMessage(format, args);
        internal static void WriteMessage(Editor editor, string format, object[] args) => editor.WriteMessage(format, args);
    }
}
