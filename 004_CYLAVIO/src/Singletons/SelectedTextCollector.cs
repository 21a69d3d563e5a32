using System.Collections.Generic;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class SelectedTextCollector
    {
        internal static List<DBText> GetTexts(SelectionSet selection) => selection.getTextObjects();
    }
}
