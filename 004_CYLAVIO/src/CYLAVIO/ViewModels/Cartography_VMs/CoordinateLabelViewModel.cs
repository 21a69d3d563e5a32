using System;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class CoordinateLabelViewModel
    {
        public Action CloseAction { get; set; }
    }
}
