/*
 * Collects points, two-point lines, polylines and polygons in memory, then serializes them as one
 * GeoJSON FeatureCollection to a file. Callers append single items or lists to four private lists
 * through the Add overloads, in any order, and then call WriteGeoJsonFile, which reads all four
 * lists and overwrites FilePath. Features come out grouped by kind: points, then polylines, then
 * lines, then polygons, whatever order they were added in. Every position is written longitude
 * first, then latitude, as GeoJSON expects.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CYLAVIO.Models
{
    public class GeoJSONWriter
    {
        public string FilePath { get; set; }
        List<JSONPoint> Points { get; set; }
        List<JSONLine> Lines { get; set; }
        List<JSONPolygon> Polygons { get; set; }
        List<JSONPolyline> Polylines { get; set; }

        /// <summary>
        /// The lists start empty, so writing before any Add gives a FeatureCollection with an empty
        /// features array.
        /// </summary>
        public GeoJSONWriter(string FilePath)
        {
            this.FilePath = FilePath;
            Points = new List<JSONPoint>();
            Lines = new List<JSONLine>();
            Polygons = new List<JSONPolygon>();
            Polylines = new List<JSONPolyline>();
        }

        public void AddPoints(JSONPoint p)
        {
            Points.Add(p);
        }

        /// <summary>
        /// Elements are copied into the writer's list one by one, so later changes to the caller's
        /// list do not reach the writer.
        /// </summary>
        public void AddPoints(List<JSONPoint> pnts)
        {
            foreach (JSONPoint p in pnts)
            {
                Points.Add(p);
            }
        }

        public void AddLines(JSONLine p)
        {
            Lines.Add(p);
        }

        public void AddLines(List<JSONLine> pnts)
        {
            foreach (JSONLine p in pnts)
            {
                Lines.Add(p);
            }
        }
        public void AddPolygons(JSONPolygon p)
        {
            Polygons.Add(p);
        }

        public void AddPolygons(List<JSONPolygon> pnts)
        {
            foreach (JSONPolygon p in pnts)
            {
                Polygons.Add(p);
            }
        }

        public void AddPolylines(JSONPolyline p)
        {
            Polylines.Add(p);
        }

        public void AddPolylines(List<JSONPolyline> pnts)
        {
            foreach (JSONPolyline p in pnts)
            {
                Polylines.Add(p);
            }
        }

        public void WriteGeoJsonFile()
        {
            var userData = new
            {
                type = "FeatureCollection",
                features = new List<object>()

            };
            userData.features.AddRange(Points.ConvertAll(point => (new
            {
                type = "Feature",
                geometry = new { type = "Point", coordinates = (new List<double> { point.Long, point.Lat }) },
                properties = createSubDictionary(point.Properties)
            })));
            userData.features.AddRange(Polylines.ConvertAll(polyline => new
            {
                type = "Feature",
                geometry = new { type = "LineString", coordinates = polyline.Points.ConvertAll(point => new List<double> { point.Long, point.Lat }) },
                properties = createSubDictionary(polyline.Properties)
            }));

            // Each line becomes a two-position LineString, start then end; for example, start lat
            // 1 long 2 and end lat 3 long 4 give [[2,1],[4,3]].
            userData.features.AddRange(Lines.ConvertAll(line =>
            {
                var coords = new List<List<double>>();
                var firstpoint = new List<double>();
                firstpoint.Add(line.StartPoint.Long);
                firstpoint.Add(line.StartPoint.Lat);
                coords.Add(firstpoint);
                var secondpoint = new List<double>();
                secondpoint.Add(line.EndPoint.Long);
                secondpoint.Add(line.EndPoint.Lat);
                coords.Add(secondpoint);
                return new
                {
                    type = "Feature",
                    geometry = new { type = "LineString", coordinates = coords },
                    properties = createSubDictionary(line.Properties)
                };
            }));

            // The points are wrapped in a one-element array because a GeoJSON Polygon holds a list
            // of rings; only one ring is written, and its points are used exactly as given.
            userData.features.AddRange(Polygons.ConvertAll(polygon => new
            {
                type = "Feature",
                geometry = new { type = "Polygon", coordinates = new[] { polygon.Points.ConvertAll(point => new List<double> { point.Long, point.Lat }) } },
                properties = createSubDictionary(polygon.Properties)
            }));
            // File.WriteAllText creates the file or replaces its whole content.
            string json = JsonConvert.SerializeObject(userData, Formatting.Indented);
            File.WriteAllText(FilePath, json);
        }

        /// <summary>
        /// Returns a new dictionary with the same pairs, and ToDictionary throws on a null
        /// dictionary.
        /// </summary>
        private object createSubDictionary(Dictionary<string, string> dict)
        {
            return dict.ToDictionary(pair => pair.Key, pair => pair.Value);

        }
    }
}
