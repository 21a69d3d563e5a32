// Faults of the models that a comment told of as if they were meant: each test runs the
// model code a job rests on and checks the file, entities or values it gives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.LandXML;
using CYLAVIO.Models.Raster;
using CYLAVIO.Models.Topography;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using Application = LanlaZa.ApplicationServices.Application;
using Newtonsoft.Json.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Faults
{
    [Collection("Console")]
    public class ModelFaultTests
    {
        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "swm" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void BingTileWorldFilePlacesTheTileInDrawingUnits()
        {
            // BNM_SP lays its tiles over the picked box in drawing units and places each image by
            // its world file: a tile of 800 pixels of 0.5 centred on (5000, 2000) spans 4800..5200
            // and 1800..2200, whatever degrees the service's box holds.
            var tile = new Tile(0, 0) { TileWidth = 800, TileHeight = 1200, TileX = 5000, TileY = 2000, westLon = 10, northLat = 45.01, lonSpan = 0.01, latSpan = 0.01 };
            string file = Path.Combine(NewFolder(), "0,0.pgw");
            tile.writeWorldFile(0.5, file);
            double[] lines = File.ReadAllLines(file).Select(double.Parse).ToArray();
            Assert.Equal(new[] { 0.5, 0, 0, -0.5, 4800.25, 2199.75 }, lines);
        }

        [Fact]
        public void BingTileDownloadGivesTheSavedImagesPath()
        {
            // BNM_SP writes a tile's world file only when fetchImage gives the path of the image
            // it saved; a failed download gives none.
            var png = new MemoryStream();
            new System.Drawing.Bitmap(4, 6).Save(png, System.Drawing.Imaging.ImageFormat.Png);
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start(); int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port; free.Stop();
            var server = new System.Net.HttpListener();
            server.Prefixes.Add("http://localhost:" + port + "/");
            server.Start();
            server.BeginGetContext(r => { var c = server.EndGetContext(r); c.Response.OutputStream.Write(png.ToArray(), 0, (int)png.Length); c.Response.Close(); }, null);
            string file = Path.Combine(NewFolder(), "0,0.png");
            Assert.Equal(file, new Tile(0, 0).fetchImage("http://localhost:" + port + "/", "", file).Result);
            server.Close();
        }

        [Fact]
        public void StereographicGridScaleFactorIsTheOriginsScaleThere()
        {
            // The grid scale factor of the Dutch national grid (oblique stereographic) at its
            // origin is the projection's scale factor.
            var prj = new Projection
            {
                projectedSystem = "Amersfoort / RD New", projection = "Oblique_Stereographic", semiMajorAxis = 6377397.155, flattening = 299.1528128,
                latOfOrigin = 52.15616055555555, centerMeridian = 5.38763888888889, scaleFactor = 0.9999079, falseEasting = 155000, falseNorthing = 463000
            };
            Assert.Equal(0.9999079, prj.getGridScaleFactor(new projXY(155000, 463000)), 7);
        }

        [Fact]
        public void GeoTiffOfAGridIsNorthUpWithItsValues()
        {
            // The TIN's GeoTIFF export: 3 columns (X 0..2) by 4 rows (Y 0..3), Z = 10X + Y. The
            // first row is the northern one, read back in float.
            var points = new List<TiffPoint>();
            for (int x = 0; x <= 2; x++)
                for (int y = 0; y <= 3; y++)
                    points.Add(new TiffPoint(x, y, 10 * x + y));
            string file = Path.Combine(NewFolder(), "dem.tif");
            new TiffWriter(points, file, -9999, 1).WriteGeoTIFF(1);

            OSGeo.GDAL.Gdal.AllRegister();
            using (var dataset = OSGeo.GDAL.Gdal.Open(file, OSGeo.GDAL.Access.GA_ReadOnly))
            {
                Assert.Equal(3, dataset.RasterXSize);
                Assert.Equal(4, dataset.RasterYSize);
                var values = new float[12];
                dataset.GetRasterBand(1).ReadRaster(0, 0, 3, 4, values, 3, 4, 0, 0);
                Assert.Equal(new float[] { 3, 13, 23, 2, 12, 22, 1, 11, 21, 0, 10, 20 }, values);
            }
        }

        [Fact]
        public void SurfaceSectionsKeepEveryOffsetInOrder()
        {
            // The surface section window's sampling (evaluateOffElevPairsFromTinNew): on flat
            // ground the line's start, middle and end keep their three offsets, in offset order.
            Point3d Flat(double x, double y) => new Point3d(x, y, 100);
            var faces = new List<TriFace> { new TriFace(Flat(0, -10), Flat(20, -10), Flat(20, 10)), new TriFace(Flat(0, -10), Flat(20, 10), Flat(0, 10)) };
            var section = new XSection(new XSECLINE(new Point3d(10, -8, 0), new Point3d(10, 8, 0)));
            section.evaluateOffElevPairsFromTinNew(faces);
            Assert.Equal(new[] { 0.0, 8, 16 }, section.offElevPairs.Select(p => p.offset));

            // Ground rising to the north keeps its profile in offset order, whatever the heights.
            Point3d Rise(double x, double y) => new Point3d(x, y, 100 + 0.1 * y);
            faces = new List<TriFace> { new TriFace(Rise(0, -10), Rise(20, -10), Rise(20, 10)), new TriFace(Rise(0, -10), Rise(20, 10), Rise(0, 10)) };
            section = new XSection(new XSECLINE(new Point3d(10, -8, 0), new Point3d(10, 8, 0)));
            section.evaluateOffElevPairsFromTinNew(faces);
            Assert.Equal(new[] { (0.0, 100.8), (8, 100), (16, 99.2) }, section.offElevPairs.Select(p => (p.offset, System.Math.Round(p.elev, 9))));
        }

        [Fact]
        public void VolumeTriangleMeanCountsEachCorner()
        {
            // The cut/fill volume's prisms stand on each face's mean height: corners at 10, 10
            // and 20 give 13.33, equal heights counted each.
            using (var face = new Face(new Point3d(0, 0, 10), new Point3d(10, 0, 10), new Point3d(0, 10, 20), true, true, true, true))
                Assert.Equal(40.0 / 3, new Triangle2(face, false).meanZ, 9);
        }

        [Fact]
        public void TinStatisticsTableNamesEachValueItShows()
        {
            // The TIN manager's statistics table: each row's label names the value beside it.
            var tds = new TinDataset("T", 10, 14);
            Assert.Equal(new[] { ("Tin_MaxZ", "14"), ("Tin_MinZ", "10") }, tds.TinStatisticsData.Take(2).Select(r => (r.Key, r.Value)));
            tds = new TinDataset("T", new List<TriFace> { new TriFace(new Point3d(0, 0, 10), new Point3d(1, 0, 11), new Point3d(0, 1, 12)) });
            tds.setStatisticsData();
            Assert.Equal(new[] { "Tin_MaxZ", "Tin_MinZ", "Tin_Mean", "Tin_Triangles", "Tin_Points" }, tds.TinStatisticsData.Select(r => r.Key));
            Assert.Equal(new[] { "1", "3" }, tds.TinStatisticsData.Skip(3).Select(r => r.Value));
        }

        [Fact]
        public void ProfileAlongAShortLineRunsFromItsStartToItsEndInOrder()
        {
            // A line draped on a TIN (and the profile from a TIN) from (1,0) to (35,0) over ground
            // rising 0.1 per unit of X: its points run by chainage from 0 to 34, each once.
            Console.SetOut(new StringWriter());
            Application.DocumentManager.Add("");
            var line = new Polyline();
            line.AddVertexAt(0, new Point2d(1, 0), 0, 0, 0);
            line.AddVertexAt(1, new Point2d(35, 0), 0, 0, 0);
            Point3d P(double x, double y) => new Point3d(x, y, 100 + 0.1 * x);
            var faces = new List<TriFace>
            {
                new TriFace(P(0, -5), P(20, -5), P(20, 5)), new TriFace(P(0, -5), P(20, 5), P(0, 5)),
                new TriFace(P(20, -5), P(40, -5), P(40, 5)), new TriFace(P(20, -5), P(40, 5), P(20, 5)),
            };
            var profile = new LPROFILE("P", line);
            Assert.True(profile.evaluateOffElevPairsFromTin(faces));
            Assert.Equal(new[] { 0.0, 9, 10, 19, 20, 29, 30, 34 }, profile.RLPairs.Select(r => r.Offset));
            Point3dCollection draped = profile.toPoint3DCollection();
            Assert.Equal(new Point3d(1, 0, 100.1), draped[0]);
            Assert.Equal(new Point3d(35, 0, 103.5), draped[draped.Count - 1]);
        }

        [Fact]
        public void ProfileDistanceBandLabelsEachIntervalBetweenPoints()
        {
            // The profile drawing's distance band (Profile.getIntDistPairs): points at 0, 5, 10
            // and 15 give one label a gap, at its middle, each reading 5.
            var profile = new Profile(new List<profilePoint> { new profilePoint(0, 100), new profilePoint(5, 101), new profilePoint(10, 102), new profilePoint(15, 103) });
            Assert.Equal(new[] { (2.5, 5.0), (7.5, 5.0), (12.5, 5.0) }, profile.getIntDistPairs().Select(p => (p.RD, p.elevation)));
        }

        [Fact]
        public void LandXmlPointsAreReadNorthingFirst()
        {
            // LandXML gives each point as northing, easting, elevation, as the LandXML export
            // writes it: the point "100 200 10" lies at X 200, Y 100.
            string file = Path.Combine(NewFolder(), "eg.xml");
            File.WriteAllText(file,
                "<?xml version=\"1.0\"?>\n" +
                "<LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\" version=\"1.2\">\n" +
                " <Surfaces><Surface name=\"EG\"><Definition surfType=\"TIN\">\n" +
                "  <Pnts><P id=\"1\">100 200 10</P><P id=\"2\">100 210 11</P><P id=\"3\">110 200 12</P></Pnts>\n" +
                "  <Faces><F>1 2 3</F></Faces>\n" +
                " </Definition></Surface></Surfaces>\n" +
                "</LandXML>");
            Console.SetOut(new StringWriter());
            Application.DocumentManager.Add("");
            Triangle face = Assert.Single(new LandXMLReader(file).Faces);
            Assert.Equal((200.0, 100.0, 10.0), (face.p1.X, face.p1.Y, face.p1.Z));
            Assert.Equal((210.0, 100.0, 11.0), (face.p2.X, face.p2.Y, face.p2.Z));
            Assert.Equal((200.0, 110.0, 12.0), (face.p3.X, face.p3.Y, face.p3.Z));
        }

        [Fact]
        public void GeoJsonFileIsAFeatureCollectionInLongitudeAndLatitude()
        {
            // The GeoJSON export hands the writer points brought back to latitude and longitude;
            // a GeoJSON reader finds the point, the line and the ring at those places.
            string file = Path.Combine(NewFolder(), "out.geojson");
            var writer = new GeoJSONWriter(file);
            writer.AddPoints(new JSONPoint(500, 600, true) { Lat = 45.5, Long = 4.25 });
            writer.AddLines(new JSONLine(new JSONPoint(0, 0, true) { Lat = 45, Long = 4 }, new JSONPoint(1, 1, true) { Lat = 46, Long = 5 }));
            var ring = new JSONPolygon();
            foreach (var (lat, lon) in new[] { (45.0, 4.0), (45.0, 5.0), (46.0, 5.0), (45.0, 4.0) })
                ring.AddPoint(new JSONPoint(0, 0, true) { Lat = lat, Long = lon });
            writer.AddPolygons(ring);
            writer.WriteGeoJsonFile();

            JObject json = JObject.Parse(File.ReadAllText(file));
            var features = (JArray)json["features"];
            Assert.Equal(3, features.Count);
            Assert.Equal(new[] { 4.25, 45.5 }, features[0]["geometry"]["coordinates"].Select(v => (double)v));
            Assert.Equal(new[] { 4.0, 45, 5, 46 }, features[1]["geometry"]["coordinates"].SelectMany(p => p).Select(v => (double)v));
            Assert.Equal(new[] { 5.0, 45 }, features[2]["geometry"]["coordinates"][0][1].Select(v => (double)v));
        }

        [Fact]
        public void DocProjectionReadsARecordWithAUnitNameButNoFactor()
        {
            // The drawing's stored map info may hold the unit's name without its factor: the
            // projection still comes from the record's WKT.
            Console.SetOut(new StringWriter());
            Application.DocumentManager.Add("");
            string wkt = "PROJCS[\"WGS 84 / UTM zone 33N\",GEOGCS[\"WGS 84\"],AUTHORITY[\"EPSG\",\"32633\"]]";
            var record = new ResultBuffer(new[] { "IT", "32633", "UTM 33N", wkt, "m" }.Select(v => new TypedValue((int)DxfCode.Text, v)).ToArray());
            Application.DocumentManager.MdiActiveDocument.addXrecordData(CYLAVIO.Constants.Dictionary.Name, CYLAVIO.Constants.Dictionary.Key, record);
            Assert.Equal(global::Singletons.BlockExporter.ParseProjection(wkt)?.EPSG, CYLAVIO.Models.KML.KMLWriter.getDocProjection()?.EPSG);
        }

        [Fact]
        public void LandXmlFacesKeepTheOrderTheirNeighboursReferTo()
        {
            // A strip of faces, each naming its neighbours by their place in the list: the file
            // gives the faces in that order, so face k's corners and neighbours are the k-th F.
            var faces = new List<Triangle>();
            for (int k = 0; k < 6; k++)
            {
                var t = new Triangle(new LandXmlPoint(k, 0, 10 + k), new LandXmlPoint(k + 1, 0, 11 + k), new LandXmlPoint(k, 1, 12 + k));
                t.nIDs.AddRange(new[] { k, k + 2, 0 });
                faces.Add(t);
            }
            string file = Path.Combine(NewFolder(), "tin.xml");
            try { new LandXMLWriter(file, faces, new TinStatistics(10, 17) { Name = "EG" }).WriteLandXML(); }
            catch (System.ComponentModel.Win32Exception) { } // the text editor it opens the file in
            var doc = System.Xml.Linq.XDocument.Load(file);
            var pnts = doc.Descendants().Where(e => e.Name.LocalName == "P").ToDictionary(e => e.Attribute("id").Value, e => e.Value);
            var written = doc.Descendants().Where(e => e.Name.LocalName == "F").ToList();
            Assert.Equal(faces.Select(f => string.Join(" ", f.nIDs)), written.Select(f => f.Attribute("n").Value));
            Assert.Equal(faces.Select(f => $"0 {f.p1.X} {f.p1.Z}"), written.Select(f => pnts[f.Value.Split(' ')[0]]));
        }
    }
}
