
namespace CYLAVIO.ViewModels.Geometry_VMs
{
    public class ShrinkWrapVM
    {
        public double ShaveValue { get; set; }
    }
}
