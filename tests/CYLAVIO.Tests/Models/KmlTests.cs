// Tests of the KML writer: an image overlay's box, and lots written and their coordinates read back.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.Models
{
    public class KmlTests
    {
        static readonly XNamespace K = "http://www.opengis.net/kml/2.2";

        [Fact]
        public void ImageOverlayBoxComesFromItsCorners()
        {
            string file = Path.GetTempFileName();
            try
            {
                var im = new KmlImage(file, "ortho.jpg");
                im.setExtents(new LatLon(-41.3, 174.7), new LatLon(-41.2, 174.9));
                new KMLWriter(file).Append(im);
                XElement box = XDocument.Load(file).Descendants(K + "LatLonBox").Single();
                Assert.Equal("174.7", box.Element(K + "west").Value);
                Assert.Equal("174.9", box.Element(K + "east").Value);
                Assert.Equal("-41.2", box.Element(K + "north").Value);
                Assert.Equal("-41.3", box.Element(K + "south").Value);
                Assert.Equal("ortho.jpg", XDocument.Load(file).Descendants(K + "GroundOverlay").Single().Element(K + "name").Value);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void LotsAreWrittenAndTheirRingReadsBack()
        {
            string file = Path.GetTempFileName();
            try
            {
                var ring = new List<Point3d> { new Point3d(174.7, -41.3, 0), new Point3d(174.8, -41.3, 0), new Point3d(174.8, -41.2, 0), new Point3d(174.7, -41.3, 0) };
                new KMLWriter(file).Append(new List<KMLLot> { new KMLLot(ring, "12", 345.678, "m2") });
                XElement mark = XDocument.Load(file).Descendants(K + "Placemark").Single();
                Assert.Equal("<b>Lot 12</b><br/>Area: 345.68 m2", mark.Element(K + "description").Value);
                var read = new kmlPolyline(mark.Descendants(K + "coordinates").Single().Value);
                Assert.Equal(ring.Count, read.pline2D.NumberOfVertices);
                for (int i = 0; i < ring.Count; i++)
                    Assert.Equal(new Point2d(ring[i].X, ring[i].Y), read.pline2D.GetPoint2dAt(i));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void NumbersKeepTheirDecimalPointUnderACommaCulture()
        {
            string file = Path.GetTempFileName();
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                new KMLWriter(file).Append(new KMLLine(new List<Point3d> { new Point3d(174.7, -41.3, 0.5), new Point3d(174.8, -41.2, 0) }));
                Assert.Equal("174.7,-41.3,0.5 174.8,-41.2,0 ", XDocument.Load(file).Descendants(K + "coordinates").Single().Value);
                var im = new KmlImage(file, "ortho.jpg");
                im.setExtents(new LatLon(-41.3, 174.7), new LatLon(-41.2, 174.9));
                new KMLWriter(file).Append(im);
                Assert.Equal("174.7", XDocument.Load(file).Descendants(K + "LatLonBox").Single().Element(K + "west").Value);
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; File.Delete(file); }
        }
    }
}
