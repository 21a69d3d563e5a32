/*
 * Carries the name of a block as event data, fixed once at construction.
 */
using System;

namespace CYLAVIO.Views.Topography_Views
{
    public class BeginBlockInsertingEventArgs : EventArgs
    {
        public string BlockName { get; private set; }

        public BeginBlockInsertingEventArgs(string blkName)
        {
            BlockName = blkName;
        }
    }
}
