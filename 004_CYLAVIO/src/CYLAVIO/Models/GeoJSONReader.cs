/*
 * Loads a GeoJSON FeatureCollection from disk and sorts its geometries into four lists: points,
 * two-point lines, polygons and polylines. The constructor runs the whole read, so a caller builds
 * the reader and then checks Message, which is empty on success and holds a reason otherwise.
 * Reading first tests the file content, then passes each feature's geometry through one switch
 * that hands it to a type-specific helper. Geometry collections re-enter the same mapping
 * recursively. Every helper appends to the four lists, and the Get methods expose those lists
 * afterwards.
 */
namespace CYLAVIO.Models
{
    using GeoJSON.Net;
    using GeoJSON.Net.Geometry;
    using Microsoft.VisualBasic.CompilerServices;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media.Media3D;

    public class GeoJSONReader
    {
        public GeoJSONReader(string FilePath)
        {
            this.FilePath = FilePath;
            // The lists must exist before ReadGeoJSONFile runs below, because every helper appends
            // to them.
            Points = new List<JSONPoint>();
            Lines = new List<JSONLine>();
            Polygons = new List<JSONPolygon>();
            Polylines = new List<JSONPolyline>();
            // An empty string means every feature was processed; any other text is the reason
            // reading stopped.
            Message = ReadGeoJSONFile();
        }
        /// <summary>
        /// Changing this after construction has no effect until ReadGeoJSONFile is called again,
        /// and a second read appends to the lists already filled rather than clearing them.
        /// </summary>
        public string FilePath { get; set; }
        private List<JSONPoint> Points { get; set; }
        private List<JSONLine> Lines { get; set; }
        private List<JSONPolygon> Polygons { get; set; }
        private List<JSONPolyline> Polylines { get; set; }
        public string Message { get; set; }

        // Read geojson from file 
        public string ReadGeoJSONFile()
        {
            string FilePath = this.FilePath;
            string success = "";
            bool flag = false;
            // flag is false, so this branch runs when the content check fails. A file that passes
            // is then read and parsed a second time below.
            if (flag == IsGeoJSONFile())
            {
                return "Selected file is not a .GEOJSON extension file";
            }
            try
            {
                string fileContents = System.IO.File.ReadAllText(FilePath);
                JObject geoJsonFile = JObject.Parse(fileContents);
                string type = Conversions.ToString(geoJsonFile["type"]);
                // A missing type converts to null, which ?? turns into an empty string so the
                // comparison simply fails.
                if ((type ?? "") != "FeatureCollection")
                {
                    return "Selected GeoJSON file is not a FeatureCollection";
                }
                JArray features = (JArray)geoJsonFile["features"];
                // If features is absent, the cast yields null and Count throws, which lands in the
                // catch below.
                int total = features.Count();
                int progress = 0;
                using (var pWindow = ProgressWindowService.Instance)
                {
                    pWindow.Show("Processing GeoJSON");
                    foreach (JToken feature in features)
                    {
                        if (pWindow.IsCancelled)
                        {
                            // Returning here leaves the using block, which disposes the progress
                            // window; geometries added before the cancel stay in the lists.
                            return "Cancelled by User";
                        }
                        // A feature with no geometry is skipped, but it still counts towards progress.
                        JToken geom = feature["geometry"];
                        string geomType = geom == null || geom.Type == JTokenType.Null ? "" : Conversions.ToString(geom["type"]);
                        // Types not listed here, including the empty string for a missing
                        // geometry, match no case and are ignored, but still advance the progress
                        // count.
                        switch (geomType ?? "")
                        {
                            case "Point":
                                {
                                    addJSONPoint(geom);
                                    break;
                                }

                            case "MultiPoint":
                                {
                                    addJSONPoints(geom);
                                    break;
                                }

                            case "LineString":
                                {
                                    addLineString(geom);
                                    break;
                                }

                            case "MultiLineString":
                                {
                                    addPolyline(geom);
                                    break;
                                }

                            case "Polygon":
                                {
                                    addPolygon(geom);
                                    break;
                                }

                            case "MultiPolygon":
                                {
                                    addMultiPolygon(geom);
                                    break;
                                }

                            case "GeometryCollection":
                                {
                                    iterateGeomCollection(geom);
                                    break;
                                }
                        }
                        progress = progress + 1;
                        // The value is truncated, not rounded: with 7 features, after the third
                        // one it is 3/7*100 = 42.86, reported as 42. total is never zero here,
                        // since the loop body only runs when features exist.
                        int percentComplete = (int)(progress / (double)total * 100);
                        pWindow.UpdateProgress(percentComplete);
                    }
                    pWindow.Close();
                }
                return success;
            }
            catch (Exception)
            {
                // Every parse error, missing key, bad cast or malformed coordinate thrown by a
                // helper ends here with the same message. Geometries added before the failure
                // remain in the lists.
                return "Selected file is not a .GEOJSON extension file";
            }
        }

        private void addJSONPoint(JToken geom)
        {
            // Only the first two values are used, in GeoJSON order of longitude then latitude. An
            // altitude is dropped, and a position with fewer than two values throws.
            JArray coordinates = (JArray)geom["coordinates"];
            var point = new JSONPoint(Conversions.ToDouble(coordinates.ElementAt(0)), Conversions.ToDouble(coordinates.ElementAt(1)));
            Points.Add(point);
        }


        private void addJSONPoints(JToken geom)
        {
            JArray coordinates = (JArray)geom["coordinates"];
            // Each entry must itself be a position array, or the foreach cast throws.
            foreach (JArray arr in coordinates)
            {
                var point = new JSONPoint(Conversions.ToDouble(arr.ElementAt(0)), Conversions.ToDouble(arr.ElementAt(1)));
                Points.Add(point);
            }
        }

        private void addPolygon(JToken geom)
        {
            JArray polygonCoordinates = (JArray)geom["coordinates"];
            // Only a polygon with exactly one ring, the outer boundary, is kept; a polygon with
            // holes or with no rings adds nothing. The closing position, which repeats the first
            // in GeoJSON, is added as given.
            if (polygonCoordinates.Count() == 1)
            {
                foreach (JArray cordArray in polygonCoordinates)
                {
                    var poly = new JSONPolygon();
                    foreach (JArray cords in cordArray)
                    {
                        var point = new JSONPoint(Conversions.ToDouble(cords.ElementAt(0)), Conversions.ToDouble(cords.ElementAt(1)));
                        poly.AddPoint(point);
                    }
                    Polygons.Add(poly);
                }
            }
        }

        private void addMultiPolygon(JToken geom)
        {
            JArray multiPolygonCoordinates = (JArray)geom["coordinates"];
            foreach (JArray polygonCoordinates in multiPolygonCoordinates)
            {
                // Unlike addPolygon, this turns every ring of every member polygon into its own
                // JSONPolygon, so a hole ring is stored as a separate polygon.
                foreach (JArray ringCoordinates in polygonCoordinates)
                {
                    var poly = new JSONPolygon();
                    foreach (JArray cords in ringCoordinates)
                    {
                        var point = new JSONPoint(Conversions.ToDouble(cords.ElementAt(0)), Conversions.ToDouble(cords.ElementAt(1)));
                        poly.AddPoint(point);
                    }
                    Polygons.Add(poly);
                }
            }
        }

        private void addLineString(JToken geom)
        {
            JArray coordinateArray = (JArray)geom["coordinates"];
            // Exactly two positions become a JSONLine from the first to the second. Any other
            // count, such as 0, 1, or 3 and more, becomes a JSONPolyline of all positions in
            // order.
            if (coordinateArray.Count() == 2)
            {
                var stp = new JSONPoint(Conversions.ToDouble(((JArray)coordinateArray.ElementAt(0)).ElementAt(0)), Conversions.ToDouble(((JArray)coordinateArray.ElementAt(0)).ElementAt(1)));
                var enp = new JSONPoint(Conversions.ToDouble(((JArray)coordinateArray.ElementAt(1)).ElementAt(0)), Conversions.ToDouble(((JArray)coordinateArray.ElementAt(1)).ElementAt(1)));
                var line = new JSONLine(stp, enp);
                Lines.Add(line);
            }
            else
            {
                var poly = new JSONPolyline();
                foreach (JArray cords in coordinateArray)
                {
                    var point = new JSONPoint(Conversions.ToDouble(cords.ElementAt(0)), Conversions.ToDouble(cords.ElementAt(1)));
                    poly.AddPoint(point);
                }

                Polylines.Add(poly);
            }
        }

        private void addPolyline(JToken geom)
        {
            JArray polylineCoordinates = (JArray)geom["coordinates"];
            // Each member line string follows the same two-position rule as addLineString, so one
            // MultiLineString can add to both Lines and Polylines.
            foreach (JArray cArr in polylineCoordinates)
            {
                if (cArr.Count() == 2)
                {
                    var stp = new JSONPoint(Conversions.ToDouble(((JArray)cArr.ElementAt(0)).ElementAt(0)), Conversions.ToDouble(((JArray)cArr.ElementAt(0)).ElementAt(1)));
                    var enp = new JSONPoint(Conversions.ToDouble(((JArray)cArr.ElementAt(1)).ElementAt(0)), Conversions.ToDouble(((JArray)cArr.ElementAt(1)).ElementAt(1)));
                    var line = new JSONLine(stp, enp);
                    Lines.Add(line);
                }
                else
                {
                    var poly = new JSONPolyline();
                    foreach (JArray cords in cArr)
                    {
                        var point = new JSONPoint(Conversions.ToDouble(cords.ElementAt(0)), Conversions.ToDouble(cords.ElementAt(1)));
                        poly.AddPoint(point);
                    }
                    Polylines.Add(poly);
                }
            }
        }

        private void iterateGeomCollection(JToken geomCollection)
        {
            JToken geoms = geomCollection["geometries"];
            // Each inner geometry maps through the same cases as the feature loop, and a nested
            // collection recurses. There is no null guard here, so a missing geometries array
            // throws and ends the read through the caller's catch. The whole collection counts as
            // one step of progress.
            foreach (JToken geom in geoms)
            {
                string geomType = Conversions.ToString(geom["type"]);
                switch (geomType ?? "")
                {
                    case "Point":
                        {
                            addJSONPoint(geom);
                            break;
                        }

                    case "MultiPoint":
                        {
                            addJSONPoints(geom);
                            break;
                        }

                    case "LineString":
                        {
                            addLineString(geom);
                            break;
                        }

                    case "MultiLineString":
                        {
                            addPolyline(geom);
                            break;
                        }

                    case "Polygon":
                        {
                            addPolygon(geom);
                            break;
                        }

                    case "MultiPolygon":
                        {
                            addMultiPolygon(geom);
                            break;
                        }

                    case "GeometryCollection":
                        {
                            iterateGeomCollection(geom);
                            break;
                        }
                }
            }
        }
        public List<JSONPoint> GetPointCollection()
        {
            // Returns the live list, not a copy, so changes made by the caller are seen by later
            // calls. The same holds for the other three getters.
            return Points;
        }
        public List<JSONLine> GetLineCollection()
        {
            return Lines;
        }
        public List<JSONPolygon> GetPolygonCollection()
        {
            return Polygons;
        }
        public List<JSONPolyline> GetPolylineCollection()
        {
            return Polylines;
        }
        private bool IsGeoJSONFile()
        {
            // This tests content, not the file name. The result is true only if the text both
            // deserializes as a GeoJSON object and parses as a JSON object without throwing.
            bool flag = true;
            string FilePath = this.FilePath;
            // DateParseHandling.None keeps date-like strings as plain strings during
            // deserialization.
            JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings { Converters = new[] { new GeoJSON.Net.Converters.GeometryConverter() }, DateParseHandling = Newtonsoft.Json.DateParseHandling.None };

            try
            {
                string fileContents = System.IO.File.ReadAllText(FilePath);
                // Both results are discarded; only whether these calls throw decides the flag.
                var geoInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<IGeoJSONObject>(fileContents, settings);
                JObject parsedObject = JObject.Parse(fileContents);
                flag = true;
            }
            catch (JsonReaderException)
            {
                flag = false;
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }
    }
}
