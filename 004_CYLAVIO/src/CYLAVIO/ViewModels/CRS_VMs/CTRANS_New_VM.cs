using System;
using System.Collections.ObjectModel;
using CYLAVIO.Models.Geodetic;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.CRS_VMs
{
    public class CTRANS_New_VM
    {
        public CTRANS_New_VM(ObjectIdCollection ids)
        {
        }
        public Action CloseAction { get; set; }
        public ObservableCollection<DatumPoint> GeodeticTransformedPoints { get; set; }
        public static void GetMyLatLong(CTRANS_New_VM vm)
        {
        }
    }
}
