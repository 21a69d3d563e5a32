using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using CYLAVIO.Helpers;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using LanlaZa.EditorInput;
using Teigha.Geometry;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class CallOut_VM
    {
        public CallOut_VM(bool crsAssigned)
        {
            CrsAssigned = crsAssigned;
        }
        public Action Close { get; set; }
        public bool CrsAssigned { get; set; }
        public string Directory { get; set; }
        public CYLAVIO.Models.UnitLANNODEX Lannodex { get; set; }
        public bool LocalDirectory { get; set; }
        public Projection Projection { get; set; }

        private ICommand _saveCommand;
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new Singletons.RelayCommand(Save));

        /// <summary>
        /// OK: the window closes and a callout is dragged from the point the user picks; it reads
        /// the point's coordinates, as latitude and longitude when the drawing has a coordinate
        /// system. With an export file chosen, the same values are written to it as CSV.
        /// </summary>
        public void Save(object message)
        {
            Close();
            Editor ed = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptPointResult picked = ed.GetPoint("\nCallout point: ");
            if (picked.Status != PromptStatus.OK) return;
            Point3d p = picked.Value;
            List<string> header, row;
            if (CrsAssigned)
            {
                LatLon ll = new projXY(p.X, p.Y).getLatLon(Projection, Lannodex);
                header = new List<string> { "Latitude", "Longitude", "Altitude" };
                row = new List<string> { ll.lat.ToString("0.000000", CultureInfo.InvariantCulture), ll.lon.ToString("0.000000", CultureInfo.InvariantCulture), p.Z.ToString("0.000", CultureInfo.InvariantCulture) };
            }
            else
            {
                header = new List<string> { "X", "Y", "Z" };
                row = new List<string> { p.X.ToString("0.000", CultureInfo.InvariantCulture), p.Y.ToString("0.000", CultureInfo.InvariantCulture), p.Z.ToString("0.000", CultureInfo.InvariantCulture) };
            }
            Annotation_Helper.InsertMLeader(string.Join(", ", row), p);
            if (LocalDirectory)
                Annotation_Helper.writeCallOutCSV(Directory, new List<List<string>> { header, row });
        }
    }
}
