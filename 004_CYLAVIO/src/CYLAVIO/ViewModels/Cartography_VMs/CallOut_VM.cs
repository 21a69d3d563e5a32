using System;
using CYLAVIO.Models;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class CallOut_VM
    {
        public CallOut_VM(bool crsAssigned)
        {
        }
        public Action Close { get; set; }
        public string Directory { get; set; }
        public CYLAVIO.Models.UnitLANNODEX Lannodex { get; set; }
        public bool LocalDirectory { get; set; }
        public Projection Projection { get; set; }
    }
}
