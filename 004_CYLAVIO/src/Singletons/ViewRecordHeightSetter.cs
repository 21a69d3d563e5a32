using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewRecordHeightSetter
    {
        internal static void SetHeight(ViewTableRecord view, double height) => view.Height = height;
    }
}
