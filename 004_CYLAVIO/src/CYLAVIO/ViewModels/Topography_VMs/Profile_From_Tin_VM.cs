using System;
using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class Profile_From_Tin_VM
    {
        public Profile_From_Tin_VM(List<Alignment> alignments, List<string> tins)
        {
        }
        public Profile_From_Tin_VM(List<Alignment> alignments, List<TinDataset> tins)
        {
        }
        public Action CloseAction { get; set; }
        public double Datum { get; set; }
        public bool Export4Csv { get; set; }
        public string ExportPath { get; set; }
        public string FilePath { get; set; }
        public double HorizontalScale { get; set; }
        public bool IsExportPoints { get; set; }
        public bool IsPickPoint { get; set; }
        public ObjectId OutlineId { get; set; }
        public bool Profile3D_HasValue { get; set; }
        public string ProfileName { get; set; }
        public TinDataset SelectedTin { get; set; }
        public double VerticalScale { get; set; }
    }
}
