using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;
using Xunit;

namespace CYLAVIO.Tests.Libs
{
    // The SharpKml stand-in: what the exports build is written as KML and reads back the same.
    public class KmlTests
    {
        [Fact]
        public void KmlRoundTrip()
        {
            var document = new Document { Name = "Lots" };
            var style = new Style { Id = "lot", Line = new LineStyle { Color = new Color32(255, 0, 0, 255), Width = 2.0 } };
            style.Polygon = new PolygonStyle { Color = new Color32(127, 0, 0, 255), Fill = true };
            document.AddStyle(style);
            var folder = new Folder { Name = "Points" };
            document.AddFeature(folder);

            var ring = new CoordinateCollection();
            ring.Add(new Vector(37.5, 23.25, 0));
            ring.Add(new Vector(37.5, 23.5, 0));
            ring.Add(new Vector(37.75, 23.5, 0));
            ring.Add(new Vector(37.5, 23.25, 0));
            var polygon = new SharpKml.Dom.Polygon { OuterBoundary = new OuterBoundary { LinearRing = new LinearRing { Coordinates = ring } } };
            folder.AddFeature(new Placemark { Name = "L1", Geometry = polygon, StyleUrl = new Uri("#lot", UriKind.Relative), Description = new Description { Text = "area 12.5" } });
            var data = new ExtendedData();
            data.AddData(new Data { Name = "Z", Value = "101.25" });
            var point = new SharpKml.Dom.Point { Coordinate = new Vector(37.6, 23.4, 101.25), AltitudeMode = AltitudeMode.Absolute };
            folder.AddFeature(new Placemark { Name = "P1", Geometry = point, ExtendedData = data });

            var serializer = new Serializer();
            serializer.Serialize(new Kml { Feature = document });
            string xml = serializer.Xml;

            XNamespace kml = "http://www.opengis.net/kml/2.2";
            var root = XDocument.Parse(xml).Root;
            Assert.Equal(kml + "kml", root.Name);
            // KML writes longitude first; colours are aabbggrr.
            Assert.Equal("23.4,37.6,101.25", root.Element(kml + "Document").Element(kml + "Folder").Elements(kml + "Placemark").ElementAt(1).Element(kml + "Point").Element(kml + "coordinates").Value);
            Assert.Contains("<color>7f0000ff</color>", xml);
            Assert.Contains("23.25,37.5,0 23.5,37.5,0 23.5,37.75,0 23.25,37.5,0", xml);

            var file = KmlFile.Load(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
            Assert.IsType<Kml>(file.Root);
            var again = new Serializer();
            again.Serialize(file.Root);
            Assert.Equal(xml, again.Xml);
        }
    }
}
