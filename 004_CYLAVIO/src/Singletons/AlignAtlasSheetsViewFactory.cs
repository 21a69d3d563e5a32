using System.Collections.Generic;
using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class AlignAtlasSheetsViewFactory
    {
        internal static CreateAlignAtlasSheets_View CreateView(List<string> atlasNames) => new CreateAlignAtlasSheets_View(atlasNames);
    }
}
