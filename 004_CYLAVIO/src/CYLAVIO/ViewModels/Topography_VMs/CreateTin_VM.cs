using System.Collections.Generic;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class CreateTin_VM
    {
        public ObjectId AcOffsetId { get; set; }
        public List<List<int>> ColorRamps { get; set; }
        public double EflowLow { get; set; }
        public double EflowMax { get; set; }
        public bool OffsetContour { get; set; }
        public string TinLayer { get; set; }
        public string TinName { get; set; }
        public string TinRef { get; set; }
        public bool UseColorRamp { get; set; }
        public bool UseCursorLocation { get; set; }
        public bool UseEflow { get; set; }
        public bool UseLayer { get; set; }
        public double acMinX { get; set; }
        public double acMinY { get; set; }
        public SelectionSet acSSetSel { get; set; }
        public bool offsetContour { get; set; }
        public List<int> selColorRamp { get; set; }
    }
}
