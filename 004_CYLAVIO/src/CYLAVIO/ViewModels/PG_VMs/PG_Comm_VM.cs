
namespace CYLAVIO.ViewModels.PG_VMs
{
    public class PG_Comm_VM
    {
        public enum Color_CT { ByLayer, Elevation }
    }
}
