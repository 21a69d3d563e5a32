using System.Collections.Generic;

namespace Singletons
{
    internal static class CreateTinViewFactory
    {
        internal static CreateTin_View Create(string name, List<string> names) => new CreateTin_View(name, names);
    }
}
