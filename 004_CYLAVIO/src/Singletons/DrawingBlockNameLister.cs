using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class DrawingBlockNameLister
    {
        internal static IEnumerable<string> GetBlockNames() => CYLAVIO.Commands.BlocksAndData.GetAllBlockNames(Application.DocumentManager.MdiActiveDocument, string.Empty).Select(b => b.name);
        internal static IEnumerable<string> GetBlocksList() => CYLAVIO.Commands.BlocksAndData.GetAllBlockNames(Application.DocumentManager.MdiActiveDocument, string.Empty).Select(b => b.name);
    }
}
