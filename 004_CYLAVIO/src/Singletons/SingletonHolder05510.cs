using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder05510
    {
        internal static void SetWidth(ViewTableRecord view, double width) => view.Width = width;
    }
}
