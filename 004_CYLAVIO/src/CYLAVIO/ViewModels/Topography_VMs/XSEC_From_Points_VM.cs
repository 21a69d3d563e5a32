using System.Collections.Generic;
using CYLAVIO.Enums;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class XSEC_From_Points_VM
    {
        public double HorizontalScale { get; set; }
        public List<XSECLINE> Lines { get; set; }
        public PlotDirection PlotDirection { get; set; }
        public string Report_Path { get; set; }
        public bool Write_Report { get; set; }
    }
}
