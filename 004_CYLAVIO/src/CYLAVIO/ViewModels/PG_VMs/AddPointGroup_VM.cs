using System;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class AddPointGroup_VM
    {
        public AddPointGroup_VM(PGM_VM pgm, bool modify = false)
        {
        }
        public Action Close { get; set; }
    }
}
