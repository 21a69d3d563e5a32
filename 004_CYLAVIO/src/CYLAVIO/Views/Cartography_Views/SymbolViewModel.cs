using System;
using CYLAVIO.Models.Carto;
using CYLAVIO.Models.LandXML;
using Teigha.DatabaseServices;

namespace CYLAVIO.Views.Cartography_Views
{
    public class SymbolViewModel
    {
        public SymbolViewModel(ObjectId id)
        {
        }
        public Action CloseAction { get; set; }
        public bool DialogResult { get; set; }
        public PointSymbol Symbol { get; set; }
    }
}
