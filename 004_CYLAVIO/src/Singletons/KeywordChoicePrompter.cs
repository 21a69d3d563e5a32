using System.Collections.Generic;
using CYLAVIO.Extensions;
using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class KeywordChoicePrompter
    {
        internal static string GetKeyword(Editor editor, string message, List<string> keywords, int defaultIndex) => editor.getKeywordSelection(message, keywords, defaultIndex);
        internal static string Prompt(Editor editor, string message, List<string> keywords, int defaultIndex) => editor.getKeywordSelection(message, keywords, defaultIndex);
    }
}
