/*
 * Reads a shapefile through GDAL/OGR and turns its features into drawing models: shpPolygon,
 * shpPolyLine and ShapePoint objects that carry Teigha Point3d vertices. GetShapefileInfo
 * summarises the first layer with its geometry type, field names and a part count. GetShpPolyLines
 * and GetShapePoints walk every layer feature by feature and copy the settings of an Import_SHP_VM
 * onto each result. The polygon helpers split a polygon into its outer ring and its holes and
 * build one shpPolygon per polygon part. Each feature is disposed once its geometry and fields
 * have been read, so ring references taken from it are used or cloned before that.
 */
using OSGeo.GDAL;
using OSGeo.OGR;
using System;
using System.Collections.Generic;
using CYLAVIO.ViewModels.Import_VMs;
using Teigha.Geometry;
using FieldDefn = OSGeo.OGR.FieldDefn;
using Geometry = OSGeo.OGR.Geometry;
using CYLAVIO.Models.SHP;
using Singletons;

namespace CYLAVIO.Helpers
{
    public partial class GdalShapefileReader
    {
        /// <summary>
        /// Stores only the path; each reader method opens the file anew through Ogr.Open, so calls
        /// need no particular order beyond driver registration.
        /// </summary>
        public GdalShapefileReader(string shapefilePath)
        {
            this.shapefilePath = shapefilePath;
        }
        public string shapefilePath { get; set; }
        
        // Basic shapefile information
        public ShapefileInfo GetShapefileInfo()
        {
            // Initialize GDAL
            Gdal.AllRegister();
            
            // Open the shapefile
            DataSource ds = Ogr.Open(shapefilePath, 0);
            
            // Ogr.Open returns null instead of throwing when no driver accepts the path, and the
            // second argument 0 opens it read-only.
            if (ds == null)
            {
                throw new Exception("Failed to open shapefile: ");
            }
            
            // Get layer count
            int layerCount = ds.GetLayerCount();
            
            // Get layer information (layer 0 is the default layer)
            Layer layer = ds.GetLayerByIndex(0);
            // Only the first layer is summarised here, whereas GetShpPolyLines and GetShapePoints
            // walk every layer.
            if (layer == null)
            {
                throw new Exception("Failed to get layer from shapefile");
            }
            
            // Get geometry type
            wkbGeometryType geomType = layer.GetGeomType();
            // The enum name, such as wkbPolygon or wkbLineString25D, is what the caller receives
            // as FormatName.
            string geometryTypeName = geomType.ToString();
            
            // Get feature count
            int featureCount = 0;
            
            // Get field information
            List<string> fieldNames = new List<string>();
            // Field names are collected in definition order, so index i in the list matches field
            // index i in the layer.
            FeatureDefn layerDefn = layer.GetLayerDefn();
            for (int i = 0; i < layerDefn.GetFieldCount(); i++)
            {
                FieldDefn fieldDefn = layerDefn.GetFieldDefn(i);
                string fieldName = fieldDefn.GetName();
                fieldNames.Add(fieldName);
            }
            
            // Read all features to count them and get geometry info
            Feature feature;
            int bufferSize = 0;
            // Size counts parts rather than features: a geometry with sub-geometries adds their
            // count, anything else adds 1. For example, a three-part multipolygon adds 3, a
            // polygon with one hole adds 2 (its two rings), and a point or a feature with no
            // geometry adds 1.
            while ((feature = layer.GetNextFeature()) != null)
            {
                Geometry geom = feature.GetGeometryRef();
                if (geom != null)
                {
                    featureCount += geom.GetGeometryCount() > 0 ? geom.GetGeometryCount() : 1;
                }
                else
                {
                    featureCount += 1;
                }
                // Each feature returned by GetNextFeature belongs to the caller, so it is disposed
                // before the next one is fetched.
                feature.Dispose();
            }

            // Increase the buffer size
            bufferSize += featureCount;
            
            return new ShapefileInfo
            {
                FormatName = geometryTypeName,
                Size = featureCount,
                FieldNames = fieldNames
            };
        }

        // Determine if a polygon ring is clockwise
        private static bool IsClockwise(Geometry ring)
        {
            // Sums (x2 - x1) * (y2 + y1) over every edge. For the square (0,0),(0,1),(1,1),(1,0),
            // the edges give 0 + 2 + 0 + 0 = 2, which is positive, so the ring is clockwise; the
            // same points in reverse order give -2.
            double sum = 0.0;
            for (int i = 0; i < ring.GetPointCount(); i++)
            {
                // The modulo wraps the last vertex back to vertex 0 to close the ring; when the
                // ring already repeats its first point, that extra edge has zero length and adds
                // 0.
                int j = (i + 1) % ring.GetPointCount();
                double x1 = ring.GetX(i);
                double y1 = ring.GetY(i);
                double x2 = ring.GetX(j);
                double y2 = ring.GetY(j);

                sum += (x2 - x1) * (y2 + y1);
            }
            // Shoelace convention: CW gives positive area sum
            return sum > 0.0;
        }

        /// <summary>
        /// Ring 0 is taken as the outer ring and every later ring goes into the list, so the list
        /// holds the holes despite its name. Every returned geometry is a Clone, independent of the
        /// feature's geometry, so the results stay usable after the feature is disposed. The
        /// polygon must have at least one ring.
        /// </summary>
        public static (Geometry Outer, List<Geometry> separatedOuters) ExtractPolygonRings(Geometry geometry)
        {
            // We will return the outer Geometry object for the first ring,
            // and a list of the inner rings as Geometry objects.

            // The outer ring geometry is always rings[0]
            Geometry outerGeometry = geometry.GetGeometryRef(0);

            // List to store the rings
            List<Geometry> separatedOuters = new List<Geometry>();

            // Loop through every inner ring
            var geomCount = geometry.GetGeometryCount();
            // Starting at 1 leaves the outer ring out of the list, so a polygon with no holes
            // returns an empty list.
            for (int i = 1; i < geomCount; i++)
            {
                // Get the geometry reference for the current ring
                Geometry currentRingGeometry = geometry.GetGeometryRef(i);

                // Clone the geometry and add it to the list
                separatedOuters.Add(currentRingGeometry.Clone());
            }

            // Return the outer ring geometry and the list of ring geometries
            return (outerGeometry.Clone(), separatedOuters);
        }
        /// <summary>
        /// Builds exactly one shpPolygon for a single polygon, holes included, and appends it to
        /// the caller's list.
        /// </summary>
        private void ProcessPolygonIntoOuters(Geometry geometry, Feature feature,
                                                      Import_SHP_VM vm,
                                                      List<shpPolygon> outers,
                                                      string heightFieldName, string idFieldName)
        {
            var (outerGeom, innerGeomList) = ExtractPolygonRings(geometry);
            var sp = ExtractPolygonRings_AsOuterPloygon(outerGeom, innerGeomList, feature, vm, heightFieldName, idFieldName);

            outers.Add(sp);
        }

        /// <summary>
        /// Builds one shpPolygon per polygon part, each with its own holes; every part reads the
        /// same feature, so parts share height, id and name.
        /// </summary>
        private void ProcessMultiPolygonIntoOuters(Geometry geometry, Feature feature,
                                                      Import_SHP_VM vm,
                                                      List<shpPolygon> outers,
                                                      string heightFieldName, string idFieldName)
        {
            for (int i = 0; i < geometry.GetGeometryCount(); i++)
            {
                //A MultiPolygon is a GeometryCollection where each geometry is a Polygon.
                Geometry part = geometry.GetGeometryRef(i);
                var (outerGeom, innerGeomList) = ExtractPolygonRings(part);

                var sp = ExtractPolygonRings_AsOuterPloygon(outerGeom, innerGeomList, feature, vm, heightFieldName, idFieldName);
                outers.Add(sp);
            }
        }

        /// <summary>
        /// Keeps the ring's vertex order and any repeated closing vertex, so a closed ring of five
        /// stored points yields five Point3d values.
        /// </summary>
        private Point3dCollection CreatePoint3dCollection(Geometry ring)
        {
            Point3dCollection points = new Point3dCollection();
            for (int i = 0; i < ring.GetPointCount(); i++)
            {
                double x = ring.GetX(i);
                double y = ring.GetY(i);
                // Z is read only from rings that carry Z; any other ring gets z = 0.
                double z = ring.GetCoordinateDimension() == 3 ? ring.GetZ(i) : 0.0;
                int index = points.Add(new Point3d(x, y, z));
            }
            return points;
        }

        // --- 核心修改：返回 shpPolygon 對象而不是直接操作 vm.data ---
        private shpPolygon ExtractPolygonRings_AsOuterPloygon(Geometry geometry, List<Geometry> innerGeomList,
            Feature feature, Import_SHP_VM vm,
            string heightFieldName, string idFieldName)
        {
            shpPolygon shpPolygon = new shpPolygon(); // 創建新的 Outer 對象
            // A polygon is flagged isOuter only when it has rings in innerGeomList; since
            // ExtractPolygonRings puts only the rings after the first into that list, only
            // polygons with holes get true.
            shpPolygon.isOuter = innerGeomList.Count > 0;
            // The outer ring becomes the main vertex list, and each hole becomes a separate
            // collection in innerList.
            shpPolygon.points = CreatePoint3dCollection(geometry);

            // innerList is null rather than empty when there are no holes, so consumers must check
            // for null; the loop below then runs zero times and never touches it.
            shpPolygon.innerList = (innerGeomList.Count > 0) ? new List<Point3dCollection>() : null;
            foreach (var innerGeom in innerGeomList)
            {
                shpPolygon.innerList.Add(CreatePoint3dCollection(innerGeom)); // 假設 CreatePoint3dCollection 是一個實例方法
            }

            // Height is set only when a field name is given. A missing field or non-numeric text
            // falls back to 0.01, so "12.5" gives 12.5 and "abc" gives 0.01. Parsing uses the
            // current culture's number format.
            if (!string.IsNullOrEmpty(heightFieldName))
            {
                // 嘗試獲取高度值，如果失敗則使用默認偏移
                shpPolygon.height = double.TryParse(GetFeatureField(feature, heightFieldName), out double h) ? h : 0.01;
            }

            shpPolygon.pl = CloseClosedPolyLine(shpPolygon.points);
            shpPolygon.shpName = GetIdString(feature, vm);
            // Hatch is false only for SHP_SHAPE_NONE and Style is false only for SHP_SHAPE_LINE,
            // so SHP_SHAPE_LINE gives Hatch true with Style false.
            shpPolygon.Hatch = vm.SelectedShape != "SHP_SHAPE_NONE"; // 補充其他屬性
            shpPolygon.Style = vm.SelectedShape != "SHP_SHAPE_LINE";
            shpPolygon.LineType = vm.SelectedLineType;
            shpPolygon.height_range_lw = vm.HeightRangeLW;
            shpPolygon.height_range_hw = vm.HeightRangeHW;
            shpPolygon.islongorlat = vm.IsLongOrLat;

            // 屬性字段處理
            if (!string.IsNullOrEmpty(idFieldName))
            {
                // A missing field gives an empty string here, while an empty idFieldName leaves
                // prop_id as constructed.
                shpPolygon.prop_id = GetFeatureField(feature, idFieldName) ?? "";
            }
            // A null or empty color selection falls back to "default".
            shpPolygon.cl_id = !string.IsNullOrEmpty(vm.ColorSelection) ? vm.ColorSelection : "default";
            shpPolygon.isColorByField = vm.IsColorByField;
            shpPolygon.real_height_scale_factor = vm.RealHeightScaleFactor;

            return shpPolygon;
        }

        /// <summary>
        /// Uses the fixed IdValue first, then the feature's id field, and otherwise the literal
        /// text "null".
        /// </summary>
        private string GetIdString(Feature feature, Import_SHP_VM vm)
        {
            if (vm.IsLabelById)
            {
                return vm.IdValue;
            }
            else if (vm.IsLabelByIdField)
            {
                // A missing field yields the literal text "null", which then goes through
                // SanitizeInput like any other value.
                string raw = GetFeatureField(feature, vm.IdFieldName) ?? "null";
                return ShapeImporter.SanitizeInput(raw);
            }
            else return "null";

        }

        /// <summary>
        /// Which branch runs depends on vm.ShapeType, not on each geometry's actual type. Polygons
        /// come back as one polyline per ring, so a single result list serves both modes.
        /// </summary>
        public List<shpPolyLine> GetShpPolyLines(Import_SHP_VM vm)
        {
            string heightFieldName = "";
            // An empty string is the "off" marker for both the height and the color field below.
            string colorignFieldName = vm.IsColorByField ? vm.ColorFieldName : "";
            string idValue = vm.IdValue;
            if (vm.IsUseHeightField) heightFieldName = vm.HeightFieldName;
            // Unlike GetShapefileInfo, no driver registration happens here, so opening depends on
            // drivers already being registered in the process.
            var dataSource = Ogr.Open(shapefilePath, 0);
            if (dataSource == null) throw new Exception("Failed to open shapefile: ");

            // 初始化列表
            List<shpPolyLine> polyLines = new List<shpPolyLine>(); // 存储线类型

            int layerCount = dataSource.GetLayerCount();

            for (int layerIndex = 0; layerIndex < layerCount; layerIndex++)
            {
                Layer layer = dataSource.GetLayerByIndex(layerIndex);
                if (layer == null) throw new Exception($"Failed to get layer at index {layerIndex}");

                wkbGeometryType geometryType = layer.GetGeomType();

                Feature feature;
                // Features without geometry are skipped but still disposed, so they add nothing to
                // the result.
                while ((feature = layer.GetNextFeature()) != null)
                {
                    Geometry geometry = feature.GetGeometryRef();
                    if (geometry == null) { feature.Dispose(); continue; }

                    // 这里的 switch 逻辑是根据用户在 VM 中设置的类型 (POLYLINE, POLYGON) 来执行的，
                    // 而不是简单地根据 Geometry 类型处理。
                    switch (vm.ShapeType)
                    {
                        // Reads the vertices of the top-level geometry directly, so one feature
                        // gives at most one polyline.
                        case "SHP_TYPE_POLYLINE":
                            Point3dCollection polyPoints = new Point3dCollection();
                            for (int i = 0; i < geometry.GetPointCount(); i++)
                            {
                                double x = geometry.GetX(i);
                                double y = geometry.GetY(i);
                                // 确定 Z 坐标： 如果是 2.5D 线，则使用 Z；否则使用 0
                                double z = geometry.GetGeometryType() == wkbGeometryType.wkbLineString25D ? geometry.GetZ(i) : 0.0;
                                int index = polyPoints.Add(new Point3d(x, y, z));
                            }

                            // 创建 PolyLine 对象（线类型）
                            var polyline = new shpPolyLine(polyPoints, idValue);

                            // 补充属性和图层信息
                            if (heightFieldName != "")
                            {
                                double height = 0.01;
                                bool parsed = double.TryParse((GetFeatureField(feature, heightFieldName) ?? "").Trim(), out height);
                                polyline.height = height;
                            }
                            if (colorignFieldName != "")
                            {
                                // A missing color field stores the literal text "null"; otherwise
                                // the trimmed value is kept.
                                polyline.clr_field_name = GetFeatureField(feature, colorignFieldName) != null ? GetFeatureField(feature, colorignFieldName).Trim() : "null";
                            }
                            string colorId = (vm.ColorSelection != null && vm.ColorSelection != "") ? vm.ColorSelection : "default";
                            polyline.cl_id = colorId;
                            polyline.isColorByField = vm.IsColorByField;
                            polyline.real_height_scale_factor = vm.RealHeightScaleFactor;
                            if (vm.IsLabelById) polyline.shpName = vm.IdValue;
                            else
                            {
                                // Unlike GetIdString, the name is only trimmed, not sanitized, and
                                // a missing field gives "unnamed".
                                polyline.shpName = GetFeatureField(feature, vm.IdFieldName) != null ? GetFeatureField(feature, vm.IdFieldName).Trim() : "unnamed";
                            }

                            polyLines.Add(polyline);
                            break;

                        case "SHP_TYPE_POLYGON":
                            // 当 VM 设置为 POLYGON 时，我们将其视为 PolyLine 处理
                            for (int j = 0; j < geometry.GetGeometryCount(); j++)
                            {
                                // Each ring, outer first and then the holes, becomes its own
                                // shpPolyLine with identical attributes, so a polygon with one
                                // hole yields two polylines.
                                Geometry ring = geometry.GetGeometryRef(j);
                                Point3dCollection polygonPoints = new Point3dCollection();
                                for (int i = 0; i < ring.GetPointCount(); i++)
                                {
                                    double x = ring.GetX(i);
                                    double y = ring.GetY(i);
                                    // Z is kept only for rings with a coordinate dimension of 3;
                                    // 2D rings get z = 0.
                                    double z = ring.GetCoordinateDimension() == 3 ? ring.GetZ(i) : 0.0;
                                    int index = polygonPoints.Add(new Point3d(x, y, z));
                                }

                                shpPolyLine polyLine = new shpPolyLine(polygonPoints, idValue);

                                if (heightFieldName != "")
                                {
                                    double height = 0.01;
                                    bool parsed = double.TryParse((GetFeatureField(feature, heightFieldName) ?? "").Trim(), out height);
                                    // An unparsable or missing height falls back to 0.01, the same
                                    // default the shpPolygon path uses.
                                    polyLine.height = parsed ? height : 0.01;
                                }
                                if (colorignFieldName != "")
                                {
                                    polyLine.clr_field_name = GetFeatureField(feature, colorignFieldName) != null ? GetFeatureField(feature, colorignFieldName).Trim() : "null";
                                }
                                string ringColorId;
                                if (vm.ColorSelection == null || vm.ColorSelection == "") ringColorId = "default"; else ringColorId = vm.ColorSelection;
                                polyLine.cl_id = ringColorId;
                                polyLine.isColorByField = vm.IsColorByField;
                                polyLine.real_height_scale_factor = vm.RealHeightScaleFactor;
                                if (vm.IsLabelById) polyLine.shpName = vm.IdValue;
                                else
                                {
                                    polyLine.shpName = GetFeatureField(feature, vm.IdFieldName) != null ? GetFeatureField(feature, vm.IdFieldName).Trim() : "unnamed";
                                }

                                polyLines.Add(polyLine);
                            }
                            break;

                        default:
                            break;
                    }
                    // Disposal runs after the switch, so features that fall into the default
                    // branch, which adds nothing, are released too.
                    feature.Dispose();
                }
            }
            return polyLines; // polygon已转化成为PolyLine返回
        }

        /// <summary>
        /// Collects points from every layer: single points take their attributes from fixed feature
        /// fields through ExtractPoint, while multipoint parts take theirs from the view model.
        /// </summary>
        public List<ShapePoint> GetShapePoints(Import_SHP_VM vm)
        {
            var dataSource = Ogr.Open(shapefilePath, 0);
            if (dataSource == null) throw new Exception("Failed to open shapefile: ");

            List<ShapePoint> shapePoints = new List<ShapePoint>();

            int layerCount = dataSource.GetLayerCount();

            for (int layerIndex = 0; layerIndex < layerCount; layerIndex++)
            {
                Layer layer = dataSource.GetLayerByIndex(layerIndex);
                if (layer == null) throw new Exception($"Failed to get layer at index {layerIndex}");

                // Only the exact 2D polygon and line layer types are skipped; features in any
                // other layer produce output only when they are points or multipoints.
                wkbGeometryType geometryType = layer.GetGeomType();

                // 忽略线面类型，只处理点
                if (geometryType == wkbGeometryType.wkbPolygon || geometryType == wkbGeometryType.wkbLineString)
                    continue;

                Feature feature;
                while ((feature = layer.GetNextFeature()) != null)
                {
                    Geometry geometry = feature.GetGeometryRef();
                    if (geometry == null) { feature.Dispose(); continue; }

                    if (geometry.GetGeometryType() == wkbGeometryType.wkbPoint || geometry.GetGeometryType() == wkbGeometryType.wkbPoint25D)
                    {
                        // ExtractPoint ignores vm entirely, so height, naming and color options
                        // chosen in the dialog do not apply to single points.
                        shapePoints.Add(ExtractPoint(geometry, feature, layer.GetName()));
                    }
                    else if (geometry.GetGeometryType() == wkbGeometryType.wkbMultiPoint || geometry.GetGeometryType() == wkbGeometryType.wkbMultiPoint25D)
                    {
                        for (int i = 0; i < geometry.GetGeometryCount(); i++)
                        {
                            Geometry point = geometry.GetGeometryRef(i);
                            // Each multipoint part is a point whose only vertex is index 0.
                            double x = point.GetX(0);
                            double y = point.GetY(0);
                            // Z is read only if the part's type is the 2.5D point type;
                            // otherwise it is 0.
                            double z = point.GetGeometryType() == wkbGeometryType.wkbPoint25D ? point.GetZ(0) : 0.0;

                            ShapePoint shapePoint = new ShapePoint(x, y, z);
                            if (vm.IsUseHeightField)
                            {
                                double height = 0.01;
                                // Height changes only when the field exists: "3.2" gives 3.2, text
                                // that does not parse gives 0.01, and a missing field leaves the
                                // constructed value.
                                if (GetFeatureField(feature, vm.HeightFieldName) != null)
                                {
                                    bool parsed = double.TryParse(GetFeatureField(feature, vm.HeightFieldName).Trim(), out height);
                                    if (!parsed) height = 0.01;
                                    shapePoint.height = height;
                                }
                            }
                            shapePoint.IfReserve = vm.IsReserve;

                            if (vm.IsRotationFieldSelect)
                            {
                                shapePoint.isRotationFieldSelect = vm.IsRotationFieldSelect;
                                // The selected rotation field name itself is stored, not a
                                // per-feature value, so every point gets the same string.
                                shapePoint.rotation = vm.SelectedRotationField;
                            }
                            if (vm.IsUseBlockPlacement)
                            {
                                shapePoint.isUseBlockPlacement = vm.IsUseBlockPlacement;
                                // When no block is selected, "none" is stored in place of an id.
                                if (vm.BlockIdSelection == null) shapePoint.blk_id = "none";
                                else shapePoint.blk_id = vm.BlockIdSelection.ToString();
                            }

                            if (vm.IsLabelById) shapePoint.shpName = vm.IdValue;
                            else
                            {
                                // A missing id field yields "null", which is sanitized like any
                                // other name.
                                shapePoint.shpName = GetFeatureField(feature, vm.IdFieldName) != null ? GetFeatureField(feature, vm.IdFieldName).Trim() : "null";
                                shapePoint.shpName = ShapeImporter.SanitizeInput(shapePoint.shpName);
                            }

                            if (vm.IsColorByField)
                            {
                                // Color, prop id, scale factor, sphere diameter and color id are
                                // copied only in color-by-field mode; otherwise they keep their
                                // constructed values.
                                shapePoint.isColorByField = vm.IsColorByField;
                                shapePoint.clr_field_name = GetFeatureField(feature, vm.ColorFieldName) != null ? GetFeatureField(feature, vm.ColorFieldName).Trim() : null;
                                shapePoint.prop_id = vm.PropId;
                                shapePoint.real_height_scale_factor = vm.RealHeightScaleFactor;
                                shapePoint.sphereDiameter = vm.SphereDiameter;
                                shapePoint.cl_id = vm.ColorSelection;
                            }
                            shapePoints.Add(shapePoint);
                        }
                    }

                    feature.Dispose();
                }
            }
            return shapePoints;
        }

        /// <summary>
        /// Reads attributes from fixed field names rather than user choices: pid is the first field
        /// as text, shpName is the layer name, and Z is read only for the 2.5D point type.
        /// </summary>
        private static ShapePoint ExtractPoint(Geometry geometry, Feature feature, string layerName)
        {
            double x = geometry.GetX(0);
            double y = geometry.GetY(0);
            double z = geometry.GetGeometryType() == wkbGeometryType.wkbPoint25D ? geometry.GetZ(0) : 0.0;

            ShapePoint spoint = new ShapePoint(x, y, z);
            spoint.pid = feature.GetFieldAsString(0);
            spoint.zCoord = z;

            // Mapping as coded: clr_field_name comes from "cl_id", cl_id from "color",
            // real_height_scale_factor from "height" and sphereDiameter from "slice_id".
            spoint.clr_field_name = GetFeatureField(feature, "cl_id");
            spoint.real_height_scale_factor = feature.GetFieldAsDouble("height");
            spoint.isColorByField = feature.GetFieldAsInteger("clr_by_field") == 1;
            spoint.shpName = layerName;
            spoint.rotation = GetFeatureField(feature, "rotation");
            spoint.blk_id = GetFeatureField(feature, "blk_id");
            spoint.prop_id = GetFeatureField(feature, "prop_id1");
            spoint.cl_id = GetFeatureField(feature, "color");
            // Each flag is true only when its integer field equals exactly 1; 0, 2 or any other
            // value gives false.
            spoint.IfReserve = feature.GetFieldAsInteger("if_reserve") == 1;
            spoint.isRotationFieldSelect = feature.GetFieldAsInteger("rotation_select") == 1;
            spoint.isUseBlockPlacement = feature.GetFieldAsInteger("use_block") == 1;
            spoint.sphereDiameter = feature.GetFieldAsDouble("slice_id");
            return spoint;
        }
    }
}
