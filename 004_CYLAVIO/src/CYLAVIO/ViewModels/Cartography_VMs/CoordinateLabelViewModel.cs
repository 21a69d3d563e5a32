using System;
using System.Globalization;
using System.Windows.Input;
using CYLAVIO.Helpers;
using CYLAVIO.Models.Geodetic;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.Geometry;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class CoordinateLabelViewModel
    {
        public Action CloseAction { get; set; }

        private ICommand _copyCommand;
        public ICommand CopyCommand => _copyCommand ?? (_copyCommand = new Singletons.RelayCommand(Copy));

        /// <summary>
        /// Copy: the window closes and the point the user picks gets a leader labelled with its
        /// coordinates: latitude and longitude in degrees, minutes and seconds with their
        /// direction when the drawing has a coordinate system, else its X and Y.
        /// </summary>
        public void Copy(object message)
        {
            CloseAction();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            PromptPointResult picked = doc.Editor.GetPoint("\nPoint to label: ");
            if (picked.Status != PromptStatus.OK) return;
            Point3d p = picked.Value;
            var (projection, lannodex) = Commands.ProjectionTool.GetProjectionAndUnit(doc);
            string text;
            if (projection != null)
            {
                LatLon ll = new projXY(p.X, p.Y).getLatLon(projection, lannodex);
                text = Annotation_Helper.ToDMS(Math.Abs(ll.lat), 2) + (ll.lat < 0 ? "S" : "N") + "\n" + Annotation_Helper.ToDMS(Math.Abs(ll.lon), 2) + (ll.lon < 0 ? "W" : "E");
            }
            else
                text = p.X.ToString("0.000", CultureInfo.InvariantCulture) + "\n" + p.Y.ToString("0.000", CultureInfo.InvariantCulture);
            Annotation_Helper.InsertMLeaderCoordLabel(text, p);
        }
    }
}
