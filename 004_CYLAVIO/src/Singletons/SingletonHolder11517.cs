using Application = LanlaZa.ApplicationServices.Application;

namespace Singletons
{
    internal static class SingletonHolder11517
    {
        internal static void ShowView(System.Windows.Window view) => Application.ShowModelessWindow(view);
    }
}
