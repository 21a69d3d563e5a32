using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class TM_PG_VM
    {
        /// <summary>The view is zoomed to the entities of the TIN just made.</summary>
        public static void zoomToTIN(ObjectIdCollection ids) => Zoom.ZoomObjects(ids);
    }
}
