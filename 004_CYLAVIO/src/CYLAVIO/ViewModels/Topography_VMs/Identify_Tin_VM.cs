using System;
using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class Identify_Tin_VM
    {
        public Identify_Tin_VM(List<(string tinName, double X, double Y)> tinNames)
        {
        }
        public Identify_Tin_VM(List<TinDataset> tins)
        {
        }
        public Action CloseAct { get; set; }
    }
}
