using CYLAVIO.Helpers;

namespace CYLAVIO.ViewModels.Hydro_VMs
{
    public class HR_Xsec_VM
    {
        public Reach SelectedReach { get; set; }
    }
}
