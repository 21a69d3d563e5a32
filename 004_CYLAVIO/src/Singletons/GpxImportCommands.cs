/*
 * Imports a GPX file into the active drawing. The command first reads the projection and unit
 * settings stored in the drawing and asks the user for a file. ReadWaypoints and
 * ReadTrackPolylines each open that file on their own, and both pass their GeoLocation lists to
 * ConvertCommandMetroPoints, which overwrites X, Y and Z in place. The command then appends one
 * polyline per track segment, plus a point and an optional name label per waypoint, to model
 * space. All of this runs inside one document lock and one transaction, with a cancellable
 * progress window.
 */
using LanlaZa.ApplicationServices;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using TypedValue = Teigha.DatabaseServices.TypedValue;
using CYLAVIO;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using CYLAVIO.Models.Geodetic;
namespace Singletons
{
internal class GpxImportCommands
{
    [CommandMethod("IGPX_SP")]
    public void ImportGpxData()
    {
        LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        Teigha.DatabaseServices.Database database = document.Database;
        LanlaZa.EditorInput.Editor editor = document.Editor;
        // The license check comes before anything else, so an invalid key stops the command before
        // any settings, dialog or drawing changes.
        if (!CYLAVIO.EntryPoint.LicenseKey.IsValid)
        {
            editor.WriteMessage(SlotHolder076.FormatValue("cylavio.license.is.not.legal"));
            return;
        }

        // Without the stored settings record there is no projection to convert with, so the user
        // is told and RunAcsCommand is started instead of importing.
        Teigha.DatabaseServices.ResultBuffer settings = document.GetXrecord("WGS84", "METERS");
        if (settings == null)
        {
            System.Windows.Forms.MessageBox.Show(SlotHolder076.FormatValue("Add Default"));
            RasterImportCommands.RunAcsCommand();
            return;
        }

        // values needs at least three entries, and the projection text needs a '.'. For example,
        // "A.B" gives projection "A" and ellipsoid "B". Otherwise the indexing below throws.
        TypedValue[] values = settings.AsArray();
        string projectionText = values[1].Value.ToString();
        string[] projectionParts = projectionText.Split('.');
        string projectionName = projectionParts[0].ToString();
        string ellipsoidName = projectionParts[1].ToString();

        string unitText = values[2].Value.ToString();
        string[] unitParts = unitText.Split('.');
        // Only the text before the first '.' is parsed. For example, "1000.5" gives "1000", so
        // unitFactor is 1000.
        double unitFactor = double.Parse(unitParts[0].ToString());

        CYLAVIO.Models.UnitLANNODEX unitLANNODEX = new CYLAVIO.Models.UnitLANNODEX(ellipsoidName, unitFactor);

        CYLAVIO.Models.Projection projection = BlockExporter.ParseProjection(projectionName);
        System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
        openFileDialog.Filter = "gpx files (*.gpx)|*.gpx";
        System.Windows.Forms.DialogResult dialogResult = openFileDialog.ShowDialog();
        string fileName = openFileDialog.FileName;
        string pathLayer = "SP-PATH";
        string rangePointsLayer = "SP-RANGE-POINTS";
        string pointsLayer = "SP-POINTS";
        Teigha.DatabaseServices.Extents3d extents = new Teigha.DatabaseServices.Extents3d();
        // Cancelling the dialog leaves FileName empty, so nothing is read and no layers are added.
        if (fileName != "")
        {
            // Layers are added before the file is read, so they stay in the drawing even when the
            // file holds nothing and the command returns on the next lines.
            database.AddLayer(pathLayer, true, 6);
            database.AddLayer(rangePointsLayer, true, 2);
            database.AddLayer(pointsLayer, true, 4);
            System.Collections.Generic.List<GeoLocation> waypoints = ReadWaypoints(fileName, projection, unitLANNODEX);
            System.Collections.Generic.List<Teigha.Geometry.Point3dCollection> trackLines = ReadTrackPolylines(fileName, projection, unitLANNODEX);
            // The command returns before locking the document when the file yields neither tracks
            // nor waypoints, or when track reading was cancelled and there are no waypoints.
            if (trackLines.Count == 0 && waypoints.Count == 0) return;
            using (LanlaZa.ApplicationServices.DocumentLock documentLock = document.LockDocument())
            {
                using (Transaction transaction = database.TransactionManager.StartTransaction())
                {
                    BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForWrite);
                    BlockTableRecord modelSpace = (BlockTableRecord)transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                    // total counts one step per segment polyline and per waypoint, and it is the
                    // divisor for the percentage shown.
                    int total = waypoints.Count + trackLines.Count;
                    int done = 0;

                    using (ProgressWindowService progress = new ProgressWindowService())
                    {
                        progress.UpdateText(SlotHolder076.FormatValue("cylavio.processing.please.wait"));
                        foreach (Teigha.Geometry.Point3dCollection trackLine in trackLines)
                        {
                            // Returning here leaves the transaction without Commit, so its
                            // disposal discards every entity appended in this run.
                            if (progress.IsCancelled) return;
                            // Each Point3dCollection came from a single track segment, so each one
                            // becomes a separate polyline.
                            Polyline polyline = trackLine.getPolyline();
                            polyline.Layer = rangePointsLayer;
                            extents.AddExtents(polyline.GeometricExtents);
                            modelSpace.AppendEntity(polyline);
                            transaction.AddNewlyCreatedDBObject(polyline, true);
                            done += 1;
                            // The integer cast truncates. For example, done 2 of total 3 gives
                            // 66.67, shown as 66.
                            int percent = (int)((double)done / (double)total * 100.0);
                            progress.UpdateProgress(percent);
                        }
                        foreach (GeoLocation waypoint in waypoints)
                        {
                            if (progress.IsCancelled) return;
                            // The point uses ToPoint3d, while a label below is placed at
                            // BuildPoint3d.
                            Teigha.Geometry.Point3d position = waypoint.ToPoint3d();
                            Teigha.DatabaseServices.DBPoint newPoint = new Teigha.DatabaseServices.DBPoint(position);
                            newPoint.Layer = pathLayer;
                            Teigha.DatabaseServices.DBPoint point = newPoint;
                            ObjectId pointId = modelSpace.AppendEntity(point);
                            transaction.AddNewlyCreatedDBObject(point, true);
                            extents.AddExtents(point.GeometricExtents);
                            // Only named waypoints get a text label, and the label goes on the
                            // same layer as the point.
                            if (!string.IsNullOrEmpty(waypoint.name))
                            {
                                Teigha.DatabaseServices.DBText newText = new Teigha.DatabaseServices.DBText();
                                newText.TextString = waypoint.name;
                                // Text height comes from Globals.calcTextHeightToUnits, so labels
                                // scale with the drawing settings instead of a fixed size.
                                newText.Height = Globals.calcTextHeightToUnits();
                                newText.Layer = pathLayer;
                                newText.Position = waypoint.BuildPoint3d();
                                Teigha.DatabaseServices.DBText text = newText;
                                Teigha.DatabaseServices.ObjectId textId = modelSpace.AppendEntity(text);
                                transaction.AddNewlyCreatedDBObject(text, true);
                            }
                            done += 2;
                            int percent = (int)((double)done / (double)total * 100.0);
                            progress.UpdateProgress(percent);
                        }
                        progress.Close();
                    }
                    // Commit runs only after both loops finish without cancellation, so an import
                    // is kept either whole or not at all.
                    transaction.Commit();
                }
            }
            extents.Inflate(Globals.reservedExtent);
        }
    }
    #region Read Fuction GPX

    /// <summary>
    /// ファイル名をもとに GPXを読む
    /// gpx WayPoint 項目一つ毎にPaser実施する。
    /// </summary>
    public static System.Collections.Generic.List<GeoLocation> ReadWaypoints(string aFileName, CYLAVIO.Models.Projection theproj, CYLAVIO.Models.UnitLANNODEX theUnitLANNODEX)
    {
        // Each waypoint becomes a GeoLocation holding latitude, longitude, elevation and name. X,
        // Y and Z are filled in later by ConvertCommandMetroPoints.
        System.Collections.Generic.List<GeoLocation> CommandMetroPoints = new System.Collections.Generic.List<GeoLocation>();
        System.IO.FileStream stream = new System.IO.FileStream(aFileName, System.IO.FileMode.Open);
        Gpx.GpxReader reader = new Gpx.GpxReader(stream);
        while (reader.Read())
        {
            if (reader.ValueType == Gpx.GpxValueType.GpxWayPoint)
            {
                Gpx.GpxWayPoint wayPoint = reader.WayPointValue;
                GeoLocation location = new GeoLocation(
                    wayPoint.Latitude,
                    wayPoint.Longitude,
                    System.Convert.ToDouble(wayPoint.Elevation),
                    wayPoint.Name
                );
                CommandMetroPoints.Add(location);
            }
        }
        stream.Close();
        reader.Close();
        // The conversion runs after the whole file has been read, on the complete list at once.
        ConvertCommandMetroPoints(CommandMetroPoints, theproj, theUnitLANNODEX);
        return CommandMetroPoints;
    }

    /// <summary>
    /// Reads every track in the file. Each segment becomes its own Point3dCollection, so a track
    /// with three segments yields three entries, and a track with no segments yields none.
    /// </summary>
    public static System.Collections.Generic.List<Teigha.Geometry.Point3dCollection> ReadTrackPolylines(string aFileName, CYLAVIO.Models.Projection theproj, CYLAVIO.Models.UnitLANNODEX theUnitLANNODEX)
    {
        System.Collections.Generic.List<Teigha.Geometry.Point3dCollection> linelist = new System.Collections.Generic.List<Teigha.Geometry.Point3dCollection>();
        System.Collections.Generic.List<Gpx.GpxTrack> Tracks = new System.Collections.Generic.List<Gpx.GpxTrack>();
        // All tracks are collected and the file is closed before any conversion, so the progress
        // window below measures conversion only.
        using (System.IO.FileStream stream = new System.IO.FileStream(aFileName, System.IO.FileMode.Open))
        {
            using (Gpx.GpxReader reader = new Gpx.GpxReader(stream))
            {
                while (reader.Read())
                {
                    switch (reader.ValueType)
                    {
                        case Gpx.GpxValueType.GpxTrack:
                            Tracks.Add(reader.TrackValue);
                            break;
                    }
                }
            }
        }
        using (ProgressWindowService progress = new ProgressWindowService())
        {
            progress.UpdateText(SlotHolder076.FormatValue("cylavio.processing.please.wait"));
            int total = Tracks.Count;
            int done = 0;
            foreach (Gpx.GpxTrack track in Tracks)
            {
                // Cancelling returns an empty list instead of the tracks converted so far, so no
                // partial tracks reach the drawing.
                if (progress.IsCancelled) return new System.Collections.Generic.List<Teigha.Geometry.Point3dCollection>();
                if (track.Segments.Count > 0)
                {
                    foreach (Gpx.GpxTrackSegment segment in track.Segments)
                    {
                        // Track points carry their own name, but only their coordinates are used
                        // once they become a line.
                        System.Collections.Generic.List<GeoLocation> CommandMetroPoints = segment.Points.Select(trackPoint => new GeoLocation(
                            trackPoint.Latitude,
                            trackPoint.Longitude,
                            System.Convert.ToDouble(trackPoint.Elevation),
                            trackPoint.Name
                        )).ToList();
                        ConvertCommandMetroPoints(CommandMetroPoints, theproj, theUnitLANNODEX);
                        Teigha.Geometry.Point3dCollection TrackLine = new Teigha.Geometry.Point3dCollection();
                        foreach (GeoLocation item in CommandMetroPoints)
                        {
                            // Z is the projected height, so the polyline vertices keep their
                            // elevation.
                            TrackLine.Add(new Teigha.Geometry.Point3d(item.X, item.Y, item.Z));
                        }
                        linelist.Add(TrackLine);
                    }
                }
                // Progress advances once per track, whatever the number of segments it has.
                done += 1;
                int percent = (int)((double)done / (double)total * 100.0);
                progress.UpdateProgress(percent);
            }
            progress.Close();
        }
        return linelist;
    }

    /// <summary>
    /// Overwrites X, Y and Z on every GeoLocation in the list and returns nothing, so callers read
    /// the results from the same objects.
    /// </summary>
    private static void ConvertCommandMetroPoints(System.Collections.Generic.List<GeoLocation> collection, CYLAVIO.Models.Projection theproj, CYLAVIO.Models.UnitLANNODEX theUnitLANNODEX)
    {
        // The source and target ellipsoids are built from the same two fixed figures, so the
        // file's coordinates and the target use one ellipsoid definition.
        CYLAVIO.Models.Geodetic.Ellipsoid sourcemap = CYLAVIO.Models.Geodetic.Ellipsoid.getEllpsoidFromNumber(6378137, 6356752.3142451793);
        CYLAVIO.Models.Geodetic.projectUTM utmProject = new CYLAVIO.Models.Geodetic.projectUTM(sourcemap);
        CYLAVIO.Models.Geodetic.LatLon CommandMetroPointsLatlon;
        CYLAVIO.Models.Geodetic.projXY projPoint = new CYLAVIO.Models.Geodetic.projXY();

        foreach (GeoLocation item in collection)
        {
            CommandMetroPointsLatlon = new CYLAVIO.Models.Geodetic.LatLon(item.Latitude, item.Longitude);
            CYLAVIO.Models.Geodetic.Ellipsoid targetmap = CYLAVIO.Models.Geodetic.Ellipsoid.getEllpsoidFromNumber(6378137, 6356752.3142451793);
            // The projection and unit settings come from the command, so every point in one import
            // is converted the same way.
            projPoint = CommandMetroPointsLatlon.convertLatLonToProj(targetmap, new CYLAVIO.Models.Geodetic.TRF("TRF"), theproj, theUnitLANNODEX);
            // Planar coordinates are divided by LANNODEX. For example, X 500000 with LANNODEX 1000
            // becomes 500.
            item.X = projPoint.X / theUnitLANNODEX.LANNODEX;
            item.Y = projPoint.Y / theUnitLANNODEX.LANNODEX;
            // Height is stored as returned and is not divided by LANNODEX, unlike X and Y.
            item.Z = projPoint.Height;
        }
    }
    #endregion
}
}
