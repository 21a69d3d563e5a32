using CYLAVIO.Models.Geodetic;
using System;
using System.Collections.ObjectModel;
using CYLAVIO.Models;
using CYLAVIO.Models.Carto;

namespace CYLAVIO.ViewModels.Import_VMs
{
    public class ImageLocation_VM
    {
        public ImageLocation_VM(Projection projection, UnitLANNODEX units)
        {
        }
        public string BlockName { get; set; }
        public ObservableCollection<ImageLocation> Images { get; set; }
        public bool PromptIPoint { get; set; }
        public string RelativeFolder { get; set; }
        public double Scale { get; set; }
        public PointSymbol Symbol { get; set; }
        public bool UseDotNetHLinks { get; set; }
        public bool UseICBlocks { get; set; }
        public bool UseRelativeImageLocation { get; set; }
        public Action closeMethod { get; set; }
    }
}
