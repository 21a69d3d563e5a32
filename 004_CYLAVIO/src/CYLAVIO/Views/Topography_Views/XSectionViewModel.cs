using System;
using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.Views.Topography_Views
{
    public class XSectionViewModel
    {
        public XSectionViewModel(List<XSection> xsecs)
        {
        }
        public Action CloseAction { get; set; }
        public string labelPosition { get; set; }
    }
}
