// Stand-in for the CAD host's API (Teigha.UI): the answer of the host's modal dialogs.
namespace Teigha.UI
{
    public enum MessageBoxResult
    {
        OK = 1,
        Cancel = 2
    }
}
