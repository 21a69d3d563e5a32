using System.Collections.Generic;
using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class SingletonHolder0358
    {
        internal static CreateDDAtlasSheets_View CreateView(List<string> atlasNames) => new CreateDDAtlasSheets_View(atlasNames);
    }
}
