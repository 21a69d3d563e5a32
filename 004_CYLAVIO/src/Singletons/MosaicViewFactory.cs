using System.Collections.Generic;

namespace Singletons
{
    internal static class MosaicViewFactory
    {
        internal static CYLAVIO.Views.OnlineMap_Views.Mosaic_View CreateMosaicView(List<string> files) => new CYLAVIO.Views.OnlineMap_Views.Mosaic_View(files);
    }
}
