using System;
using System.Collections.Generic;
using CYLAVIO.Helpers;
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
        /// <summary>
        /// The default system of each side, built from CC_Settings when read (the input handler
        /// refreshes CC_Settings.inCRS first): 0 is the input's, 1 the output's, as the saved
        /// component settings CC_inCRS_Cmpnt and CC_outCRS_Cmpnt name them.
        /// </summary>
        public List<AssignCRS_VM> CRS_Components => new List<AssignCRS_VM>
        {
            new AssignCRS_VM(CC_Settings.inCountry, CC_Settings.inCRS, CC_Settings.inLANNODEX, true),
            new AssignCRS_VM(CC_Settings.outCountry, CC_Settings.outCRS, CC_Settings.outLANNODEX, false)
        };
        public Action CloseAction { get; set; }
    }
}
