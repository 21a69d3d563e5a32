using CYLAVIO.Views.Topography_Views;

namespace CYLAVIO.Views
{
    /// <summary>Raised by the manager windows when an operation is picked: its block or option name.</summary>
    public delegate void BeginBlockInsertingEventHandler(object sender, BeginBlockInsertingEventArgs e);
}
