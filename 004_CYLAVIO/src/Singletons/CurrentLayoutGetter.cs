using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CurrentLayoutGetter
    {
        internal static Layout GetCurrentLayout(Document document) => (Layout)LayoutManager.Current.GetLayoutId(LayoutManager.Current.CurrentLayout).GetObject(OpenMode.ForRead);
    }
}
