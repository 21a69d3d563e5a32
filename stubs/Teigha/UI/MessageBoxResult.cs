// Stand-in for the CAD host's API (Teigha.UI): the answer of the host's modal dialogs.
namespace Teigha.UI
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }
}
