using System;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class TinMergeViewModel
    {
        public Action<bool> CloseRequested { get; set; }
    }
}
