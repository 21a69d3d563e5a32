using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Enums;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class XSEC_Cont_VM
    {
        // The section lines of the alignments it is opened with are the ones sectioned; no
        // control of the window sets the scales, so the sections are drawn at true scale.
        public XSEC_Cont_VM(List<Alignment> alignments, bool lines3D)
        {
            XSEC_LINES = alignments.SelectMany(a => Singletons.CrossSectionBuilder.GetSectionLines(a.Name)).ToList();
            Hor_Scale = Ver_Scale = 1.0;
        }
        public int Chain_Digits { get; set; }
        public bool DrawGrid { get; set; }
        public bool Draw_Grid { get; set; }
        public double Hor_Scale { get; set; }
        public bool IsChecked { get; set; }
        public List<XSECLINE> Lines { get; set; }
        public string M_P_F_O { get; set; }
        public string Name_Prefix { get; set; }
        public string Name_Suffix { get; set; }
        public Action OpenView { get; set; }
        public string Path { get; set; }
        public PlotDirection Plot_Direction { get; set; }
        public string Profile_Title { get; set; }
        public bool Report_Option { get; set; }
        public string Report_Path { get; set; }
        public string SavePath { get; set; }
        public List<string> SelectedAlignment { get; set; }
        public List<string> Surface_Layers { get; set; }
        public string TextStyle { get; set; }
        public double Ver_Scale { get; set; }
        public bool Write_Report { get; set; }
        public List<XSECLINE> XSEC_LINES { get; set; }
        public bool auto_p_flg { get; set; }
    }
}
