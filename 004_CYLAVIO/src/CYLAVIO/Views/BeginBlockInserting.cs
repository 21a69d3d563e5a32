using System;

namespace CYLAVIO.Views
{
    /// <summary>Raised by the manager windows when an operation is picked: its block or option name.</summary>
    public delegate void BeginBlockInsertingEventHandler(object sender, BeginBlockInsertingEventArgs e);

    public class BeginBlockInsertingEventArgs : EventArgs
    {
        public string BlockName { get; }

        public BeginBlockInsertingEventArgs(string blockName)
        {
            BlockName = blockName;
        }
    }
}
