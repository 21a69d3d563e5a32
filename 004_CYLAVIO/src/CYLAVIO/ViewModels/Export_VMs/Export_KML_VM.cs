using System;
using CYLAVIO.Models;

namespace CYLAVIO.ViewModels.Export_VMs
{
    public class Export_KML_VM
    {
        public Export_KML_VM(Projection projection, UnitLANNODEX units)
        {
        }
        public Action LayerOperations { get; set; }
    }
}
