using System.Collections.Generic;

namespace Singletons
{
    internal static class DrawingLayerNameLister
    {
        internal static List<string> GetAllLayerNames() => PolylineCommands2.GetLayerNames();
    }
}
