using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class TM_PG_VM
    {
        public static void zoomToTIN(ObjectIdCollection ids)
        {
        }
    }
}
