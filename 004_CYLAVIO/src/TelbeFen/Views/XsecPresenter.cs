using System;
using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace TelbeFen.Views
{
    /// <summary>
    /// What PlotXsecOnTemplate_View gathers for plotting the cross sections on a template: the
    /// sections it is opened with, the picked sections, texts, styles, places and colours.
    /// </summary>
    public class XsecPresenter
    {
        public List<XSection> XSections { get; }
        public Action CloseAction { get; set; }
        public ObjectIdCollection XsecList { get; set; }
        public int Selected_Count { get; set; }
        public string Template_Name { get; set; }
        public string Folder_Path { get; set; }
        public string Title_Text { get; set; }
        public string Title_Height { get; set; }
        public string Title_Text_Style { get; set; }
        public string Title_Color { get; set; }
        public Teigha.Colors.Color Color_Title_Background { get; set; }
        public double placeTitleX { get; set; }
        public double placeTitleY { get; set; }
        public double CL_Location_X { get; set; }
        public double CL_Location_Y { get; set; }
        public string XsecColor { get; set; }
        public Teigha.Colors.Color Color_Xsec_Background { get; set; }
        public string Dist_Ticks_Height { get; set; }
        public string Dist_Text_Style { get; set; }
        public string Dist_Ticks_Color { get; set; }
        public Teigha.Colors.Color Color_Dist_Ticks_Background { get; set; }
        public double Dist_Ticks_Y { get; set; }
        public string Elev_Ticks_Height { get; set; }
        public string Elev_Text_Style { get; set; }
        public string Elev_Ticks_Color { get; set; }
        public Teigha.Colors.Color Color_Elev_Ticks_Background { get; set; }
        public double Elev_Ticks_Y { get; set; }

        public XsecPresenter(List<XSection> xsecs)
        {
            XSections = xsecs;
        }
    }
}
