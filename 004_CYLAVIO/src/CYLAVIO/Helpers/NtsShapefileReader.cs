/*
 * Reads a shapefile with NetTopologySuite and turns its records into the application's point and
 * polygon models. Every read loads all features into memory at once, and the path is the only
 * instance state, while a static options object is shared by all point reads. GetShapefileInfo
 * returns a summary of geometry type, record count and field names, and GetShapePoints walks the
 * features under a progress window and builds ShapePoint objects from the import view model's
 * choices. ExtractPolygonRings splits a Polygon into its exterior ring and its holes as separate
 * polygons, and BuildShpPolygon turns an outer boundary and a hole list of that kind into drawing
 * coordinates and attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Shapefiles;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using NetTopologySuite.IO;
using NetTopologySuite.Features; // Added for Feature class
using CYLAVIO.Models.SHP;
using CYLAVIO.ViewModels.Import_VMs;
using CYLAVIO.Services;
using Singletons;

namespace CYLAVIO.Helpers
{
    public partial class NtsShapefileReader
    {
        /// <summary>
        /// Each public read method opens the file at this path afresh, so changing it after
        /// construction redirects later reads.
        /// </summary>
        public string shapefilePath { get; set; }
        
        // Static ShapefileReaderOptions shared by all point reads
        private static readonly ShapefileReaderOptions _sharedShapefileOptions;
        
        /// <summary>
        /// Runs once before the type is first used, so every GetShapePoints call reads with the
        /// same Strict builder mode and the same factory instance.
        /// </summary>
        static NtsShapefileReader()
        {
            // Create shared options that will be used consistently across all calls
            _sharedShapefileOptions = new ShapefileReaderOptions
            {
                GeometryBuilderMode = GeometryBuilderMode.Strict
            };
            
            _sharedShapefileOptions.Factory = new GeometryFactory();
        }
        
        public NtsShapefileReader(string shapefilePath)
        {
            this.shapefilePath = shapefilePath;
        }

        /// <summary>
        /// Reads every record even though only the count and the first record's field names are
        /// used, so its cost grows with file size.
        /// </summary>
        public ShapefileInfo GetShapefileInfo()
        {
            ShapefileInfo shapefileInfo = new ShapefileInfo();

            // Use a new, configured options instance
            ShapefileReaderOptions sharedOptions = new ShapefileReaderOptions
            {
                GeometryBuilderMode = GeometryBuilderMode.Strict,
                Factory = new GeometryFactory()
            };

            Feature[] features = ShapeReader.ReadAll(shapefilePath, sharedOptions);
            // A file with no records has no first feature, so its field list stays empty.
            Feature firstFeature = features.Length > 0 ? features[0] : null;

            // The shape type comes from a separate call on the path rather than from a feature, so
            // it does not depend on the file having any records.
            shapefileInfo.GeometryType = Shapefile.GetShapeType(shapefilePath).ToString();
            shapefileInfo.TotalRecords = features.Length;

            // Get field information from the first feature's attributes
            string[] attributesNames = firstFeature?.Attributes.GetNames() ?? new string[0];
            foreach (string attributeName in attributesNames)
            {
                shapefileInfo.columnNames.Add(attributeName);
            }

            return shapefileInfo;
        }

        public List<ShapePoint> GetShapePoints(Import_SHP_VM vm)
        {
            var shapePoints = new List<ShapePoint>();

            // All features are loaded before the progress window exists, so reading the file
            // itself shows no progress and cannot be cancelled.
            Feature[] features = ShapeReader.ReadAll(shapefilePath, _sharedShapefileOptions);

            // Report progress
            int totalRecords = features.Length;
            // Grows by 4 per feature, so with 200 records the first feature reports (4 / 200) *
            // 100 = 2 percent.
            int approximateProcessedRecords = 0;
            var progressVm = ProgressWindowService.CreateForCurrentWindow();
            // The finally block disposes the progress window on the normal path, on the early
            // return after cancellation and when an exception is thrown.
            try
            {
                progressVm.UpdateMessage("Reading values from SHP file...");

                foreach (Feature feature in features)
                {
                    // Cancelling drops every point built so far and returns a new empty list
                    // instead of the partial one.
                    if (progressVm.CancelRequested)
                    {
                        return new List<ShapePoint>();
                    }

                    // Update progress
                    approximateProcessedRecords += 4;
                    // With zero records the loop body never runs, so this division is never
                    // reached with a zero divisor.
                    int percentage = (int)((double)approximateProcessedRecords / totalRecords * 100);
                    progressVm.Percentage = percentage;

                    Geometry geometry = feature.Geometry;

                    // Empty geometries are skipped first; any remaining geometry that is not a
                    // Point is passed over without a record.
                    if (geometry.IsEmpty)
                    {
                        continue;
                    }
                    if (geometry is Point point)
                    {
                        processPoint(point, feature);
                    }
                }
            }
            finally
            {
                progressVm.Dispose();
            }

            return shapePoints;

            // Local function that captures vm and shapePoints from the enclosing method and
            // appends one ShapePoint per call.
            void processPoint(Point point, Feature feature)
            {
                double x = point.X;
                double y = point.Y;
                // Try to get Z from the point's coordinate if it's 3D
                double z = !double.IsNaN(point.Z) ? point.Z : 0.0;

                // A 2D point reports NaN for Z, which the line above maps to 0.0, so such points
                // sit at elevation zero.
                ShapePoint shpPoint = new ShapePoint(x, y, z);

                // Name/label from shapefile (if specified)
                if (vm != null)
                {
                    var nameValue = feature.Attributes.GetOptionalValue(vm.selectedDxfNameField);
                    if (nameValue != null)
                    {
                        string nameString = nameValue.ToString();
                        double nameAsDouble = double.MinValue;
                        // Only a name value that parses as a number is used, and that same number
                        // goes into both Easting and Northing; text that does not parse leaves
                        // both unset.
                        if (double.TryParse(nameString, out nameAsDouble))
                        {
                            shpPoint.Easting = nameAsDouble;
                            shpPoint.Northing = nameAsDouble;
                        }
                    }
                }

                // Layer name (if specified)
                shpPoint.Layer = vm.LayerName;

                // Color (if specified)
                if (vm.setColor)
                {
                    // ColorSet is true only for a non-zero colour index; with index 0 it is false
                    // while ColorAci is still stored as 0.
                    shpPoint.ColorSet = vm.selectedDrawingColor != 0;
                    shpPoint.ColorAci = vm.selectedDrawingColor;
                }

                // Symbol name (if specified)
                if (vm.setPointSymbology)
                {
                    // This branch also sets ColorSet from the colour index when setColor is off,
                    // and falls back to the symbol "Cross" when no symbol is chosen.
                    shpPoint.ColorSet = vm.selectedDrawingColor != 0;
                    string symbolName = vm.pointSymbol?.SymbolName;
                    shpPoint.Symbol = symbolName ?? "Cross";
                }

                // Add attributes from SHP file (including Name/Description if selected in field table)
                if (vm.importAttributes)
                {
                    // With importAttributes on, the description is the chosen field's name, not
                    // its value; otherwise the field's value is sanitized and a missing value
                    // becomes the text "Null".
                    shpPoint.Description = vm.selectedDxfDescriptionField;
                }
                else
                {
                    var attrValue = feature.Attributes.GetOptionalValue(vm.selectedDxfDescriptionField);
                    shpPoint.Description = ShapeImporter.SanitizeInput((attrValue != null ? attrValue.ToString() : null) ?? "Null");

                }

                // Ground level (if specified) - store as string, will be parsed in ReadShapeToDrawing
                if (vm.importGroundLevel)
                {
                    var groundValue = feature.Attributes.GetOptionalValue(vm.selectedDxfGroundLevelField);
                    // A missing value is stored as the text "N/A" rather than being left out.
                    shpPoint.AddAttribute("GroundRL", groundValue?.ToString() ?? "N/A");
                }


                // Level RLs (if specified) - store as string, will be parsed in ReadShapeToDrawing
                if (vm.importLevelRLs)
                {
                    var RLsValue = feature.Attributes.GetOptionalValue(vm.selectedDxfLevelRLField);
                    shpPoint.AddAttribute("ShowLabelRLPoint", RLsValue?.ToString() ?? "N/A");
                }


                shapePoints.Add(shpPoint);
            }
        }

        /// <summary>
        /// Each hole becomes a polygon with that ring as its shell and no holes of its own; the
        /// cast requires the interior ring to be a LinearRing.
        /// </summary>
        public List<Polygon> GetInteriorRingsAsPolygons(Polygon polygon)
        {
            var ringPolygons = new List<Polygon>();

            // Turn each interior ring (hole) into its own polygon
            for (int i = 0; i < polygon.NumInteriorRings; i++)
            {
                var linearRing = (LinearRing)polygon.GetInteriorRingN(i);
                var ringPolygon = new Polygon(linearRing);
                ringPolygons.Add(ringPolygon);
            }

            return ringPolygons;
        }

        private shpPolygon BuildShpPolygon(
            Geometry outerBoundary,
            List<Geometry> interiorRings,
            Feature feature,
            Import_SHP_VM vm,
            string heightField,
            string layerField)
        {
            // isHole and holes follow the same test: a null or empty ring list gives false and a
            // null holes list, because the lifted comparison null > 0 is false.
            var shpPolygon = new shpPolygon();

            // Set hole properties
            shpPolygon.isHole = interiorRings?.Count > 0;
            shpPolygon.outerBoundary = Convert2Point3dCollection(outerBoundary);
            shpPolygon.holes = interiorRings?.Count > 0 ? new List<Teigha.Geometry.Point3dCollection>() : null;

            // Add holes if they exist
            if (interiorRings?.Count > 0)
            {
                foreach (var interiorRing in interiorRings)
                {
                    shpPolygon.holes.Add(Convert2Point3dCollection(interiorRing));
                }
            }

            // Set elevation/height
            if (!String.IsNullOrWhiteSpace(heightField))
            {
                // Elevation is assigned only when a height field is named; a missing or
                // non-numeric value then gives 0.0, while a blank field name leaves Elevation
                // unset.
                shpPolygon.Elevation = double.TryParse(feature.Attributes.GetOptionalValue(heightField)?.ToString(), out double elev) ? elev : 0.0;
            }

            // Set drawing properties
            shpPolygon.boundary = THelpers.Convert2Point3dCollection(shpPolygon.outerBoundary);

            // Set layers from feature
            shpPolygon.ModelLayer = GetLayerForPolyline(feature, vm);
            shpPolygon.ModelSpaceName = THelpers.GetModelSpaceName(vm.modelSpaceName);
            shpPolygon.AddAttribute("componentGuid", vm.selectedComponentGuid);


            // Set contour layer
            shpPolygon.ContourLayer = (layerField?.Length > 0) ? feature.Attributes.GetOptionalValue(layerField)?.ToString() ?? "Cadastre" : "Cadastre";

            // Excel Settings
            shpPolygon.AddAttribute("fromExcel", (vm.fromFileExcel ? "True" : "False"));
            shpPolygon.AddAttribute("excelPath", vm.selectedFileExcel ?? "N/A");
            shpPolygon.AddAttribute("excelSheet", vm.selectedSheet ?? "N/A");
            // A null start row is stored as 0.
            shpPolygon.AddAttribute("startRow", (vm.startRow != null ? vm.startRow : 0));
            shpPolygon.AddAttribute("importFromField", (vm.selectedExcelImportField != null ? vm.selectedExcelImportField : "N/A"));
            shpPolygon.AddAttribute("matchField", (vm.selectedExcelMatchField != null ? vm.selectedExcelMatchField : "N/A"));

            // Add imported attributes
            if (vm.importAttributes)
            {

                shpPolygon.AddAttribute("OBJECTID", GetAttributeValue(feature, "OBJECTID") ?? "N/A");
                shpPolygon.AddAttribute("Shape_Leng", GetAttributeValue(feature, "Shape_Leng") ?? "N/A");
                shpPolygon.AddAttribute("Shape_Area", GetAttributeValue(feature, "Shape_Area") ?? "N/A");


                // Each of these falls back to a fixed text when no field is chosen or the chosen
                // field has no value for the feature.
                shpPolygon.AddAttribute("EasementLayer", !String.IsNullOrWhiteSpace(vm.selectedEasementLayerField) ? feature.Attributes.GetOptionalValue(vm.selectedEasementLayerField)?.ToString() ?? "PROPERTY" : "PROPERTY");
                shpPolygon.AddAttribute("LotNumber", !String.IsNullOrWhiteSpace(vm.selectedLotNumberField) ? feature.Attributes.GetOptionalValue(vm.selectedLotNumberField)?.ToString() ?? "N/A" : "N/A");
                shpPolygon.AddAttribute("PlanNumber", !String.IsNullOrWhiteSpace(vm.selectedPlanNumberField) ? feature.Attributes.GetOptionalValue(vm.selectedPlanNumberField)?.ToString() ?? "N/A" : "N/A");
                // The pattern match fails when the field is missing or has no value, giving "N/A";
                // otherwise the text goes through THelpers.DoubleValue and is stored in its string
                // form.
                shpPolygon.AddAttribute("seqNumber", !String.IsNullOrWhiteSpace(vm.selectedSeqNumberField) && feature.Attributes.GetOptionalValue(vm.selectedSeqNumberField)?.ToString() is string seqText ? THelpers.DoubleValue(seqText).ToString() : "N/A");


            }
            return shpPolygon;
        }

        /// <summary>
        /// The geometry must be a Polygon. The exterior ring is returned as it stands, and the
        /// holes come back as shell-only polygons from GetInteriorRingsAsPolygons, or as an empty
        /// list when there are none.
        /// </summary>
        public (Geometry polygon, List<Geometry> interiorRings) ExtractPolygonRings(Geometry geometry)
        {
            var interiorRings = new List<Geometry>();
            var polygon = geometry as Polygon;
            Geometry exteriorRing = polygon.ExteriorRing;

            // Add each interior ring as its own polygon
            if (polygon.InteriorRings.Length > 0)
            {
                var ringPolygons = GetInteriorRingsAsPolygons(polygon);

                foreach (var ringPolygon in ringPolygons)
                {
                    interiorRings.Add(ringPolygon);
                }
            }

            return (exteriorRing, interiorRings);
        }

        /// <summary>
        /// Rounds a parsed value to three places, so "12.34567" gives 12.346; text that does not
        /// parse gives 0.0.
        /// </summary>
        private double ParseDoubleThreeDecimalsfromString(string text)
        {
            if (double.TryParse(text, out double value))
            {
                value = Math.Round(value, 3);
                return value;
            }
            return 0.0;
        }

        /// <summary>
        /// Copies every vertex in order, including a ring's closing point, and sets Z to 0.0
        /// whatever the source coordinate holds.
        /// </summary>
        private Teigha.Geometry.Point3dCollection Convert2Point3dCollection(Geometry geometry)
        {
            var coords = new Teigha.Geometry.Point3dCollection();

            for (int i = 0; i < geometry.NumPoints; i++)
            {
                Coordinate coord = geometry.Coordinates[i];
                double x = coord.X;
                double y = coord.Y;
                double z = 0.0;

                coords.Add(new Teigha.Geometry.Point3d(x, y, z));
            }

            return coords;
        }

        /// <summary>
        /// Picks the layer in order: the description field's name when importing attributes, else
        /// that field's sanitized value when layerFromField is set (a missing value becomes
        /// "Null"), else the fixed text "Null".
        /// </summary>
        private string GetLayerForPolyline(Feature feature, Import_SHP_VM vm)
        {
            if (vm.importAttributes)
            {
                return vm.selectedDxfDescriptionField;
            }
            else if (vm.layerFromField)
            {
                string layerName = feature.Attributes.GetOptionalValue(vm.selectedDxfDescriptionField)?.ToString() ?? "Null";
                return ShapeImporter.SanitizeInput(layerName);
            }
            else
            {
                return "Null";
            }
        }
    }
}
