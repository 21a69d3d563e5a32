using System;
using CYLAVIO.Models;
using Singletons;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Export_VMs
{
    public class Export_KML_VM
    {
        public Export_KML_VM(Projection projection, UnitLANNODEX units)
        {
            Projection = projection;
            Units = units;
        }
        public Projection Projection { get; set; }
        public UnitLANNODEX Units { get; set; }
        public Action LayerOperations { get; set; }

        /// <summary>
        /// Writes the entities picked in the window to the KML file, then closes the window.
        /// </summary>
        public void Export(string fileName, ObjectId[] ids)
        {
            BlockAttributeExporter.ExportEntitiesToKml(fileName, ids, Projection, Units);
            LayerOperations();
        }
    }
}
