using System;
using CYLAVIO.Models.PointGroup;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class PointExtractionViewModel
    {
        public PointExtractionViewModel(PointGroup pointGroup, ObjectIdCollection ids)
        {
        }
        public bool DefaultLabel { get; set; }
        public bool ExtractAdditionalAttributes { get; set; }
        public double FlatElevation { get; set; }
        public bool IsElevationFlat { get; set; }
        public Action RequestFinish { get; set; }
    }
}
