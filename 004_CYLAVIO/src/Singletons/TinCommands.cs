/*
 * Moves triangulated surfaces between the active drawing and LandXML files. Export checks for a
 * license key and an active drone project, then lets the user pick a face or group entity. It
 * reads an optional CRS tag from that entity's xdata, collects the faces for that CRS and writes
 * them as triangles with a Z range. Import reads triangles from a chosen XML file and draws them
 * as faces tagged with TIN xdata. It then refreshes the view model and zooms to the new entities.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Application = LanlaZa.ApplicationServices.Application;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Helpers;
using CYLAVIO.Models;
using CYLAVIO.Models.LandXML;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO;
using CYLAVIO.Extensions;
using CYLAVIO.Views;

namespace Singletons
{
    /// <summary>
    /// Only static command handlers are here; the constructor does nothing.
    /// </summary>
    internal class TinCommands
    {
        public TinCommands()
        {
        }

        public static void ExportTinToLandXml()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;

            Database acCurDb = doc.Database;
            Editor ed = doc.Editor;

            // A null or empty license key means standalone mode, so the command only prints a
            // message.
            if (string.IsNullOrEmpty(CYLAVIO.EntryPoint.LicenseKey))
            {
                ed.WriteMessage("\n" + Translator.Translate("Not supported in standalone mode"));
            }
            else
            {
                // When the project id equals the resource constant, there is no active drone
                // project and the command stops before any prompt.
                long selectionSetCount = DatabaseExt.GetDroneProjectId(acCurDb);
                if (selectionSetCount == ResourceConstants.ReadInt32(222748))
                {
                    Util.Msgbox(Translator.Translate("No active Drone Project"));
                    return;
                }

                Application.SetSystemVariable("XrefEditEnded", ResourceConstants.ReadInt32(222752));
                // The drone project's xrecord is looked up by these dictionary and key names, and
                // a null result stops the command.
                ResultBuffer result = doc.GetXrecord("CYLAVIO_DroneProject", "DronePointCloud");
                if (result == null)
                {
                    Util.Msgbox(Translator.Translate("Selection contains Point Cloud"));
                    return;
                }

                (Projection projection, UnitLANNODEX unitLannodex) = CYLAVIO.Models.MapUtils.GetProjectionWithUnit(doc);

                PromptEntityOptions peo = new PromptEntityOptions("\n" + Translator.Translate("Select 3D mesh to edit: "));
                peo.SetRejectMessage("\n" + Translator.Translate("Must be 3D Mesh."));
                // The true flag lets subclasses of Face and Group pass the filter as well.
                peo.AddAllowedClass(typeof(Face), true);
                peo.AddAllowedClass(typeof(Group), true);

                PromptEntityResult per = ed.GetEntity(peo);

                if (per.Status == PromptStatus.Cancel)
                {
                    return;
                }

                ObjectId selectedEntityId = per.ObjectId;
                // The TIN xdata is optional; without it, crs stays empty and faces are collected
                // for the empty CRS.
                ResultBuffer selectedTinResult = selectedEntityId.getXdata(CYLAVIO.Settings.XdataApps.xDataTinApp);

                string crs = "";
                if (selectedTinResult != null)
                {
                    var list = selectedTinResult.AsArray();
                    var points = list[2].Value;

                    // The third xdata value is split on a separator character taken from
                    // resources, and the part after the first separator becomes the CRS. Example:
                    // text A, separator, B splits into A and B, so crs is B. Text with no
                    // separator leaves crs empty.
                    string[] parts = points.ToString().Split(new char[] { (char)ResourceConstants.ReadInt32(222800) });
                    if (parts.Length > 1)
                    {
                        crs = parts[1].ToString();
                    }
                }

                // An empty path means the save dialog was dismissed, so the command stops before
                // any faces are collected.
                string filePath = Util.GetSaveFilePath(StringTable.ReadInternedString(159068), StringTable.ReadInternedString(159075));
                if (filePath == "") return;

                var faces = TinFacesByCrsCollector.GetFaces(crs);
                var triangleList = new List<Triangle>();

                // Each face becomes a triangle that keeps its Id and Name, with coordinates copied
                // unchanged and no projection applied.
                foreach (var face in faces)
                {
                    Point3d p1 = face.P1;
                    Point3d p2 = face.P2;
                    Point3d p3 = face.P3;

                    double x1 = p1.X, y1 = p1.Y, z1 = p1.Z;
                    LandXmlPoint lp1 = new LandXmlPoint(x1, y1, z1);

                    double x2 = p2.X, y2 = p2.Y, z2 = p2.Z;
                    LandXmlPoint lp2 = new LandXmlPoint(x2, y2, z2);

                    double x3 = p3.X, y3 = p3.Y, z3 = p3.Z;
                    LandXmlPoint lp3 = new LandXmlPoint(x3, y3, z3);

                    Triangle t = new Triangle(lp1, lp2, lp3);
                    t.ID = face.Id;
                    t.Name = face.Name;
                    triangleList.Add(t);
                }

                // Min and Max throw on an empty sequence, so an empty face set ends the command
                // here with a message before any file is written.
                if (!faces.Any())
                {
                    ed.WriteMessage("\n" + Translator.Translate("No faces found"));
                    return;
                }

                // Each face yields the lowest of its three Z values, and minZ is the lowest of
                // those. Example: faces with Z values 1, 4, 2 and 3, 0.5, 6 give 1 and 0.5, so
                // minZ is 0.5.
                double minZ = faces.Min(f =>
                {
                    var p1 = f.P1;
                    var p2 = f.P2;
                    var p3 = f.P3;

                    return new[]
                    {
                        p1.Z,
                        p2.Z,
                        p3.Z
                    }.Min();
                });

                // The same rule applies with maxima: the example faces give 4 and 6, so maxZ is 6.
                double maxZ = faces.Max(f =>
                {
                    var p1 = f.P1;
                    var p2 = f.P2;
                    var p3 = f.P3;

                    return new[]
                    {
                        p1.Z,
                        p2.Z,
                        p3.Z
                    }.Max();
                });

                TinStatistics stats = new TinStatistics(minZ, maxZ);
                var writer = new LandXMLWriter(filePath, triangleList, stats);
                writer.ProjectName = StringTable.ReadInternedString(32090);
                writer.AppName = StringTable.ReadInternedString(32090);

                LandXMLWriter preProcessedWriter = writer;
                // The timestamp is current UTC time in the current culture's default DateTime text
                // format.
                DateTime timeNow = DateTime.UtcNow;
                preProcessedWriter.AppTimeStamp = timeNow.ToString();
                writer.MetricLinearUnit = unitLannodex.Name;
                stats.Name = StringTable.ReadInternedString(159274);
                // The file is written only after every header field above has been set.
                writer.WriteLandXML();

                CommandFinisher.Finish();
            }
        }

        public static void ImportLandXmlToTin()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;

            Database acCurDb = doc.Database;
            Editor ed = doc.Editor;

            if (string.IsNullOrEmpty(CYLAVIO.EntryPoint.LicenseKey))
            {
                ed.WriteMessage("\n" + Translator.Translate("Not supported in standalone mode"));
            }
            else
            {
                // The dialog filters on xml, and an empty result means the user cancelled.
                string tinFile = UserInput.getFiletoOpenFromUser("xml", StringTable.ReadInternedString(159068));
                if (tinFile == "") return;

                // The file name without folder or extension names the drawn faces. Example: a file
                // named site.xml gives site, followed by the string table suffix.
                string processedFilePath = Path.GetFileNameWithoutExtension(tinFile);
                LandXMLReader reader = new LandXMLReader(tinFile);

                List<Triangle> triangleList = reader.Faces;

                // Only a null list stops here; an empty list goes on and draws nothing.
                if (triangleList == null)
                {
                    Util.Msgbox("Cannot resolve triangle list");
                    return;
                }

                List<TriFace> triFaceList = new List<TriFace>();

                foreach (Triangle t in triangleList)
                {
                    Point3d p1 = new Point3d(t.p1.X, t.p1.Y, t.p1.Z);
                    Point3d p2 = new Point3d(t.p2.X, t.p2.Y, t.p2.Z);
                    Point3d p3 = new Point3d(t.p3.X, t.p3.Y, t.p3.Z);
                    TriFace triFace = new TriFace(p1, p2, p3);

                    triFaceList.Add(triFace);
                }

                // The faces are tagged with the TIN app name, the same app that export reads, and
                // carry the file-based name as ASCII xdata.
                ObjectIdCollection objIds = CYLAVIO.Drawing.drawFacesSingleClass(triFaceList, processedFilePath + StringTable.ReadInternedString(189850), new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xDataTinApp), new TypedValue((int)DxfCode.ExtendedDataAsciiString, processedFilePath + StringTable.ReadInternedString(189850))));

                // Refresh runs after drawing, so it sees the new faces.
                CYLAVIO.EntryPoint.tmVM.Refresh(doc);

                // The zoom covers only the object ids just drawn.
                Zoom.ZoomObjects(objIds, ResourceConstants.ReadDouble(222828));

                CommandFinisher.Finish();
            }
        }
    }
}
