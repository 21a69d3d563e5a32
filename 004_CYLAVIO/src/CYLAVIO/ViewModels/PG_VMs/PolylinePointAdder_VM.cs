using System;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class PolylinePointAdder_VM
    {
        public bool PlPointGenAddCenter { get; set; }
        public string PlPointGenDesc { get; set; }
        public double PlPointGenElevation { get; set; }
        public bool PlPointGenIsCustomElevation { get; set; }
        public bool PlPointGenIsMaxElevation { get; set; }
        public bool PlPointGenIsMinElevation { get; set; }
        public Action RequestFinish { get; set; }
        public int plPointGenInterval { get; set; }
        public int plPointGenStartIdx { get; set; }
    }
}
