
namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class AV_AboveBelow_VM
    {
        public bool DrawSection { get; set; }
        public double Elevation { get; set; }
    }
}
