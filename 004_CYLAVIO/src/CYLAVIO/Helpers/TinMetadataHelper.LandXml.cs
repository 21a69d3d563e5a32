using DotNetARX;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Newtonsoft.Json;
using CYLAVIO.LandCloudModels;
using CYLAVIO.LandXMLModels;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models.Coordinate;
using CYLAVIO.Models.CRS;
using CYLAVIO.Models.Dataset;
using CYLAVIO.Models.GovtUser;
using CYLAVIO.Models.LandXML;
using CYLAVIO.Models.Mapping;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.Settings.Context;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CSharpModels = CYLAVIO.Models;
using Line = CYLAVIO.Models.LandXML.Line;

namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        /// <summary>
        /// Writes the TIN's triangles to a LandXML file. It stops early with a message if the
        /// dataset, license, georeferenced CRS, save path or faces are missing.
        /// </summary>
        public static void ExportToLandXML(CSharpModels.Topography.TinDataset tds)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;
            if (tds == null)
            {
                doc.Editor.WriteMessage($"Invalid Tin DS");
                return;
            }

            if (EntryPoint.LicenseKey == null)
            {
                ed.WriteMessage("Please connect to cloud database to continue.");
                return;
            }

            if (db.CoordSystIsLocal())
            {
                doc.Editor.WriteMessage("Cannot export because drawing is in assumed state. Consider using the reanchoring tool.");
                return;
            }

            var xData = doc.GetActiveDocumentXData(XdataApps.activeDocApp, XdataApps.activeDocCrsCode);

            if (xData == null)
            {
                doc.Editor.WriteMessage("Drawing not unassumed. Aborted.");
                return;
            }

            var (mapProjection, lannodex) = doc.GetMapProjectionUnit();


            var userCrsUnit = XdataApps.GetUserCrsUnit(lannodex);

            var ldxmlFilePath = doc.GetPathToSave("Exchange Files (*.xml)|*.xml", "xml");
            if (string.IsNullOrEmpty(ldxmlFilePath)) return;

            var tinIds = tds.GetTinFacesObjectIds();
            if (tinIds == null || tinIds.Count == 0)
            {
                doc.Editor.WriteMessage("Tin not in database or Tin ids can't be accessed.");
                return;
            }

            var triangleFaces = tinIds.ToTriFaceGeometryExtended();
            var triangleFacesCount = triangleFaces.Count;
            if (triangleFacesCount == 0)
            {
                doc.Editor.WriteMessage("There are no faces in the Tin Dataset");
                return;
            }


            ProgressWindowService progress = new ProgressWindowService();
            progress.Text = "Triangles Progress... ";
            try
            {
                List<CSharpModels.LandXML.Triangle> triangles = new List<CSharpModels.LandXML.Triangle>();
                int iter = 0;
                foreach (var facesIterator in triangleFaces)
                {

                    var triangleP1 = facesIterator.P1;
                    var point1 = new LandXmlPoint(triangleP1.X, triangleP1.Y, triangleP1.Z);


                    var triangleP2 = facesIterator.P2;
                    var point2 = new LandXmlPoint(triangleP2.X, triangleP2.Y, triangleP2.Z);


                    var triangleP3 = facesIterator.P3;
                    var point3 = new LandXmlPoint(triangleP3.X, triangleP3.Y, triangleP3.Z);

                    var triangle = new CSharpModels.LandXML.Triangle(point1, point2, point3);
                    triangle.LStyle = facesIterator.LStyle;
                    triangle.LClass = facesIterator.LClass;

                    var staticTriangle = triangle;
                    triangles.Add(staticTriangle);
                    iter++;
                    // Progress is pushed only every 100 triangles to limit UI updates. For
                    // example, at 300 of 1200 it shows 25%.
                    if (iter % 100 == 0) progress.SetPercentageViaValues((int)(iter * 100.0 / triangleFacesCount));
                    // Cancel is checked after every triangle. Returning from inside the try still
                    // disposes the progress window and writes no file.
                    if (progress.Stopped) { doc.Editor.WriteMessage("User cancelled save operation."); return; }
                }


                // Statistics are built from the same face list that produced the triangles, so
                // counts and extents match what is written.
                var stat = db.GetTinStatistics(triangleFaces, tds.GetAllTinPoints());

                var landXmlWriter = new CSharpModels.LandXML.LandXMLWriter(ldxmlFilePath, triangles, stat);

                // The indexes come from XdataApps constants and must match the layout used when
                // the active document's CRS xdata was written.
                landXmlWriter.SpatialRef.CrsName = "ESRI:" + xData.AsArray()[(int)(XdataApps.crsCodeValue)].Value;
                landXmlWriter.SpatialRef.HorzUnit = userCrsUnit;
                landXmlWriter.SpatialRef.CrsDName = xData.AsArray()[(int)(XdataApps.crsDescValue)].Value as string;
                landXmlWriter.SpatialRef.LinearLat = mapProjection;
                landXmlWriter.SpatialRef.MapUnits = lannodex;
                landXmlWriter.Info.Desc = "IxbeNex Cadastre Tool Version: " + CYLAVIO.EntryPoint.AppVersion;

                landXmlWriter.Write();
                progress.SetPercentageViaValues(100);
            }
            finally
            {
                progress?.Dispose();
            }


            doc.Editor.WriteMessage($"Saved to xml.");
        }
    }
}
