using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0466
    {
        internal static void SetHeight(ViewTableRecord view, double height) => view.Height = height;
    }
}
