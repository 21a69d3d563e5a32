using System;
using Teigha.Colors;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Geometry_VMs
{
    public class Polygonize_VM
    {
        public Polygonize_VM(ObjectId[] ids)
        {
        }
        public Teigha.Colors.Color BoundaryColor { get; set; }
        public Action CloseAction { get; set; }
        public Teigha.Colors.Color MajorColor { get; set; }
        public Teigha.Colors.Color TestAci { get; set; }
    }
}
