using System;
using CYLAVIO.Models.PointGroup;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class ChangeElevation_VM
    {
        public ChangeElevation_VM(PointGroup pointGroup)
        {
        }
        public Action Close { get; set; }
    }
}
