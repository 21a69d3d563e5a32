/*
 * Runs an editor command that splits one polyline into two parts along a second, open polyline and
 * shows the parts in a dialog. The command first stops if the license key is empty or the license
 * has expired. It then stops early, running a raster import helper and zooming, when the view
 * lookup finds nothing. Otherwise it asks for the polyline to divide and then the open cutting
 * polyline, and reads both inside one transaction. It then passes the two parts, the cutter and a
 * base point to a modal view and resets the shared PolylineCutter state afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LanlaZa.EditorInput;
using LanlaZa.Runtime;
using LanlaZa.ApplicationServices;

using Teigha.DatabaseServices;
using Teigha.Geometry;

using CYLAVIO.Models;
using System.Windows;
using System.IO.Compression;
using LanlaZa;
using NetTopologySuite.Mathematics;
using NetTopologySuite.Index.HPRtree;
using Teigha.Colors;
using System.Runtime.Remoting.Messaging;
using System.ComponentModel;
using GeoJSON.Net.Geometry;
using static System.Net.Mime.MediaTypeNames;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Extensions;
using static CYLAVIO.Commands.Cadaster_Commands;
using CYLAVIO.Views.Cadaster_Views;
using CYLAVIO.Commands;
using LanlaZa.UI;
using LanlaZa.Interop;
using NetTopologySuite.Geometries;
using System.Windows.Controls;
using System.Windows.Media;

using NetTopologySuite.Operation.Union;
using NetTopologySuite.Operation.Overlay;

using Line = Teigha.DatabaseServices.Line;
using HatchGradientAngleType = Teigha.DatabaseServices.HatchGradientAngleType;
using HatchObjectType = Teigha.DatabaseServices.HatchObjectType;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;
using OSGeo.OSR;
using OSGeo.OGR;
using OSGeo.GDAL;
using GeoJSON.Net;

using NetTopologySuite.Features;
using NetTopologySuite.IO;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries.Prepared;
using FreeImageAPI;
using Singletons;

#region Aliases
using Transaction = Teigha.DatabaseServices.Transaction;
using Polyline = Teigha.DatabaseServices.Polyline;
using Red = Teigha.Colors.Color;
using RotateFlipType = System.Drawing.RotateFlipType;
using Action = System.Action;
using Image = System.Drawing.Image;
#endregion

namespace CYLAVIO.Commands {
    public partial class Cadaster_Commands {
        /// <summary>
        /// The method is static and takes no input, so all its input comes from the active document
        /// and the two entity prompts.
        /// </summary>
        [Teigha.Runtime.CommandMethod("CYLAVIO", "DDY_SP", null, Teigha.Runtime.CommandFlags.Modal, null, "https://help.docs.example/cylavio/docs/spcadhelp/cadester/ddy/", "Import Raster Image")]
        public static void ImportRasterImage() {
            Document doc = entities.mdi_active_document;

            Database db = doc.Database;
            Editor ed = doc.Editor;
            #region Shadow Area
            // The checks run in order, so the expiry check only runs when a license key is
            // present, and either failure prints a message and ends the command.
            if (string.IsNullOrEmpty(EntryPoint.LicenseKey)) {
                ed.WriteMessage(caduiLang._4080404.ToLower() + " " + caduiLang._34090642.ToLower());
                return;
            } else if (CYLAVIO_SIS_Tools.is_valid_SPDB_license_expiry_date(db) == SPDB_License_Exipiry_Date_Error.Expired) {
                entities.mdi_active_document.Editor.WriteMessage(caduiLang._44090642);
                return;
            } else {
                // A null result buffer from view slot 0 sends the command down a separate path,
                // with no polyline prompts at all.
                ResultBuffer rb = CYLAVIO.CYLAVIO_Tools.GetView(doc, 0);
                if (rb is null) {
                    RasterImportCommands.RunAcsCommand();
                    CYLAVIO.CYLAVIO_Tools.ZoomExtens();
                    return;
                }

                // Any selection is cleared first, so the prompts that follow start from nothing
                // selected.
                CYLAVIO.CYLAVIO_Tools.ClearSelection();

                PromptEntityOptions peo = new PromptEntityOptions(CYLAVIO.CYLAVIO_Tools.addLocalizedDescText(caduiLang._24090643, caduiLang._14090643));

                peo.SetRejectMessage(CYLAVIO.CYLAVIO_Tools.addLocalizedDescText(caduiLang._34090644, caduiLang._14090643));
                // With exactMatch set to false, classes derived from Polyline are accepted as
                // well, and other entity types get the reject message.
                peo.AddAllowedClass(typeof(Teigha.DatabaseServices.Polyline), false);

                PromptEntityResult prER = ed.GetEntity(peo);

                if (prER.Status != PromptStatus.OK) return;

                ObjectId obId = prER.ObjectId;

                // The second prompt reuses the options variable with new text, and its reply
                // becomes the cutting polyline.
                peo = new PromptEntityOptions(CYLAVIO.CYLAVIO_Tools.addLocalizedDescText(caduiLang._34090644, caduiLang._14090643));

                peo.SetRejectMessage(CYLAVIO.CYLAVIO_Tools.addLocalizedDescText(caduiLang._34090644, caduiLang._14090643));
                peo.AddAllowedClass(typeof(Teigha.DatabaseServices.Polyline), false);

                prER = ed.GetEntity(peo);

                if (prER.Status != PromptStatus.OK) return;

                ObjectId obId2 = prER.ObjectId;

                // The point where the user clicked the cutter is kept, and it later chooses which
                // end of the cutter is the base point.
                Point3d pt4 = prER.PickedPoint;

                List<SP_Polyline> polys = new List<SP_Polyline>();

                Polyline pl = new Polyline();
                Polyline lbl = new Polyline();
                Polyline hbl = new Polyline();
                SP_Polyline floor = new SP_Polyline();
                SP_Polyline wall = new SP_Polyline();

                Point3d base_pt = new Point3d();

                // Each early return inside this block leaves it before Commit, so the transaction
                // is disposed without committing.
                using (Transaction tr = db.TransactionManager.StartTransaction()) {
                    BlockTable bt = (BlockTable) tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                    BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                    Polyline LN = (Polyline) tr.GetObject(obId2, OpenMode.ForRead);
                    // The cutter is cloned, and its PolylineType is set on that copy, which the
                    // command keeps using after the transaction ends.
                    lbl = (Polyline)LN.Clone();
                    lbl.PolylineType = (int) Teigha.DatabaseServices.PolylineType.PT_POLY;
                    pl = lbl;

                    // Only an open cutter is accepted, and a closed one prints a message and stops
                    // the command.
                    if (LN.Closed) {
                        ed.WriteMessage(CYLAVIO.CYLAVIO_Tools.addLocalizedDescText(caduiLang._34090646, caduiLang._14090643));
                        return;
                    }

                    wall = new SP_Polyline(pl);
                    Polyline LN2 = (Polyline) tr.GetObject(obId, OpenMode.ForRead);

                    floor = new SP_Polyline(LN2);

                    // The helper gets the polyline to divide and the cloned cutter, and a result
                    // with fewer than two points ends the command.
                    List<ModelPoint> pts_start = CYLAVIO_Tools.SP_Get_PolylineCoordinates(LN2, pl, false);

                    if(pts_start.Count < 2) {
                        ed.WriteMessage(CYLAVIO.CYLAVIO_Tools.addLocalizedDescText(caduiLang._34090647, caduiLang._14090643));
                        return;
                    }

                    Point3d midPtStart = lbl.GetPointAtDist(lbl.Length/2);

                    double z = pt4.DistanceTo(lbl.StartPoint);
                    double z2 = pt4.DistanceTo(lbl.EndPoint);

                    // The cutter end closer to the pick point becomes the base point, and a tie
                    // picks the start. For example, a pick 3 units from the start and 7 from the
                    // end gives z=3, z2=7, so the start point is used.
                    if(z > z2) {
                        base_pt = lbl.EndPoint;
                    } else {
                        base_pt = lbl.StartPoint;
                    }

                    // The division is worked out on the SP_Polyline wrappers, with the cutter as
                    // the wall, and the result is stored in polys for use after the transaction.
                    polys = floor.divideIntoTwo(wall, true);
                    tr.Commit();
                }

                // An empty result prints a message, but a result with just one part ends the
                // command silently further down.
                if (polys.Count == 0) {
                    ed.WriteMessage(CYLAVIO.CYLAVIO_Tools.addLocalizedDescText(caduiLang._34090642, caduiLang._14090643));
                    return;
                }

                SP_Polyline thickned = polys[0];

                if (polys.Count < 2) return;

                // Only the first two parts are passed to the dialog, together with the wall and
                // base point, and any further parts are ignored.
                DVXD_View form = new DVXD_View(polys[0], polys[1], wall, base_pt, CYLAVIO.CYLAVIO_Tools.addLocalizedDescText(caduiLang._34090643, caduiLang._14090643));
                bool? b = form.ShowDialog();
                // The cutter state is reset once the dialog closes, whatever the dialog returned,
                // and then the view zooms to extents.
                PolylineCutter.Reset();
                CYLAVIO.CYLAVIO_Tools.ZoomExtens();
            }
            #endregion
        }
    }
}
