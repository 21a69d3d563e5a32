// Stand-in for the CAD host's API (LanlaZa.ApplicationServices.Core): the host application as its
// core layer names it; it is the same application as LanlaZa.ApplicationServices.Application.
namespace LanlaZa.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager => LanlaZa.ApplicationServices.Application.DocumentManager;
        public static void UpdateScreen() => LanlaZa.ApplicationServices.Application.UpdateScreen();
        public static void ShowAlertDialog(string message) => LanlaZa.ApplicationServices.Application.ShowAlertDialog(message);
    }
}
