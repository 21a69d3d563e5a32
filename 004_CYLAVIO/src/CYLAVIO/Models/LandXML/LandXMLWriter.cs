/*
 * Writes a triangulated surface to a LandXML file. The caller builds the writer with an output
 * path, a triangle list and TIN statistics, optionally sets the project, unit, application and
 * author properties, and then calls WriteLandXML. That method builds the LandXML object graph and
 * collects each distinct vertex once. It numbers the vertices from 1, rewrites every triangle as
 * three vertex numbers, serializes the graph with XmlSerializer and then opens the finished file
 * in Notepad.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using CYLAVIO.Helpers;

namespace CYLAVIO.Models.LandXML
{
    public class LandXMLWriter
    {
        public string           filePath { get; set; }
        public string           ProjectName { get; set; }
        /// <summary>
        /// The unit strings go into the Metric and Imperial sections. A group is emitted only when
        /// at least one of its strings is non-null.
        /// </summary>
        public string           MetricLinearUnit { get; set; }
        public string           MetricAreaUnit { get; set; }
        public string           MetricVolumeUnit { get; set; }
        public string           ImperialLinearUnit { get; set; }
        public string           ImperialAreaUnit { get; set; }
        public string           ImperialDiameterUnit { get; set; }
        public string           ImperialVolumeUnit { get; set; }
        public string           ImperialTemperatureUnit { get; set; }
        public string           ImperialPressureUnit { get; set; }
        public string           ImperialAngularUnit { get; set; }
        public string           ImperialDirectionUnit { get; set; }
        public string           AppName { get; set; }
        public string           AppManufacturer { get; set; }
        public string           AppVersion { get; set; }
        public string           AppTimeStamp { get; set; }
        public string           AuthorName { get; set; }
        public string           AuthorTimeStamp { get; set; }
        /// <summary>
        /// Supplies the surface name and the 2D and 3D areas written into the surface definition.
        /// </summary>
        public TinStatistics    tinStats { get; set; }
        public List<Triangle>    Faces { get; set; }

        /// <summary>
        /// Only the path, faces and statistics are set here, so every metadata and unit property
        /// stays null until the caller assigns it before WriteLandXML.
        /// </summary>
        public LandXMLWriter(
            string                  filePath,
            List<Triangle>           faces,
            TinStatistics           ts)
        {
            this.filePath = filePath;
            this.Faces = faces;
            this.tinStats = ts;
        }
        public void WriteLandXML()
        {
            // Metadata Assignment
            LandXML LXML = new LandXML
            {
                Project = new Project
                {
                    Name = ProjectName
                },
                Units = new Units(),
                Application = new Application
                {
                    Name = AppName,
                    Manufacturer = AppManufacturer,
                    Version = AppVersion,
                    timeStamp = AppTimeStamp,
                    Author = new Author 
                    { 
                        Name = AuthorName, 
                        TimeStamp = AuthorTimeStamp 
                    },
                },
                Surface = new Surfaces()
            };

            var unitsList = new List<string>

            {
                MetricLinearUnit,
                MetricVolumeUnit,
                MetricAreaUnit
            };

            // An empty Units element is always present, and the Metric child is added only if any
            // metric unit was set. If only the linear unit is given, Metric still appears with its
            // area and volume left null.
            if (unitsList.Any(u => u != null)) 
            {
                var units = LXML.Units;

                var metric = new Metric
                {
                    LinearUnit  = MetricLinearUnit,
                    AreaUnit    = MetricAreaUnit,
                    VolumeUnit  = MetricVolumeUnit
                };

                units.Metric = metric;
            }

            var impUnitsList = new List<string>

            {
                ImperialLinearUnit,
                ImperialVolumeUnit,
                ImperialAreaUnit,
                ImperialDiameterUnit,
                ImperialAngularUnit,
                ImperialPressureUnit,
                ImperialTemperatureUnit,
                ImperialDirectionUnit
            };

            if (impUnitsList.Any(u => u != null)) 
            {
                var units = LXML.Units;

                var imperial = new Imperial
                {
                    LinearUnit = ImperialLinearUnit,
                    VolumeUnit = ImperialVolumeUnit,
                    AreaUnit = ImperialAreaUnit,
                    DiameterUnit = ImperialDiameterUnit,
                    AngularUnit = ImperialAngularUnit,
                    PressureUnit = ImperialPressureUnit,
                    TemperatureUnit = ImperialTemperatureUnit,
                    DirectionUnit  = ImperialDirectionUnit
                };

                units.Imperial = imperial;
            }

            var surfaces = new Surfaces();

            // This replaces the empty Surfaces created in the initializer above, so the output
            // holds exactly one surface built from tinStats.
            LXML.Surface = surfaces;

            var surface = new Surface();

            surface.Name = tinStats.Name;

            var surfacesList = new List<Surface>();

            surfacesList.Add(surface);

            surfaces.Surface = surfacesList;

            surface.Definition = new Definition();

            var def = surface.Definition;

            // Set SurfType explicitly
            def.SurfType = "TIN";

            // The areas use the default ToString, so their format follows the current culture,
            // unlike the point coordinates below, which use the invariant culture.
            def.Area2DSurf = tinStats.Area2D.ToString();

            def.Area3DSurf = tinStats.Area3D.ToString();

            // Build unique Points and Faces
            def.Pnts = new Pnts();
            var landPnts = def.Pnts;

            // The dictionary is used as a concurrent set. Triangles that share a vertex call
            // TryAdd with an equal point, and only the first call succeeds, so each shared vertex
            // is stored once.
            ConcurrentDictionary<LandXmlPoint, bool> conDict = new ConcurrentDictionary<LandXmlPoint, bool>();

            // Fill the set with all points of the faces
            Parallel.ForEach(Faces, triangle =>
            {
                conDict.TryAdd(triangle.p1, true);
                conDict.TryAdd(triangle.p2, true);
                conDict.TryAdd(triangle.p3, true);
            });

            // Point numbering follows whatever order the dictionary enumerates its keys. The index
            // lookup and the point list are both built from this same list, so the face numbers
            // and the point ids match.
            var sorted_pIndices = conDict.Keys.ToList();
                
            var landPoints = new List<NamedPoint>();

            Dictionary<LandXmlPoint, int> pointIndexLookup =
                sorted_pIndices
                .Select((point, index) => new {point, index})
                .ToDictionary(x => x.point, x => x.index);

            var sendFaces = new List<Face2>();

            // Faces are written in the order of Faces, the order their neighbour references
            // count by.
            Faces.ForEach(triangle =>
            {
                // Every vertex was added to the dictionary above, so all three lookups succeed
                // whenever point equality is consistent. A triangle is dropped only if a lookup
                // fails.
                if (pointIndexLookup.TryGetValue(triangle.p1, out int i1) &&
                    pointIndexLookup.TryGetValue(triangle.p2, out int i2) &&
                    pointIndexLookup.TryGetValue(triangle.p3, out int i3))
                {
                    // A triangle without exactly three neighbour ids gets no Neighbor attribute.
                    // The ids are written as stored, with no shift by one.
                    if (triangle.nIDs.Count == 3)
                    {
                        // The indices are zero-based list positions, and LandXML point ids start
                        // at 1, so each index gets 1 added. Vertices at positions 0, 4 and 2 give
                        // the Assignment "1 5 3".
                        sendFaces.Add(new Face2
                        {
                            Neighbor = $"{triangle.nIDs[0]} {triangle.nIDs[1]} {triangle.nIDs[2]}",
                            Assignment = $"{i1 + 1} {i2 + 1} {i3 + 1}",
                        });
                    }

                    else
                    {
                        sendFaces.Add(new Face2
                        {
                            Assignment = $"{i1  + 1} {i2 + 1} {i3 + 1}",
                        });
                    }
                 }
            });

            var pointsList = sorted_pIndices.ToList();

            int pointId = 1;

            // Ids are given in list order starting at 1, which matches the i + 1 values used in
            // the face assignments.
            foreach (var cp in pointsList)
            {
                var lp = new NamedPoint
                {
                    Assignment = pointId.ToString(),
                    Northing = $"{cp.Y.ToString(CultureInfo.InvariantCulture)} {cp.X.ToString(CultureInfo.InvariantCulture)} {cp.Z.ToString(CultureInfo.InvariantCulture)}",
                };

                landPoints.Add(lp);

                pointId += 1;
            }

            landPnts.Points = landPoints;

            var faces = new Faces();

            faces.Items = sendFaces.ToList();

            def.DefinitionFaces = faces;

 
            // File Write

            XmlSerializer serializer = new XmlSerializer(typeof(LandXML));

            // StreamWriter creates or overwrites the file, and disposing it at the end of the
            // block flushes and closes the file before Notepad opens it.
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                serializer.Serialize(writer, LXML);
            }

            System.Diagnostics.Process.Start("notepad.exe", filePath);
        }
    }
}
