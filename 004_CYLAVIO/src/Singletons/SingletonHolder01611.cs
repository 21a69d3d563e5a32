using Application = LanlaZa.ApplicationServices.Application;

namespace Singletons
{
    internal static class SingletonHolder01611
    {
        internal static bool? ShowDialog(System.Windows.Window window) => Application.ShowModalWindow(window);
    }
}
