using System;
using System.Collections.Generic;
using CYLAVIO.Enums;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.Views.Topography_Views
{
    public class XSectionViewModel
    {
        public XSectionViewModel(List<XSection> xsecs)
        {
            XSections = xsecs;
        }
        public Action CloseAction { get; set; }
        public string labelPosition { get; set; }
        // What CrossSectionBuilder.PlaceSectionsAtPick lays out, and how; no control of the window
        // sets the direction, gaps or grid, and HorizontalGap and VerticalGap reach the layout as
        // its vertical and horizontal scales, so they start at true scale.
        public List<XSection> XSections { get; }
        public PlotDirection Direction { get; set; }
        public double HorizontalGap { get; set; } = 1.0;
        public double VerticalGap { get; set; } = 1.0;
        public bool IncludeGrid { get; set; }
    }
}
