using System.Collections.Generic;

namespace Singletons
{
    internal static class DeleteAtlasViewFactory
    {
        internal static CYLAVIO.Views.Cartography_Views.DeleteAtlas_View CreateView(List<(string, bool)> atlasNames) => new CYLAVIO.Views.Cartography_Views.DeleteAtlas_View(atlasNames);
    }
}
