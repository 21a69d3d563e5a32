/*
 * Brings Bing Maps data into a georeferenced drawing. The imagery command checks the licence and
 * requires a stored coordinate reference record. It then validates the Bing key synchronously,
 * takes the extents of a user-picked polyline and a target file, and passes the extents,
 * projection and path to a modal view. Another command only opens the key editor, and BNZ prints
 * elevations for points sampled along a track. Two helpers compute Web Mercator pixel size and
 * write a six-line world file.
 */
using LanlaZa.ApplicationServices;
using Teigha.Runtime;

using LanlaZa.EditorInput;
using Teigha.Geometry;
using Teigha.DatabaseServices;


using System;

using System.Threading.Tasks;
using System.IO;
using System.Globalization;

using CYLAVIO.Commands;
using CYLAVIO.Extensions;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;

using CYLAVIO.Views.Bing_Views;
using CYLAVIO.Helpers;
using LanlaZa.Internal;
using Teigha.Colors;
using System.Collections.Generic;

using System.Linq;

namespace CYLAVIO.Commands

{
    public class BingMap_Commands
    {
        /// <summary>
        /// Overwritten with the stored key each time BNM_SP or BNZ runs; BINGKEY_SP reads the key
        /// into a local variable instead.
        /// </summary>
        public static string key = "";
        /// <summary>
        /// Set only when BNM_SP reaches the view, so it keeps the last image path that passed the
        /// in-use check.
        /// </summary>
        public static string currentPath = "";

        [CommandMethod("CYLAVIO", "BNM_SP", null, CommandFlags.Session, null, "https://help.cylavio.example/docs/coordinate-systems/bnm/", "")]
        public static void BnmVM()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // The licence check runs before the document is read, so an unlicensed session only
            // gets a message.
            if (!EntryPoint.LicenseKey.getCheckSum())
            {
                ed.WriteMessage("\n" + EntryPoint.readLangValue("varunablemessage"));
                return;
            }

            // Get current XRecord data
            ResultBuffer resBuf = doc.GetXrecord("CYLAVIO", "CRS");
            // Without the CYLAVIO/CRS record there is no projection to georeference against, so
            // the command stops here.
            if (resBuf == null)
            {
                Application.ShowAlertDialog(EntryPoint.readLangValue("nohandle"));
                UndoRedo_Commands.cleanUndoPaper();
                return;
            }
            

            // Get current CRS data
            (Projection proj, UnitLANNODEX lannodex, _) = doc.getCurrentCRSFullData();

            // Check key availability
            key = Bing_Helper.getBingKey();
            bool isKeyAvailable = false;
            // Wait blocks the command until the continuation has run, which happens whether
            // validation succeeds or throws, so execution always reaches the key check below.
            Task.Run(async () =>
            {
                isKeyAvailable = await Bing_Helper.validateKey(key);
            }).ContinueWith((t) =>
            {
                // a failed validation leaves the key unavailable
            }).Wait();

            if (!isKeyAvailable)
            {
                Application.ShowAlertDialog(EntryPoint.readLangValue("invalidkey"));
                BingKey_View bingKey_View = new BingKey_View(key);
                // The command ends after the key dialog closes, whatever its result, so BNM_SP
                // must be run again to use a newly entered key.
                bool? resultView = Application.ShowModalWindow(Application.MainWindow.Handle, bingKey_View);
                return;
            }

            // prompt user to select Polyline that define bounding box
            var peo = new PromptEntityOptions("\n" + EntryPoint.readLangValue("selectpltobnm"));
            peo.SetRejectMessage("\n" + EntryPoint.readLangValue("onlypltosel"));
            peo.AddAllowedClass(typeof(Polyline), true);
            var per = ed.GetEntity(peo);
            if (per.Status != PromptStatus.OK)
            {
                return;
            }

            Polyline pol = new Polyline();
            ObjectId objId = per.ObjectId;

            Extents3d bbox = new Extents3d();
            // The polyline is cloned inside the transaction so its geometry can still be read
            // after the transaction is committed and disposed.
            using (Transaction txap = db.TransactionManager.StartTransaction())
            {
                Polyline pline = (Polyline)txap.GetObject(objId, OpenMode.ForRead);
                pol = pline.Clone() as Polyline;

                // commit transaction
                txap.Commit();
            }

            // get bounding box from polyline
            bbox = pol.GeometricExtents;
            // Extents are axis-aligned: a square rotated 45 degrees with corners (0,10), (10,0),
            // (20,10) and (10,20) gives a box from (0,0) to (20,20), so the imagery covers more
            // than the polyline.
            Point3d _min = bbox.MinPoint;
            Point3d _max = bbox.MaxPoint;

            // project initial point
            projXY _minC = new projXY(_min.X, _min.Y);
            projXY _maxC = new projXY(_max.X, _max.Y);
            
            Point2dCollection pts = pol.get2DPointCollection();
            
            string filePath = UserInput.getFiletoSaveFromUser("BingMap_", EntryPoint.readLangValue("dlgfiletosave"));
            if (filePath == "")
            {
                return;
            }

            // If the drawing reports the chosen file as in use, only an alert is shown and neither
            // stored path changes.
            if (!doc.imageFileInUse(filePath))
            {
                currentPath = filePath;
                // The path is kept both in the static field and on the shared singleton, so code
                // outside this class can read the last image path.
                Singletons.BingMapCommands.LastImagePath = filePath;

                // launch view to screenshot/import imagery
                var bnm_view = new Bing_View(_minC, _maxC, (proj, lannodex), bbox, filePath);

                bool? result = Application.ShowModalWindow(Application.MainWindow.Handle, bnm_view);
            }
            else
            {
                Application.ShowAlertDialog(EntryPoint.readLangValue("multiertr"));
            }


        }

        /// <summary>
        /// Unlike the session-wide BNM_SP, this runs in the document context and only opens the key
        /// dialog prefilled with the stored key.
        /// </summary>
        [CommandMethod("CYLAVIO", "BINGKEY_SP", null, CommandFlags.Modal, null, "https://help.cylavio.example/docs/coordinate-systems/bnm/", "")]
        public static void bingkey()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            string key = Bing_Helper.getBingKey();
            BingKey_View bingKey_View = new BingKey_View(key);
            bool? resultView = Application.ShowModalWindow(Application.MainWindow.Handle, bingKey_View);
        }
        public static void BNZ()
        {

            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            key = Bing_Helper.getBingKey();


            // Get current XRecord data
            ResultBuffer resBuf = doc.GetXrecord("CYLAVIO", "CRS");
            if (resBuf == null)
            {
                Application.ShowAlertDialog("Please run a command to set the Spatial Reference Handle");
                return;
            }
            (Projection proj, UnitLANNODEX lannodex, _) = doc.getCurrentCRSFullData();

            ObjectId id3 = UserInput.getPolylineFromUser("Please select the track");
            if (id3 == ObjectId.Null) return;
            Polyline track = (id3.getEntity() as Polyline);
            // The track is sampled with interval argument 2, and every sample is then converted to
            // latitude and longitude with the document's projection.
            List<projXY> pPts = track.getProjXYAtInterval(2);

            List<LatLon> downloadPts = pPts.Select(p => p.projectPoint(proj, lannodex)).ToList();

            List<double> zPts = new List<double>();
            
            // zPts keeps its initial empty list if the request throws, and becomes null if the
            // helper returns null, which the check below covers.
            Task.Run(async () =>
            {
                zPts = await Bing_Helper.getBingElevation(downloadPts);
            }).ContinueWith((t) =>
            {
                // a failed download leaves the elevations empty
            }).Wait();

            if (zPts != null)
            {
                foreach (var z in zPts)
                {
                    ed.WriteMessage("{0}", z);
                }
            }
            
        }
       
        /// <summary>
        /// Computes metres per pixel: 156543.03392 at the equator at zoom 0, scaled by the cosine
        /// of latitude in degrees and halved per zoom level. At zoom 1 and latitude 60 this gives
        /// 156543.03392 × 0.5 / 2 ≈ 39135.758.
        /// </summary>
        public static double getScale(int zoomLevel, double Lat)
        {
            double latitude = Lat;
            double scale = 156543.03392 * Math.Cos(latitude * Math.PI / 180) / Math.Pow(2, zoomLevel);
            return scale;

        }
        public static void WriteWorldFile(string filePath, double scaleX, double scaleY, double X, double Y)
        {
            // Coefficients
            double A = scaleX;         // Pixel size in map units (x direction)
            double D = 0.0;          // Rotation term (x direction)
            double B = 0.0;          // Rotation term (y direction)
            // Negated because image rows run downward while northing increases; a scaleY of 0.5 is
            // written as -0.5.
            double E = -scaleY;        // Pixel size in map units (y direction)

            // Create or overwrite the world file
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                // Invariant culture keeps a dot as decimal separator on every locale, and the
                // pattern writes up to eleven decimals without trailing zeros, so 2.50 becomes
                // 2.5.
                writer.WriteLine("{0}", String.Format(CultureInfo.InvariantCulture, "{0:0.###########}", A));
                writer.WriteLine("{0}", String.Format(CultureInfo.InvariantCulture, "{0:0.###########}", D));
                writer.WriteLine("{0}", String.Format(CultureInfo.InvariantCulture, "{0:0.###########}", B));
                writer.WriteLine("{0}", String.Format(CultureInfo.InvariantCulture, "{0:0.###########}", (double)E));
                // X and Y fill the fifth and sixth lines, which world-file readers take as the
                // position of the upper-left pixel.
                writer.WriteLine("{0}", String.Format(CultureInfo.InvariantCulture, "{0:0.###########}", X));
                writer.WriteLine("{0}", String.Format(CultureInfo.InvariantCulture, "{0:0.###########}", Y));
            }
        }
    }
}
