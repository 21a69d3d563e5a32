// The exchange and coordinate jobs that their windows' buttons start, run on a drawing of the host
// stand-in: the KML and shapefile exports, the image mosaic and the control-point transformation.
// Files go to a temp folder of each test's own. (The block CSV export formats its progress text
// through EntryPoint, which Mono can't load.)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CYLAVIO.Models;
using CYLAVIO.Models.ArcShapeFile;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.SHP;
using CYLAVIO.ViewModels.Bing_VMs;
using CYLAVIO.ViewModels.CRS_VMs;
using CYLAVIO.ViewModels.Export_VMs;
using LanlaZa.ApplicationServices;
using OSGeo.GDAL;
using Singletons;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Exchange
{
    [Collection("Console")]
    public class ExportJobTests
    {
        private static readonly XNamespace Kml = "http://www.opengis.net/kml/2.2";

        private static Database NewDrawing()
        {
            Console.SetOut(new StringWriter());
            return Application.DocumentManager.Add("").Database;
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "cylavio-exch2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static ObjectId Add(Database db, Entity entity)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ObjectId id = ms.AppendEntity(entity);
                tr.AddNewlyCreatedDBObject(entity, true);
                tr.Commit();
                return id;
            }
        }

        private static Polyline Rectangle(double width, double height)
        {
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(width, 0), 0, 0, 0);
            pl.AddVertexAt(2, new Point2d(width, height), 0, 0, 0);
            pl.AddVertexAt(3, new Point2d(0, height), 0, 0, 0);
            pl.Closed = true;
            return pl;
        }

        [Fact]
        public void KmlExportWritesThePickedEntities()
        {
            Database db = NewDrawing();
            var ids = new List<ObjectId>
            {
                Add(db, new DBPoint(new Point3d(5, 5, 12))),
                Add(db, new DBText { TextString = "Well 7", Position = new Point3d(1, 2, 3), AlignmentPoint = new Point3d(1, 2, 3) }),
                Add(db, new Line(new Point3d(0, 0, 4), new Point3d(10, 0, 4))),
            };
            Polyline parcel = Rectangle(20, 10);
            parcel.Color = Color.FromRgb(255, 0, 0);
            ids.Add(Add(db, parcel));
            string file = Path.Combine(NewFolder(), "export.kml");
            bool closed = false;
            var vm = new Export_KML_VM(new Projection(), new UnitLANNODEX("m", 1)) { LayerOperations = () => closed = true };

            vm.Export(file, ids.ToArray());

            XDocument kml = XDocument.Load(file);
            XElement[] placemarks = kml.Descendants(Kml + "Placemark").ToArray();
            Assert.Equal(4, placemarks.Length);
            // Points and texts are placemarks, the text named by its string; Z stays the altitude.
            Assert.Contains(placemarks, p => (string)p.Element(Kml + "name") == "Well 7");
            Assert.Contains(placemarks, p => ((string)p.Descendants(Kml + "coordinates").Single()).EndsWith(",12"));
            // The line is an open line string, the closed polyline a ring of five points in its red.
            string line = (string)placemarks.Single(p => p.Element(Kml + "LineString") != null).Descendants(Kml + "coordinates").Single();
            Assert.Equal(2, line.Split(' ').Length);
            XElement polygon = placemarks.Single(p => p.Element(Kml + "Polygon") != null);
            Assert.Equal(5, ((string)polygon.Descendants(Kml + "coordinates").Single()).Split(' ').Length);
            string style = ((string)polygon.Element(Kml + "styleUrl")).TrimStart('#');
            XElement red = kml.Descendants(Kml + "Style").Single(s => (string)s.Attribute("id") == style);
            Assert.Equal("ff0000ff", (string)red.Descendants(Kml + "color").Single());
            Assert.True(closed);
        }

        [Fact]
        public void ShapefileExportCreatesTheFileButTheHiddenNumbersLeaveItEmpty()
        {
            Database db = NewDrawing();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Add(db, Rectangle(10, 5));
            string file = Path.Combine(NewFolder(), "parcels.shp");
            var model = new ShapeExportModel("", new UnitLANNODEX("m", 1)) { FilePath = file, ShapeType = eShapeType.Polygon, SelectionSet = doc.Editor.SelectAll().Value };

            // The branches compare the shape type with numbers of the hidden table (all 0), so no
            // record is written. After them it reads the projection parsed from the model's CRS
            // text: the text is empty here and parses to none, so the export stops on its unit value
            // and the projection file is not written.
            var stop = Assert.Throws<NullReferenceException>(() => BlockAttributeExporter.ExportShapes(new List<shpField>(), model));

            Assert.Equal("Object reference not set to an instance of an object", stop.Message);
            Assert.True(File.Exists(Path.ChangeExtension(file, ".shx")) && File.Exists(Path.ChangeExtension(file, ".dbf")));
            Assert.False(File.Exists(Path.ChangeExtension(file, ".prj")));
            using (var shapes = new ShapeFile())
            {
                shapes.Open(file, eShapeType.NullShape);
                Assert.Equal(0, shapes.RecordCount);
            }
        }

        [Fact]
        public void MosaicWarpsTheTickedImagesIntoOneRaster()
        {
            LANTERIX.GdalConfiguration.ConfigureGdal();
            string folder = NewFolder();
            var images = new List<string>();
            foreach (var (name, left) in new[] { ("west", 500000.0), ("east", 500040.0), ("skipped", 500080.0) })
            {
                string path = Path.Combine(folder, name + ".tif");
                Dataset tile = OSGeo.GDAL.Gdal.GetDriverByName("GTiff").Create(path, 4, 3, 1, DataType.GDT_Float32, null);
                double[] geoTransform = { left, 10, 0, 4200000, 0, -10 };
                tile.SetGeoTransform(geoTransform);
                tile.GetRasterBand(1).WriteRaster(0, 0, 4, 3, new float[12], 4, 3, 0, 0);
                tile.Dispose();
                // The geotransform file the project keeps beside each image.
                ContourImporter.WriteGeoTransform(Path.ChangeExtension(path, ".vrt"), geoTransform);
                images.Add(path);
            }
            bool finished = false;
            var vm = new Mosaic_VM(images) { RequestFinish = () => finished = true };
            vm.Images.Last().Use = false;
            string output = Path.Combine(folder, "mosaic.tif");

            vm.Confirm(output);

            Dataset mosaic = OSGeo.GDAL.Gdal.Open(output, Access.GA_ReadOnly);
            Assert.Equal(8, mosaic.RasterXSize);
            Assert.Equal(3, mosaic.RasterYSize);
            mosaic.Dispose();
            Assert.Equal("500000", File.ReadLines(Path.ChangeExtension(output, ".vrt")).First());
            Assert.True(finished);
        }

        [Fact]
        public void ControlPointTransformationMovesTheSelectedEntities()
        {
            Database db = NewDrawing();
            ObjectId lineId = Add(db, new Line(new Point3d(0, 0, 0), new Point3d(10, 0, 0)));
            ObjectId otherId = Add(db, new Line(new Point3d(0, 0, 0), new Point3d(0, 5, 0)));
            bool closed = false;
            var vm = new CTRANS_New_VM(new ObjectIdCollection(new[] { lineId })) { CloseAction = () => closed = true };
            // Target = source turned a quarter turn, doubled and shifted by (100, 50).
            vm.GeodeticTransformedPoints.Add(new DatumPoint(1, 0, 0, 100, 50, false));
            vm.GeodeticTransformedPoints.Add(new DatumPoint(2, 10, 0, 100, 70, false));
            vm.GeodeticTransformedPoints.Add(new DatumPoint(3, 0, 10, 80, 50, false));

            CTRANS_New_VM.GetMyLatLong(vm);
            vm.Transform();

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var line = (Line)tr.GetObject(lineId, OpenMode.ForRead);
                Assert.True(line.StartPoint.IsEqualTo(new Point3d(100, 50, 0), new Tolerance(1e-6, 1e-6)), line.StartPoint.ToString());
                Assert.True(line.EndPoint.IsEqualTo(new Point3d(100, 70, 0), new Tolerance(1e-6, 1e-6)), line.EndPoint.ToString());
                Assert.Equal(new Point3d(0, 5, 0), ((Line)tr.GetObject(otherId, OpenMode.ForRead)).EndPoint);
            }
            Assert.True(closed);
        }
    }
}
