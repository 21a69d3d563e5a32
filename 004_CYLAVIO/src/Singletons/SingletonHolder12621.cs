using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder12621
    {
        internal static List<string> GetAllLayerNames() => PolylineCommands2.GetLayerNames();
    }
}
