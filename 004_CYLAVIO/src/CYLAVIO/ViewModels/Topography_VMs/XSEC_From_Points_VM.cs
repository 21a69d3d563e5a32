using System.Collections.Generic;
using CYLAVIO.Enums;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class XSEC_From_Points_VM
    {
        // The sections are drawn at true scale until the window's scale boxes are changed.
        public XSEC_From_Points_VM()
        {
            HorizontalScale = Ver_Scale = 1.0;
        }
        public int Chain_Digits { get; set; }
        public bool Draw_Grid { get; set; }
        public double HorizontalScale { get; set; }
        public List<XSECLINE> Lines { get; set; }
        public string Name_Prefix { get; set; }
        public string Name_Suffix { get; set; }
        public double Offset { get; set; }
        public PlotDirection PlotDirection { get; set; }
        public string Profile_Title { get; set; }
        public string Report_Path { get; set; }
        public double Ver_Scale { get; set; }
        public bool Write_Report { get; set; }
    }
}
