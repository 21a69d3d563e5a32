using System.Collections.Generic;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class StaticHolder0266
    {
        internal static List<DBText> GetTexts(SelectionSet selection) => selection.getTextObjects();
    }
}
