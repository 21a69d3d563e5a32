using System.Collections.Generic;
using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class AtlasViewHolder
    {
        internal static DDAtlas_View CreateView(List<string> layouts) => new DDAtlas_View(layouts);
    }
}
