using System;
using CYLAVIO.Models;

namespace CYLAVIO.Views.CRS_Views
{
    /// <summary>
    /// View model of DWG_Trans_View: the drawing's country, CRS name and unit the dialog is
    /// opened with, and the close action the window hands it.
    /// </summary>
    public class DwgTransformation
    {
        public string Country { get; }
        public string Name { get; }
        public UnitLANNODEX Lannodex { get; }
        public Action OnRequestClose { get; set; }

        public DwgTransformation(string country, string name, UnitLANNODEX lannodex)
        {
            Country = country;
            Name = name;
            Lannodex = lannodex;
        }
    }
}
