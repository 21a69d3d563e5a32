using System.Collections.Generic;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal static class CreateTinViewFactory
    {
        internal static CreateTin_View Create(string name, List<string> names) => new CreateTin_View(name, names);
    }
}
