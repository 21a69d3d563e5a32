/*
 * Builds CAD output from TIN and raster metadata: it places a legend for a stored entry, runs the
 * stored-metadata upgrade, and draws triangle faces as meshes. insertLegend reads a metadata
 * record by guid, asks the user for a point, and picks a discrete, heat-map or gradient legend
 * from the type code. The two draw methods share one path: clip faces to an optional boundary,
 * take the elevation range, write it and the extent back into the metadata, save that to the
 * database, attach xdata to the created meshes, regenerate the view, and send the faces to
 * PythonCoreService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Singletons;
using CYLAVIO.Helpers;
using CYLAVIO.Models.Raster;
using CYLAVIO.Models.Topography;
using CYLAVIO.Services;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using TriangleNet.Meshing;

namespace CYLAVIO.Helpers;

public static partial class TinMetadataHelper
{
    public static void insertLegend(string guid)
    {
        Document acDoc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        Editor ed = acDoc.Editor;
        // A missing record is reported to the user; a short record (fewer than 12 values) below
        // returns with no message.
        ResultBuffer myGuid = Mapper.getMetaData(guid);
        if (myGuid == null)
        {
            ed.WriteMessage($"Not able to add raster legend.{Environment.NewLine}");
            return;
        }

        TypedValue[] data = myGuid.AsArray();

        if (data.Length < 12)
            return;

        // Values are read by fixed position and cast directly, so a record whose value at one of
        // these slots has another type throws InvalidCastException.
        string bandRange = (string)data[4].Value;
        string tinGuid = (string)data[5].Value;

        double minV = (double)data[7].Value;
        double maxV = (double)data[8].Value;
        int tinType = (int)data[9].Value;
        int bands = (int)data[10].Value;
        int colorRampIdx = (int)data[11].Value;

        double range = maxV - minV;

        PromptPointOptions ppo = new PromptPointOptions($"Select the bottom right corner point for legend");
        PromptPointResult ppr = ed.GetPoint(ppo);
        // Only an explicit cancel stops here; the layer is created before the type is checked, so
        // types 0 and 1 end with the layer made but no legend drawn.
        if (ppr.Status == PromptStatus.Cancel) return;

        Point3d legendStartingPoint = ppr.Value;

        acDoc.Database.CreateTextLayer(Layers.LYR_GEOTIFF_LEGEND, HexSeedColorHelper.hexToIndex("#aa92b6"), Layers.LYR_GEOTIFF_LEGEND);

        if (tinType == 2) //Discreate
        {
            // The discrete legend is a single item covering the whole stored min to max, labelled
            // with the stored band range text.
            ElevationLegend elevationLegend = new ElevationLegend(tinGuid);
            ElevationLegendItem elevationItem = new ElevationLegendItem(0);
            elevationItem.maxValue = maxV;
            elevationItem.minValue = minV;
            elevationItem.range = bandRange;
            elevationLegend.AddLegendItem(elevationItem);
            TerrainCadExporter.DrawElevationLegend(legendStartingPoint, elevationLegend, Layers.LYR_GEOTIFF_LEGEND);
            return;
        }
        else if (tinType > 3) //Heatmap
        {
            List<int> allColors = ColorRampSettings.ColorRamps[colorRampIdx];
            List<int> ramp = ColorRampHelper.createColorRamp(minV, maxV, bands, allColors);
            // Each band is an equal slice of the range, and its tic is the slice midpoint; for
            // minV 100, maxV 200 and 4 bands, tInterval is 25 and band 0 spans 100 to 125 with tic
            // 112.5 and fill ramp[0]. With zero bands both loops are skipped and an empty legend
            // is drawn.
            List<double> tics = new List<double>(bands);
            double tInterval = range / bands;
            ElevationLegend elevationLegend;
            for (int i = 0; i < bands; i += 1)
            {
                tics.Add(minV + tInterval * (i + 0.5));
            }

            elevationLegend = new ElevationLegend(tinGuid);
            for (int i = 0; i < bands; i += 1)
            {
                tics.Add(minV + tInterval * (i + 0.5));
                // Item numbers start at 1 here, while the discrete legend uses 0.
                ElevationLegendItem elevationItem = new ElevationLegendItem(i + 1);
                elevationItem.maxValue = minV + tInterval * (i + 1);
                elevationItem.minValue = minV + tInterval * (i);
                // Only the first bands entries of tics are read, which are the midpoints filled by
                // the loop above.
                elevationItem.tic = tics[i];
                elevationItem.fillColor = ramp[i];

                elevationLegend.AddLegendItem(elevationItem);
            }

            acDoc.Database.CreateTextLayer(Layers.LYR_GEOTIFF_LEGEND, HexSeedColorHelper.hexToIndex("#aa92b6"), Layers.LYR_GEOTIFF_LEGEND);
            TerrainCadExporter.DrawElevationLegend(legendStartingPoint, elevationLegend, Layers.LYR_GEOTIFF_LEGEND);
        }
        else if (tinType == 3) //gradient
        {
            // The gradient legend is built from just the guid and the numeric range, with no band
            // count or ramp index.
            GradientLegend gradientLegend = new GradientLegend(tinGuid, minV, maxV);
            TerrainCadExporter.DrawGradientLegend(legendStartingPoint, gradientLegend, Layers.LYR_GEOTIFF_LEGEND);
        }
    }

    public static void UpgradeTINMetadataCommand()
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = doc.Editor;

        try
        {
            ed.WriteMessage($"Starting TIN Metadata Upgrade Scan...{Environment.NewLine}");

            // Any exception from the upgrade is caught and shown in the editor, so the command
            // never propagates a failure to its caller.
            GpkgStorageService.UpgradeMetadata();

            ed.WriteMessage($"TriMetaData Upgrade Complete!{Environment.NewLine}");
        }
        catch (Exception ex)
        {
            ed.WriteMessage($"Migration Error: {ex.Message}");
        }
    }

    /// <summary>
    /// Returns the elevation range of the faces actually drawn, or a pair of NaN when clipping
    /// leaves none, so callers must test with double.IsNaN before using the result.
    /// </summary>
    public static (double min, double max) DrawTriListWithmetaData(List<TriFace> allFaces, TinMetadata meta, Point3dCollection boundary = null)
    {
        Document acDoc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        Database db = acDoc.Database;
        string name = meta.raster_name;
        string bandRange = meta.band_range;
        int geometryType = meta.tin_type;
        int epsgCode = meta.epsg_code;
        int currentColorRampIndex = meta.color_ramp_idx;

        /*------------------------------------------ Create the 3D Mesh (for actual volume) ------------------------------------------ */
        acDoc.Database.CreateLayer(name, HexSeedColorHelper.hexToIndex("#ff0000"), true, LineWeight.LineWeight030);
        List<TriFace> clippedFaces = new List<TriFace>();
        if (boundary != null)
        {
            Polyline boundPoly = Helpers.ClipHelper.ConvertToPolyline(boundary);
            // Each face is kept or dropped whole, based on the test given its three points and the
            // boundary polyline, so faces crossing the boundary are never cut.
            foreach (var face in allFaces)
            {
                if (ClipHelper.CheckIfTriCenterInsideBoundary(face.GetPoint3ds(), boundPoly))
                {
                    clippedFaces.Add(face);
                }
            }
        }
        else
        {
            // Without a boundary the caller's list itself is used, not a copy, and it is the same
            // list passed to the mesh builders and the Python upsert.
            clippedFaces = allFaces;
        }

        // Min and Max throw on an empty sequence, so a boundary that excludes every face stops
        // here, before anything is drawn or stored.
        if (clippedFaces.Count == 0)
        {
            acDoc.Editor.WriteMessage($"No triangles lie inside the boundary.{Environment.NewLine}");
            return (double.NaN, double.NaN);
        }
        // Min takes the lowest vertex Z over all faces and Max the highest; faces with Z spans 10
        // to 12 and 11 to 15 give (10, 15).
        double min = clippedFaces.Min(s => s.MinZ);
        double max = clippedFaces.Max(s => s.MaxZ);

        // Metadata is updated before it is saved and before the xdata JSON is built, so both see
        // the clipped range and extent instead of the source values.
        meta.UpdateMinMax(min, max);
        meta.UpdateExtent(clippedFaces.SelectMany(f => new[] { f.P1, f.P2, f.P3 }).ToExtents3d());

        db.SetMetaData(meta);

        // The xdata holds the application name, then the scale string from Mapper, then the
        // metadata as JSON; the same buffer goes to every mesh created below.
        TypedValue[] gpkg_data =
        [
            new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xDataTinApp),
            new TypedValue((int)DxfCode.ExtendedDataAsciiString, (Mapper.getLodScale(meta))),
            new TypedValue((int)DxfCode.ExtendedDataAsciiString, (string)meta.LandXmlJson()),
        ];

        ResultBuffer rb = new ResultBuffer(gpkg_data);

        ObjectIdCollection ids;
        // Type 1 makes one mesh, types above 3 a ramp-coloured heat map, and every other value,
        // including 2, 3, 0 and negatives, per-face meshes shaded between min and max.
        if (geometryType == 1)
        {
            ids = clippedFaces.CreateSingleMesh(name, rb);
        }
        else if (geometryType > 3)
        {
            List<int> ramp = ColorRampSettings.ColorRamps[currentColorRampIndex];
            ids = clippedFaces.CreateHeatMap(name, ramp, rb);
        }
        else
        {
            ids = clippedFaces.CreateIndividualElevationMeshes(name, min, max, rb);
        }

        Document adoc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        // The view is regenerated before the Python upsert, so the drawing updates even if that
        // call is slow.
        adoc.Editor.Regen();

        bool value = new PythonCoreService().UpsertTin(meta, clippedFaces);
        return (min, max);
    }

    /// <summary>
    /// Same steps as DrawTriListWithmetaData, starting from a TriangleNet mesh converted to faces.
    /// </summary>
    public static (double min, double max) DrawMeshWithMetadata(IMesh mesh, TinMetadata meta, Point3dCollection boundary = null)
    {
        Document acDoc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        Database db = acDoc.Database;
        string name = meta.raster_name;
        string bandRange = meta.band_range;
        int geometryType = meta.tin_type;
        int epsgCode = meta.epsg_code;
        int currentColorRampIndex = meta.color_ramp_idx;

        /*------------------------------------------ Create the 3D Mesh (for actual volume) ------------------------------------------ */
        acDoc.Database.CreateLayer(name, HexSeedColorHelper.hexToIndex("#ff0000"), true, LineWeight.LineWeight030);
        List<TriFace> allFaces = mesh.ToFaces();
        List<TriFace> clippedFaces = new List<TriFace>();
        if (boundary != null)
        {
            Polyline boundPoly = Helpers.ClipHelper.ConvertToPolyline(boundary);
            foreach (var face in allFaces)
            {
                if (ClipHelper.CheckIfTriCenterInsideBoundary(face.GetPoint3ds(), boundPoly))
                {
                    clippedFaces.Add(face);
                }
            }
        }
        else
        {
            clippedFaces = allFaces;
        }

        // This overload has no empty check, so a boundary that excludes every face, or an empty
        // mesh, makes Min throw InvalidOperationException before any metadata is saved or mesh
        // drawn.
        double min = clippedFaces.Min(s => s.MinZ);
        double max = clippedFaces.Max(s => s.MaxZ);

        meta.UpdateMinMax(min, max);
        meta.UpdateExtent(clippedFaces.SelectMany(f => new[] { f.P1, f.P2, f.P3 }).ToExtents3d());

        db.SetMetaData(meta);

        TypedValue[] gpkg_data =
        [
            new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xDataTinApp),
            new TypedValue((int)DxfCode.ExtendedDataAsciiString, (Mapper.getLodScale(meta))),
            new TypedValue((int)DxfCode.ExtendedDataAsciiString, (string)meta.LandXmlJson()),
        ];

        ResultBuffer rb = new ResultBuffer(gpkg_data);

        ObjectIdCollection ids;
        if (geometryType == 1)
        {
            ids = clippedFaces.CreateSingleMesh(name, rb);
        }
        else if (geometryType > 3)
        {
            List<int> ramp = ColorRampSettings.ColorRamps[currentColorRampIndex];
            ids = clippedFaces.CreateHeatMap(name, ramp, rb);
        }
        else
        {
            ids = clippedFaces.CreateIndividualElevationMeshes(name, min, max, rb);
        }

        Document adoc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        adoc.Editor.Regen();

        bool value = new PythonCoreService().UpsertTin(meta, clippedFaces);
        return (min, max);
    }
}
