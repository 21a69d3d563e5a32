// Tests of the rules the TIN, section-sheet and data-table jobs rest on: the surfaces and surface
// records a drawing lists, the layout and viewport set-up of a sheet, the drawing's data tables,
// and the command a double-clicked block opens.
using System;
using System.IO;
using System.Linq;
using CYLAVIO.Enums;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using CYLAVIO.Models.DataModel;
using CYLAVIO.Settings;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Helpers
{
    [Collection("Console")]
    public class TinLayoutTableRuleTests
    {
        private static void Add(Database db, Entity ent, params TypedValue[] xdata)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ms.AppendEntity(ent);
                tr.AddNewlyCreatedDBObject(ent, true);
                ent.XData = new ResultBuffer(xdata);
                tr.Commit();
            }
        }

        private static Face Tri(double z) => new Face(new Point3d(0, 0, z), new Point3d(1, 0, z), new Point3d(0, 1, z), new Point3d(0, 1, z), true, true, true, true);

        [Fact]
        public void TinSurfacesAndRecordsAreListed()
        {
            Console.SetOut(new StringWriter());
            Database db = Application.DocumentManager.Add("").Database;
            string app = XdataApps.xDataTinApp;
            // Each surface is listed once, with the range its extended data carries; faces tagged
            // in another layout (a guid in place of the range) are not surfaces.
            Add(db, Tri(1), new TypedValue(1001, app), new TypedValue(1000, "North"), new TypedValue(1040, 10.5), new TypedValue(1040, 20.25));
            Add(db, Tri(2), new TypedValue(1001, app), new TypedValue(1000, "North"), new TypedValue(1040, 10.5), new TypedValue(1040, 20.25));
            Add(db, Tri(3), new TypedValue(1001, app), new TypedValue(1000, "South"), new TypedValue(1040, -3.0), new TypedValue(1040, 4.0));
            Add(db, Tri(4), new TypedValue(1001, app), new TypedValue(1000, "Old"), new TypedValue(1000, "a-guid"), new TypedValue(1000, "x"));
            Assert.Equal(new[] { ("North", 10.5, 20.25), ("South", -3.0, 4.0) }, TinMetadataHelper.ListTinMetadata());

            // Surface records read back as stored; storing under the same guid replaces the record,
            // and the commands' save puts a record read by guid back in its place.
            Assert.Empty(TinMetadataHelper.GetAllTinMetadata());
            TinMetadataHelper.StoreTINMetadata("g1", "North", "L1", 10.5, 20.25, 7, 9, new Point3d(0, 0, 10.5), new Point3d(5, 6, 20.25), 30, 1, 5, 2);
            TinMetadataHelper.StoreTINMetadata("g2", "South", "L2", -3, 4, 1, 3, new Point3d(), new Point3d(1, 1, 4), 0.5, 0, 0, 0);
            var meta = TinMetadataHelper.ReadTINMetadata("g1");
            Assert.Equal(("g1", "North", "L1", 10.5, 20.25, 7, 9), (meta.Guid, meta.Name, meta.LayerName, meta.MinZ, meta.MaxZ, meta.NumTriangles, meta.NumPoints));
            Assert.Equal((new Point3d(5, 6, 20.25), 30.0, 5, 2), (meta.MaxPoint, meta.Area, meta.NumClasses, meta.ColorRampId));
            meta.MinZ += 1;
            global::Singletons.StaticHolder094.Save("g1", meta);
            Assert.Equal(new[] { ("g1", 11.5), ("g2", -3.0) }, TinMetadataHelper.GetAllTinMetadata().Select(m => (m.Guid, m.MinZ)));
            Assert.Null(TinMetadataHelper.ReadTINMetadata("g3"));
        }

        [Fact]
        public void SheetLayoutsGetPaperAndAFittedViewport()
        {
            Console.SetOut(new StringWriter());
            Database db = Application.DocumentManager.Add("").Database;
            LayoutManager lm = LayoutManager.Current;
            ObjectId id = lm.CreateAndMakeLayoutCurrent("Sheet", true);
            Assert.Equal("Sheet", lm.CurrentLayout);
            Assert.Equal(id, lm.CreateAndMakeLayoutCurrent("Sheet", false));

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var layout = (Layout)tr.GetObject(id, OpenMode.ForRead);
                layout.SetPlotSettings("ISO_A3_(420.00_x_297.00_MM)", "mono.ctb", "DWG To PDF.pc3");
                Assert.Equal(("DWG To PDF.pc3", "mono.ctb"), (layout.PlotConfigurationName, layout.CurrentStyleSheet));
                Extents2d paper = layout.GetMaximumExtents();
                Assert.Equal(new Point2d(420, 297), paper.MaxPoint);

                // The viewport is made once; the same number finds it again. It covers the paper
                // times the factor and shows the model extents whole (here they are wider than the viewport).
                Viewport first = null;
                layout.ApplyToViewport(tr, 1, vp =>
                {
                    first = vp;
                    vp.ResizeViewport(paper, 0.5);
                    vp.FitContentToViewport(new Extents3d(new Point3d(0, 0, 0), new Point3d(1000, 100, 0)), 1.1);
                });
                layout.ApplyToViewport(tr, 1, vp => Assert.Same(first, vp));
                Assert.Single(layout.GetViewports().Cast<ObjectId>());
                Assert.Equal((new Point3d(210, 148.5, 0), 210.0, 148.5), (first.CenterPoint, first.Width, first.Height));
                Assert.Equal(new Point2d(500, 50), first.ViewCenter);
                Assert.Equal(1000 * 148.5 / 210 * 1.1, first.ViewHeight, 9);
                tr.Commit();
            }
        }

        [Fact]
        public void DataTablesAreStoredRenamedAndEdited()
        {
            Console.SetOut(new StringWriter());
            Document doc = Application.DocumentManager.Add("");
            var table = new SP_DataTable { Name = "Parcels" };
            table.Fields.Add(new SP_Field { Name = "Owner", FieldType = FieldDataType.Text, DefaultValue = "-" });
            doc.StoreTableInXRecord(table);
            doc.StoreTableInXRecord(new SP_DataTable { Name = "Empty" });

            // Tables without fields are not listed; a stored table reads back by name.
            Assert.Equal(new[] { "Parcels" }, doc.RetrieveTablesFromXRecord().Select(t => t.Name));
            Assert.Equal("-", doc.RetrieveTableFromXRecord("Parcels").Fields[0].DefaultValue);

            Assert.True(doc.AddFieldToTableInXRecord("Parcels", "Area", FieldDataType.Decimal, "0"));
            Assert.False(doc.AddFieldToTableInXRecord("Nothing", "Area", FieldDataType.Decimal, "0"));
            Assert.Equal("Lots", doc.RenameTableInXRecord("Parcels", "Lots").Name);
            Assert.Null(doc.RetrieveTableFromXRecord("Parcels"));
            Assert.True(doc.DeleteFieldFromTableInXRecord("Lots", "Owner"));
            Assert.False(doc.DeleteFieldFromTableInXRecord("Lots", "Owner"));
            var lots = doc.RetrieveTableFromXRecord("Lots");
            Assert.Equal(("Lots", "Area", FieldDataType.Decimal), (lots.Name, lots.Fields.Single().Name, lots.Fields.Single().FieldType));
            Assert.True(doc.DeleteTableFromXRecord("Lots"));
            Assert.False(doc.DeleteTableFromXRecord("Lots"));
        }
        [Fact]
        public void DoubleClickedBlocksMapToTheirCommandsByName()
        {
            Console.SetOut(new StringWriter());
            Database db = Application.DocumentManager.Add("").Database;
            ObjectId Insert(string blockName)
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    var def = new BlockTableRecord { Name = blockName };
                    ObjectId defId = bt.Add(def);
                    tr.AddNewlyCreatedDBObject(def, true);
                    var br = new BlockReference(Point3d.Origin, defId);
                    var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                    ObjectId id = ms.AppendEntity(br);
                    tr.AddNewlyCreatedDBObject(br, true);
                    tr.Commit();
                    return id;
                }
            }
            // The key is the block name's second piece, between the first '_' and a '('.
            var mappers = CYLAVIO.DoubleClickHandler.CustomCommandsFactory.CreateDefaultCustomCommandMappers();
            Assert.Equal("CYLAVIO_SUITE_OPEN_FIRELINES", mappers.getclass(Insert("X_FIRELINE(2)")));
            Assert.Equal("CYLAVIO_SUITE_OPEN_LINECOLORS", mappers.getclass(Insert("Z_LINECOLOR")));
            Assert.Null(mappers.getclass(Insert("PLAIN")));
            Assert.Null(mappers.getclass(Insert("A_OTHER")));
        }
    }
}
