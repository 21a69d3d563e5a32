/*
 * Downloads OpenStreetMap way data for a latitude/longitude box from the Overpass API into a
 * temporary XML file. LoadOsmData then deserializes that file into an OsmDataSet. The two
 * CreateLayers overloads add the colored layers named in _layerColors to a drawing. The private
 * drawing helpers then place markers, labels and extended data on those layers, converting
 * latitude/longitude to plane coordinates through a Projection. The download returns a file path
 * that is handed to LoadOsmData. Entities placed on Layer.Annotations expect CreateLayers to have
 * run in the same drawing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using LanlaZa.ApplicationServices;
using Newtonsoft.Json;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Extensions;
using LANNODEX = CYLAVIO.Models.UnitLANNODEX;
using OSMLIB = CYLAVIO.Models.Bing.Way;

/// <summary>
/// Enhanced OSM to AutoCAD Processor
/// Downloads OSM data, creates the OSM layers and draws labels and tag data for OSM features
/// </summary>
public class EnhancedOsmToAutoCAD
{
    #region Layer Colors Configuration

    /// <summary>
    /// Layer name to color index map, iterated by both CreateLayers overloads. Every entry becomes
    /// a layer, so adding an entry here adds a layer to each drawing processed.
    /// </summary>
    public static readonly Dictionary<string, int> _layerColors = new Dictionary<string, int>
    {
        { Layer.Highways, CYLAVIO.Models.Colors.Orange },
        { Layer.Water, CYLAVIO.Models.Colors.Cyan },
        { Layer.Buildings, CYLAVIO.Models.Colors.Red },
        { Layer.Landuse, CYLAVIO.Models.Colors.Yellow },
        { Layer.Railways, CYLAVIO.Models.Colors.Magenta },
        { Layer.Forest, CYLAVIO.Models.Colors.Green },
        { Layer.Aeroway, CYLAVIO.Models.Colors.Blue },
        { Layer.Natural, CYLAVIO.Models.Colors.Green },
        { Layer.Annotations, CYLAVIO.Models.Colors.White },
    };

    private static double _originX;
    private static double _originY;

    #endregion

    #region Main Download and Processing Methods

    /// <summary>
    /// Returns the path of the written XML file, or null on cancellation or any other error. Errors
    /// are also shown in a message box. Every call writes to the same temp file name, so each
    /// download overwrites the previous one.
    /// </summary>
    public static async Task<string> DownloadOsmDataAsync(
        double minLat, double minLon, double maxLat, double maxLon,
        IProgress<int> progress = null, 
        CancellationToken cancellationToken = default)
    {
        // Implementation for downloading OSM data from overpass API
        string query = string.Format(CultureInfo.InvariantCulture, @"
[out:xml][timeout:25];
(
  way[""highway""]({0},{1},{2},{3});
  way[""building""]({0},{1},{2},{3});
  way[""boundary""=""administrative""]({0},{1},{2},{3});
  way[""natural""]({0},{1},{2},{3});
  way[""landuse""]({0},{1},{2},{3});
  way[""railway""]({0},{1},{2},{3});
  way[""aeroway""]({0},{1},{2},{3});
  way[""place""]({0},{1},{2},{3});
  way[""amenity""]({0},{1},{2},{3});
  way[""waterway""]({0},{1},{2},{3});
  way[""leisure""]({0},{1},{2},{3});
  way[""historic""]({0},{1},{2},{3});
  way[""barrier""]({0},{1},{2},{3});
  way[""power""]({0},{1},{2},{3});
  way[""man_made""]({0},{1},{2},{3});
  way[""tourism""]({0},{1},{2},{3});
  way[""shop""]({0},{1},{2},{3});
  way[""highways""]({0},{1},{2},{3});
);
out body;
>;
out skel qt;", minLat, minLon, maxLat, maxLon);

        string outputPath = Path.Combine(Path.GetTempPath(), "osm_data.xml");

        try
        {
            // Use async HTTP client with progress reporting
            using (var httpClient = new HttpClient())
            {
                string overpassUrl = "https://overpass-api.de/api/interpreter?";
                string url = overpassUrl + "data=" + HttpUtility.UrlEncode(query);
                
                // ResponseHeadersRead returns once the headers arrive, so the body is streamed in
                // chunks and progress can be reported while it downloads.
                using (var response = await httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken))
                {
                    response.EnsureSuccessStatusCode();
                    
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var fileStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        var totalRead = 0L;
                        // Without a Content-Length header totalBytes stays 0, and no progress is
                        // reported for the whole download.
                        var totalBytes = response.Content.Headers.ContentLength ?? 0L;
                        var buffer = new byte[8192];
                        
                        while (true)
                        {
                            var read = await stream.ReadAsync(buffer, 0, buffer.Length);
                            // A read of 0 bytes marks the end of the response stream.
                            if (read == 0) break;
                            
                            // Cancellation is checked between chunks. When it fires, the partially
                            // written file stays on disk and the catch below returns null.
                            cancellationToken.ThrowIfCancellationRequested();
                            await fileStream.WriteAsync(buffer, 0, read);
                            totalRead += read;
                            
                            if (progress != null && totalBytes > 0)
                            {
                                // The multiplication happens before the division so integer
                                // division keeps precision, and long arithmetic avoids overflow.
                                // Example: 4096 of 16384 bytes gives 409600 / 16384 = 25.
                                int percentComplete = (int)((totalRead * 100) / totalBytes);
                                progress.Report(percentComplete);
                            }
                        }
                    }
                }
            }

            return outputPath;
        }
        catch (OperationCanceledException)
        {
            // Cancellation returns null without showing a message, unlike the general failure
            // path.
            return null;
        }
        catch (Exception ex)
        {
            System.Windows.Forms.MessageBox.Show("Error downloading OSM data: " + ex.Message);
            return null;
        }
    }

    /// <summary>
    /// Reads the whole file with XmlSerializer and copies its content into an OsmDataSet. Nodes are
    /// stored first, then ways with their node-reference ids, then relations with no node list,
    /// then tagged nodes as annotations.
    /// </summary>
    public static OsmDataSet LoadOsmData(string osmFilePath)
    {
        using (var reader = new StreamReader(osmFilePath))
        {
            // Inline OSM XML parsing
            CYLAVIO.Models.Bing.OsmData osmData;
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(CYLAVIO.Models.Bing.OsmData));
            osmData = (CYLAVIO.Models.Bing.OsmData)serializer.Deserialize(reader);

            // The data set is built here and returned to the caller.
            OsmDataSet osmDataSet = new CYLAVIO.Models.Bing.OsmDataSet();

            // Process nodes
            if (osmData?.Nodes != null)
                foreach (CYLAVIO.Models.Bing.Node node in osmData.Nodes)
                    osmDataSet.Nodes[node.Id] = node;

            // Process ways
            if (osmData?.Ways != null)
                foreach (var way in osmData.Ways)
                    osmDataSet.AddEntity(way.Tag, way.Id, "OSM Way", way.NodeReferences?.Select(nd => nd.Ref).ToList());

            // Process relations
            if (osmData?.Relations != null)
                foreach (var relation in osmData.Relations)
                    osmDataSet.AddEntity(relation.Tag, relation.Id, "OSM Relation", null);

            // Tagged nodes become annotations
            if (osmData?.Nodes != null)
                foreach (var node in osmData.Nodes.Where(n => n.Tag != null && n.Tag.Count > 0))
                    osmDataSet.AddEntity(node.Tag, node.Id, "OSM Annotation", null);
            // A file with no nodes, ways or relations still yields an empty, non-null data set.
            return osmDataSet;
        }
    }

    #endregion

    #region Layer Management

    /// <summary>
    /// Must run inside an open transaction. New records are registered with tr so they persist only
    /// when the caller commits. Layers that already exist are left untouched, including their
    /// color.
    /// </summary>
    public static void CreateLayers(Transaction tr, Database db)
    {
        LayerTable lt = tr.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;

        foreach (KeyValuePair<string, int> layerColor in _layerColors)
        {
            if (lt.Has(layerColor.Key) == false)
            {
                LayerTableRecord layerRecord = new LayerTableRecord();
                layerRecord.Name = layerColor.Key;
                layerRecord.Color = Teigha.Colors.Color.FromColorIndex(
                    Teigha.Colors.ColorMethod.ByColor, (short)layerColor.Value);
                
                ObjectId layerId = lt.Add(layerRecord);
                tr.AddNewlyCreatedDBObject(layerRecord, true);
            }
        }

        // Guarantees the annotation layer even if that entry were removed from the shared
        // dictionary. In that case the indexer below would throw KeyNotFoundException.
        if (lt.Has(Layer.Annotations) == false)
        {
            LayerTableRecord annotationLayer = new LayerTableRecord();
            annotationLayer.Name = Layer.Annotations;
            annotationLayer.Color = Teigha.Colors.Color.FromColorIndex(
                Teigha.Colors.ColorMethod.ByColor, (short)_layerColors[Layer.Annotations]);
            
            ObjectId layerId = lt.Add(annotationLayer);
            tr.AddNewlyCreatedDBObject(annotationLayer, true);
        }
    }

    /// <summary>
    /// Same layer set as the transaction overload, created through the document's createLayer call
    /// with each entry's color index.
    /// </summary>
    public static void CreateLayers(LanlaZa.ApplicationServices.Document doc)
    {
        foreach (KeyValuePair<string, int> layerColor in _layerColors)
        {
            doc.createLayer(layerColor.Key, false, (short)layerColor.Value);
        }
    }

    /// <summary>
    /// Creates a layer table record for OSM features with proper configuration
    /// </summary>
    private static void CreateLayerIfNotExists(Transaction tr, Database db, string layerName)
    {
        // The table is opened for read and upgraded only when a layer must be added, then
        // downgraded again. Lookups of existing layers never need write access.
        LayerTable lt = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;

        if (lt.Has(layerName) == false)
        {
            lt.UpgradeOpen();
            LayerTableRecord layerRecord = new LayerTableRecord();
            layerRecord.Name = layerName;
            layerRecord.Color = Teigha.Colors.Color.FromColorIndex(
                Teigha.Colors.ColorMethod.ByColor, GetLayerColorByName(layerName));
            
            ObjectId layerId = lt.Add(layerRecord);
            tr.AddNewlyCreatedDBObject(layerRecord, true);
            lt.DowngradeOpen();
        }
    }

    /// <summary>
    /// Gets a color index for a specific layer name
    /// </summary>
    private static short GetLayerColorByName(string layerName)
    {
        // This map is rebuilt on each call and is separate from _layerColors. It holds a
        // Layer.Roads entry where _layerColors has Layer.Highways.
        Dictionary<string, int> colorMap = new Dictionary<string, int>
        {
            { Layer.Roads, CYLAVIO.Models.Colors.Orange },
            { Layer.Water, CYLAVIO.Models.Colors.Cyan },
            { Layer.Buildings, CYLAVIO.Models.Colors.Red },
            { Layer.Landuse, CYLAVIO.Models.Colors.Yellow },
            { Layer.Railways, CYLAVIO.Models.Colors.Magenta },
            { Layer.Forest, CYLAVIO.Models.Colors.Green },
            { Layer.Aeroway, CYLAVIO.Models.Colors.Blue },
            { Layer.Natural, CYLAVIO.Models.Colors.Green },
            { Layer.Annotations, CYLAVIO.Models.Colors.White }
        };

        int colorIndex;
        if (colorMap.TryGetValue(layerName, out colorIndex))
        {
            return (short)colorIndex;
        }
        // Unknown names get a random index from 1 to 254 (the upper bound of Next is exclusive),
        // so the color can differ from run to run.
        return (short)new Random().Next(1, 255);
    }

    #endregion

    #region Drawing Methods

    /// <summary>
    /// Draws a marker and the feature name at the feature's first node
    /// </summary>
    private static void DrawPolygonCentroidLabel(
        Transaction tr,
        BlockTableRecord block,
        OsmFeature feature,
        Projection projection,
        UnitLANNODEX unit)
    {
        // A feature with no nodes draws nothing.
        if (feature.Nodes.Count == 0)
            return;

        // The TRF built from the projection is passed, together with unit, to FromGeodetic to
        // obtain plane X/Y coordinates.
        TRF trf = new TRF(projection);
        BlockTable bt = tr.GetObject(block.Database.BlockTableId, OpenMode.ForRead) as BlockTable;

        // Position of the first node
        LatLon center = new LatLon(feature.Nodes[0].Latitude, feature.Nodes[0].Longitude);
        projXY mpc = projection.FromGeodetic(trf, center, unit);
        Point2d point = new Point2d(mpc.X, mpc.Y);

        // Add small circle at the node
        Circle centerMarker = new Circle(
            new Point3d(mpc.X, mpc.Y, 0),
            Vector3d.ZAxis,
            3.0);
        // A radius 3 circle on the annotation layer, which CreateLayers must already have added.
        centerMarker.Layer = Layer.Annotations;
        ObjectId markerId = block.AppendEntity(centerMarker);
        tr.AddNewlyCreatedDBObject(centerMarker, true);

        // Add the feature name if available
        if (!string.IsNullOrEmpty(feature.Name))
        {
            DBText text = new DBText();
            text.TextString = feature.Name;
            text.Height = 12;
            // Text of height 12 is placed 15 units below the marker center, so it clears the
            // 3-unit circle.
            text.Position = new Point3d(mpc.X, mpc.Y - 15, 0);
            text.Layer = Layer.Annotations;
            ObjectId textId = block.AppendEntity(text);
            tr.AddNewlyCreatedDBObject(text, true);
        }
    }

    /// <summary>
    /// Gets a line width for a specific layer name
    /// </summary>
    private static double GetLineWidthByLayer(string layerName)
    {
        // Layers not listed, including Layer.Highways, fall back to 0.1.
        if (layerName == Layer.Roads)
            return 0.5;
        if (layerName == Layer.Aeroway)
            return 0.3;
        if (layerName == Layer.Buildings)
            return 0.2;
        return 0.1;
    }

    /// <summary>
    /// Checks whether a feature is an area feature with enough nodes to form a polygon
    /// </summary>
    private static bool IsPolygonFeature(OsmFeature feature)
    {
        string[] polygonLayers = new string[]
        {
            Layer.Water,
            Layer.Landuse,
            Layer.Forest,
            Layer.Parks,
            Layer.Places
        };

        // At least three nodes are needed to enclose an area. A water feature with two nodes
        // returns false, as does any type not in the list, whatever its node count.
        return polygonLayers.Contains(feature.Type) && feature.Nodes.Count > 2;
    }

    /// <summary>
    /// Attaches the feature's OSM data and tags as extended data
    /// </summary>
    private static void AttachOsmXData(DBObject obj, OsmFeature feature)
    {
        // The first value must be the application name (group 1001), and that name must be
        // registered in the drawing's RegApp table before XData is assigned. The id and type
        // follow as ASCII strings.
        ResultBuffer rb = new ResultBuffer();
        rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, feature.Source));
        rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, feature.Id));
        rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, feature.Type));

        foreach (KeyValuePair<string, string> tag in feature.Tags)
        {
            // Each tag becomes one string such as "highway = residential", so tag order in the
            // XData follows the dictionary's enumeration order.
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, tag.Key + " = " + tag.Value));
        }

        obj.XData = rb;
    }

    /// <summary>
    /// Draws a label along a linear feature or at the center of its extents
    /// </summary>
    private static void DrawPolygonLinearLabel(
        Transaction tr,
        BlockTableRecord block,
        Polyline way,
        string label,
        bool isAqueduct,
        string iconLayer,
        Projection projection,
        UnitLANNODEX unit)
    {
        DBText text = new DBText();
        text.TextString = label;
        text.Height = 10;

        // Aqueduct labels go to the center of the bounding box: extents (0,0)-(100,40) give
        // (50,20), with no rotation.
        if (isAqueduct)
        {
            // Position at the center of the extents
            Extents3d extents = way.GeometricExtents;
            Point3d position = new Point3d(
                (extents.MinPoint.X + extents.MaxPoint.X) / 2,
                (extents.MinPoint.Y + extents.MaxPoint.Y) / 2,
                0);
            text.Position = position;
        }
        else
        {
            // Position at the middle of the line, rotated along it and offset sideways
            double param = way.GetParameterAtDistance(way.Length / 2);
            Point3d start = way.GetPointAtParameter(param);
            Vector3d unitVector = way.GetFirstDerivative(param);
            double angle = Math.Atan2(unitVector.Y, unitVector.X);
            text.Position = start;
            text.Rotation = angle;
            // The normalized perpendicular is scaled by half the text height (5 units for height
            // 10), which shifts the text off the line so it does not overlap it.
            Vector3d perpendicular = unitVector.GetPerpendicularVector();
            Vector3d offset = perpendicular.GetNormal() * text.Height * 0.5;
            text.TransformBy(Matrix3d.Displacement(offset));
        }

        // The text is appended to the block and then registered with the transaction, so it is
        // saved only when the caller commits.
        block.AppendEntity(text);
        tr.AddNewlyCreatedDBObject(text, true);
    }

    #endregion
}
