using GeoJSON.Net;
using NetTopologySuite.Geometries;
using QRCoder;
using SharpKml.Dom;
using SharpKml.Engine;
using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.ViewModels.Bing_VMs;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

public partial class OsmFeatureDrawer
{

    Transaction tr;
    BlockTableRecord modelSpace;
    Projection prj;
    UnitLANNODEX lannodex;
    OsmImportConfigViewModel config;
    public OsmFeatureDrawer(Transaction tr, BlockTableRecord modelSpace, Projection prj, UnitLANNODEX lannodex, OsmImportConfigViewModel config)
    {
        this.tr = tr;
        this.modelSpace = modelSpace;
        this.prj = prj;
        this.lannodex = lannodex;
        this.config = config;
    }
    public void DrawFeatures(OsmDataSet data, Action<int, string> reportProgress)
    {
        // Several options can share a layer name, and the set makes sure each layer is created
        // once.
        var allSelectedTypes = new HashSet<string>();

        allSelectedTypes.Add(config.LayerName);
        allSelectedTypes.Add(config.BuildingsOptions.layerName);
        allSelectedTypes.Add(config.RailwaysOptions.layerName);
        allSelectedTypes.Add(config.RoadsOptions.layerName);
        allSelectedTypes.Add(config.WaterBodyOptions.layerName);
        allSelectedTypes.Add(config.WaterwaysOptions.layerName);
        allSelectedTypes.Add(config.AmenityOptions.layerName);
        allSelectedTypes.Add(config.BarrierOptions.layerName);
        allSelectedTypes.Add(config.LeisureOptions.layerName);
        allSelectedTypes.Add(config.NaturalOptions.layerName);
        allSelectedTypes.Add(config.LandUseOptions.layerName);


        foreach (var type in allSelectedTypes)
        {
            CreateLayerIfNotExists(tr, modelSpace.Database, type);
        }

        var categorizedFeatures = data.categorizedFeatures;

        // Counted over the full data set, not the sliced one, so without a licence the progress
        // percentage stops well short of 100. When the data is empty the loop never runs, so there
        // is no division by zero.
        int totalFeatures = categorizedFeatures.Sum(c => c.Value.Values.Sum(f => f.Count));

        int count = 0;
        Dictionary<string, Dictionary<string, List<OsmFeature>>> TestslicedCategorizedFeatures = null;

        if (CYLAVIO.EntryPoint.LicenseKey.IsValid)
        {
            TestslicedCategorizedFeatures = data.categorizedFeatures;
        }
        else
        {
            TestslicedCategorizedFeatures =
                GetPortionFromEachType(data.categorizedFeatures, 0.2);
        }

        foreach (var type in TestslicedCategorizedFeatures)
        {
            var category = type.Key;
            var features = type.Value;

            var officialFeatures = GetOfficialImports(category);
            // Only categories that GetOfficialImports reports as official are drawn. Features in
            // other categories still count toward totalFeatures.
            if (officialFeatures == null || !officialFeatures.IsOfficial)
                continue;

            foreach (var type2 in features)
            {
                var fTypeFeatures = type2.Value.ToList();
                foreach (var feature in fTypeFeatures)
                {
                    count++;
                    int progress = count * 100 / totalFeatures;

                    if (reportProgress != null)
                        reportProgress?.Invoke(progress, $"Drawing {category} Features, drawing {count} of {totalFeatures}");

                    try
                    {
                        DrawSingleFeature(feature, officialFeatures.layerName, config.LayerName);
                    }
                    catch (Teigha.Runtime.Exception)
                    {
                    }
                }
            }
        }
    }
    public static Dictionary<string, Dictionary<string, List<OsmFeature>>> GetPortionFromEachType(
    Dictionary<string, Dictionary<string, List<OsmFeature>>> categorizedFeatures, double percent)
    {
        // Zero or a negative value would yield an empty result, and a value above 1 would ask for
        // more than exists, so both are rejected.
        if (percent <= 0 || percent > 1)
            throw new ArgumentException("Percent must be > 0 and <= 1", nameof(percent));

        var result = new Dictionary<string, Dictionary<string, List<OsmFeature>>>();

        foreach (var category in categorizedFeatures)
        {
            var limitedTypes = new Dictionary<string, List<OsmFeature>>();

            foreach (var typeEntry in category.Value)
            {
                var features = typeEntry.Value;
                // The count is truncated, not rounded. At 0.2, a type with 7 features gives 1.4,
                // so 1 is taken. A type with 4 features gives 0.8, so 0 is taken and the type is
                // dropped entirely.
                int countToTake = (int)(features.Count * percent);

                if (countToTake > 0)
                {
                    limitedTypes[typeEntry.Key] = features.Take(countToTake).ToList();
                }
            }

            // A category whose types all truncate to zero is left out of the result rather than
            // kept as an empty entry.
            if (limitedTypes.Count > 0)
            {
                result[category.Key] = limitedTypes;
            }
        }

        return result;
    }


    void DrawSingleFeature(OsmFeature feature, string layerName, string defaultLayerName)
    {
        bool closed;

        if (
             feature.Type == "building" ||
             feature.Type == "building:part" ||
             feature.Type == "leisure" ||
             feature.Type == "amenity" ||
             feature.Type == "landuse" ||
             feature.Type == "natural" ||
             feature.Type == "Intersection" ||
             feature.Type == "highway")
        {
            // A closed outline needs at least three vertices. With fewer, these types fall back to
            // an open polyline.
            closed = feature.Nodes.Count >= 3;
        }
        else
        {
            closed = false;
        }

        if (closed)
            DrawPolygon(feature, layerName);
        else
            DrawPolyline(feature, layerName);
    }
    void DrawPolyline(OsmFeature feature, string layerName)
    {
        // A polyline with fewer than two vertices has no segment to draw, so the feature is
        // skipped.
        if (feature.Nodes.Count < 2) return;

        Polyline pl;
        // The datum shift is read again for every feature from the same projection.
        TRF trf = new TRF();
        TRF.InitWithCrsWkt(ref trf, prj.getCRSWkt());
        pl = new Polyline();

        for (int i = 0; i < feature.Nodes.Count; i++)
        {
            Node node = feature.Nodes[i];

            LatLon linearMeters = new LatLon(node.Latitude, node.Longitude);
            projXY projected = prj.FromGeodetic(trf, linearMeters, lannodex);

            pl.AddVertexAt(i, new Point2d(projected.X, projected.Y), 0, 0, 0);
        }
        pl.Layer = layerName;
        // An open-line feature can still be closed if IsClosed says so, for example a ring way.
        pl.Closed = IsClosed(feature);
        pl.LinetypeScale = GetLineTypeScale(feature.Type);

        // The entity must be appended to model space before it is registered with the transaction.
        var id = modelSpace.AppendEntity(pl);
        tr.AddNewlyCreatedDBObject(pl, true);

        if (!string.IsNullOrEmpty(feature.Name))
        {
            DrawLabelAlongPolyline(pl, feature.Name, config.LayerName);
        }
    }
    void DrawPolygon(OsmFeature feature, string layerName)
    {
        if (feature.Nodes.Count < 3) return;

        TRF trf = new TRF();
        TRF.InitWithCrsWkt(ref trf, prj.getCRSWkt());

        Polyline pl = new Polyline();

        for (int i = 0; i < feature.Nodes.Count; i++)
        {
            Node node = feature.Nodes[i];

            LatLon linearMeterss = new LatLon(node.Latitude, node.Longitude);
            projXY projecteds = prj.FromGeodetic(trf, linearMeterss, lannodex);

            pl.AddVertexAt(i, new Point2d(projecteds.X, projecteds.Y), 0, 0, 0);
        }

        pl.Layer = layerName;
        pl.Closed = true;

        pl.LinetypeScale = GetLineTypeScale(feature.Type);

        var id = modelSpace.AppendEntity(pl);
        tr.AddNewlyCreatedDBObject(pl, true);

        if (!string.IsNullOrEmpty(feature.Name) && feature.BoundingBox != null)
        {
            var bound = feature.BoundingBox;
            // The label is placed at the centre of the bounding box, which for a concave outline
            // can fall outside the shape.
            double avgLat = (bound.maxlat + bound.minLat) / 2;
            double avgLon = (bound.maxLon + bound.minLon) / 2;

            LatLon linearMeters = new LatLon(avgLat, avgLon);
            projXY projected = prj.FromGeodetic(trf, linearMeters, lannodex);

            // Adding the projected point as a vector to the default origin gives the same point.
            Point3d center = default;
            center += new Point3d(projected.X, projected.Y, 0).GetAsVector();

            DBText text = new DBText();

            text.TextString = feature.Name;
            text.Height = config.LabelHeight;
            text.Layer = config.LayerName;
            text.Position = center;
            text.HorizontalMode = TextHorizontalMode.TextCenter;
            text.VerticalMode = TextVerticalMode.TextVerticalMid;
            text.AlignmentPoint = center;

            text.TextStyleId = CYLAVIO.Settings.TextStyleIds.OSM_TS_Id;
            // With centre/middle alignment, AdjustAlignment recomputes Position from
            // AlignmentPoint using the text style, so it must come after the style and alignment
            // are set.
            text.AdjustAlignment(modelSpace.Database);

            ObjectId texttableRecordObjId = modelSpace.AppendEntity(text);

            tr.AddNewlyCreatedDBObject(text, true);
        }
    }

    void DrawPoint(OsmFeature feature, string layerName)
    {
        if (feature.Nodes.Count == 0) return;
        // The passed layer is overridden, so points and their labels always use the configured
        // layer.
        layerName = config.LayerName;

        TRF trf = new TRF();
        TRF.InitWithCrsWkt(ref trf, prj.getCRSWkt());

        Node node = feature.Nodes[0];

        LatLon linearMeters = new LatLon(node.Latitude, node.Longitude);
        projXY projected = prj.FromGeodetic(trf, linearMeters, lannodex);

        // The marker radius is a fixed 1.0 drawing unit and does not scale with LabelHeight.
        Circle circle = new Circle(new Point3d(projected.X, projected.Y, 0), Vector3d.ZAxis, 1.0);
        circle.Layer = layerName;

        modelSpace.AppendEntity(circle);
        tr.AddNewlyCreatedDBObject(circle, true);

        if (!string.IsNullOrEmpty(feature.Name))
        {
            // Names longer than four characters use MText, and shorter ones use single-line
            // DBText. Both are placed 1.5 label heights below the point.
            if (feature.Name.Length > 4)
            {
                MText text = new MText();

                text.Contents = feature.Name;
                text.TextHeight = config.LabelHeight;
                text.Location = new Point3d(projected.X, projected.Y - config.LabelHeight * 1.5, 0);
                text.Attachment = AttachmentPoint.MiddleLeft;
                text.Layer = layerName;

                ObjectId texttableRecordObjId = modelSpace.AppendEntity(text);

                tr.AddNewlyCreatedDBObject(text, true);
            }
            else
            {
                DBText text = new DBText();

                text.TextString = feature.Name;
                text.Height = config.LabelHeight;
                text.Position = new Point3d(projected.X, projected.Y - config.LabelHeight * 1.5, 0);
                text.Layer = layerName;

                ObjectId texttableRecordObjId = modelSpace.AppendEntity(text);

                tr.AddNewlyCreatedDBObject(text, true);
            }
        }
    }

    void DrawLabelAlongPolyline(Polyline pl, string label, string layerName)
    {
        if (pl.NumberOfVertices < 2) return;

        // Labels always go on the configured label layer, whatever layer is passed in.
        layerName = config.LayerName;

        Point2d start = pl.GetPoint2dAt(0);
        Point2d end = pl.GetPoint2dAt(1);

        // The label follows the direction of the first segment only, not the whole line.
        double angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
        // This flips left-pointing directions by half a turn so the text never reads upside down.
        // For example, a segment heading due west gives π, which becomes 2π and renders the same
        // as east.
        if (angle > Math.PI / 2 || angle < -Math.PI / 2)
            angle += Math.PI;

        // The label sits at the midpoint of the first segment, lifted by half the label height so
        // it does not overlap the line.
        Point2d mid = new Point2d((start.X + end.X) / 2, (start.Y + end.Y) / 2 + config.LabelHeight * 0.5);

        DBText txt = new DBText();

        txt.TextString = label;
        txt.Height = config.LabelHeight;
        txt.Rotation = angle;
        txt.Layer = layerName;
        txt.HorizontalMode = TextHorizontalMode.TextCenter;
        txt.VerticalMode = TextVerticalMode.TextVerticalMid;
        txt.AlignmentPoint = new Point3d(mid.X, mid.Y, 0);
        txt.Position = new Point3d(mid.X, mid.Y, 0);

        txt.TextStyleId = CYLAVIO.Settings.TextStyleIds.OSM_TS_Id;
        txt.AdjustAlignment(modelSpace.Database);

        modelSpace.AppendEntity(txt);

        tr.AddNewlyCreatedDBObject(txt, true);
    }

    // Utilities

    static Dictionary<string, short> colorIndexMap = new Dictionary<string, short>
    {
        { "#c8b3e6", 1752 },
        { "#cafed5", 1756 },
        { "#6c811d", 1760 },    
        { "#a8e2ec", 1764 },   
        { "#708531", 1768 }, 
        { "#c8ffe3", 1772 }, 
        { "#d1defa", 1776 }, 
        { "#4b668a", 1780 }, 
        { "#111421", 1784 },   
        { "#fb275d", 1788 },
        { "#0f136d", 1792 },
        { "#101443", 1796 },
    };

    static double GetLineTypeScale(string type)
    {
        // Any type not listed here gets the default scale of 1.0.
        if (type == "#cafed5")
            return 2.0;
        if (type == "#6c811d")
            return 0.5;
        if (type == "#c8b3e6")
            return 1.5;
        return 1.0;
    }

    public static void CreateLayerIfNotExists(Transaction tr, Database db, string layerName)
    {
        LayerTable lt = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;

        if (lt.Has(layerName) == true)
            return;

        LayerTableRecord ltr = new LayerTableRecord();
       
        ltr.Name = layerName;

        // Colour lookup uses the lower-cased name. Layers whose name is not in colorIndexMap keep
        // the default layer colour.
        string lb = layerName.ToLower();
        short ci;
        if (colorIndexMap.TryGetValue(lb, out ci))
        {
            ltr.Color = Color.FromColorIndex(ColorMethod.ByAci, ci);
        }


        // The layer table was opened ForRead, and it must be upgraded before Add.
        lt.UpgradeOpen();
        ObjectId ltId = lt.Add(ltr);
        tr.AddNewlyCreatedDBObject(ltr, true);
    }
}
