using System;
using CYLAVIO.Models.PointGroup;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class LabelAsSoundings_VM
    {
        public LabelAsSoundings_VM(PointGroup pointGroup)
        {
        }
        public Action Close { get; set; }
        public int ColorType { get; set; }
        public PointGroup PointGroup { get; set; }
        public int PointTextH { get; set; }
        public int PointTextV { get; set; }
        public int Precision { get; set; }
        public double Rotation { get; set; }
        public double Size { get; set; }
    }
}
