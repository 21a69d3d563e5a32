using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewRecordWidthSetter
    {
        internal static void SetWidth(ViewTableRecord view, double width) => view.Width = width;
    }
}
