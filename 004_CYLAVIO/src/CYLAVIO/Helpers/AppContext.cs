using LanlaZa.ApplicationServices;

namespace CYLAVIO.Model
{
    public static class AppContext
    {
        public static void ShowError(string message)
        {
            Application.ShowAlertDialog(message);
        }
    }
}
