using System;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class MergePointGroups_VM
    {
        public MergePointGroups_VM(PGM_VM pgm)
        {
        }
        public Action<bool> close { get; set; }
    }
}
