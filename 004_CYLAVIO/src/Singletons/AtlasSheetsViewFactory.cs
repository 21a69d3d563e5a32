using System.Collections.Generic;
using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class AtlasSheetsViewFactory
    {
        internal static CreateDDAtlasSheets_View CreateView(List<string> atlasNames) => new CreateDDAtlasSheets_View(atlasNames);
    }
}
