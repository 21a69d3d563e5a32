using System;

namespace CYLAVIO.ViewModels.Hydro_VMs
{
    public class FetchLines_VM
    {
        public Action CloseAction { get; set; }
    }
}
