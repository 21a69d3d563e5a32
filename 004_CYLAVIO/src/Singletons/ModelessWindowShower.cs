using Application = LanlaZa.ApplicationServices.Application;

namespace Singletons
{
    internal static class ModelessWindowShower
    {
        internal static void ShowView(System.Windows.Window view) => Application.ShowModelessWindow(view);
    }
}
