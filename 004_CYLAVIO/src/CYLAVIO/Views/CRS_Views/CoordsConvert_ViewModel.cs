using System;
using System.Collections.Generic;
using CYLAVIO.ViewModels.CRS_VMs;

namespace CYLAVIO.Views.CRS_Views
{
    public class CoordsConvert_ViewModel
    {
        public AssignCRS_VM CC_host_inCRS_Cmpnt { get; set; }
        public AssignCRS_VM CC_host_outCRS_Cmpnt { get; set; }
        public bool CC_inCRS_Assigned { get; set; }
        public string CC_inCRS_Name { get; set; }
        public bool CC_outCRS_Assigned { get; set; }
        public string CC_outCRS_Name { get; set; }
        public List<AssignCRS_VM> CRS_Components { get; set; }
        public Action CloseAction { get; set; }
    }
}
