using CYLAVIO.Helpers;

namespace CYLAVIO.ViewModels.Hydro_VMs
{
    public class HR_Profile_VM
    {
        public Reach SelectedReach { get; set; }
    }
}
