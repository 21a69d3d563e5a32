using System;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class RemovePointsTin_VM
    {
        public RemovePointsTin_VM(TinDataset tin)
        {
            SelectedTin = tin;
        }
        /// <summary>The surface whose points are filtered.</summary>
        public TinDataset SelectedTin { get; set; }
        public double MinElevation { get; set; }
        public Action CloseAction { get; set; }
        public double MaxElevation { get; set; }
        public bool RemoveOutside { get; set; }
    }
}
