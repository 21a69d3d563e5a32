// Tests of the atlas jobs the atlas windows start: the sheets laid along a path (DDL_SP's OK), a
// layout per chosen sheet (SATL_SP's Apply, SDDL_SP's Create) and the atlas's layouts plotted into
// one PDF (CPDF_SP's Export). The windows can't open under Mono, so each test runs what the button
// runs with the values the window gathers. (ATL_SP's OK, SheetGridBuilder.DrawAtlasSheets, first
// registers the atlas application, whose name the hidden string table leaves empty and the drawing
// refuses.)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cartography_VMs;
using CYLAVIO.Views.Cartography_Views;
using Singletons;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Application = LanlaZa.ApplicationServices.Application;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Cartography
{
    [Collection("Console")]
    public class AtlasJobTests
    {
        private static Database NewDrawing()
        {
            Console.SetOut(new StringWriter());
            return Application.DocumentManager.Add("").Database;
        }

        private static ObjectId Add(Database db, Entity ent, params TypedValue[] xdata)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ObjectId id = ms.AppendEntity(ent);
                tr.AddNewlyCreatedDBObject(ent, true);
                if (xdata.Length > 0) ent.XData = new ResultBuffer(xdata);
                tr.Commit();
                return id;
            }
        }

        private static Polyline Rectangle(double x, double y, double w, double h)
        {
            var pl = new Polyline();
            foreach (var p in new[] { new Point2d(x, y), new Point2d(x + w, y), new Point2d(x + w, y + h), new Point2d(x, y + h) })
                pl.AddVertexAt(pl.NumberOfVertices, p, 0, 0, 0);
            pl.Closed = true;
            return pl;
        }

        private static bool Erased(ObjectId id) => id.IsErased;

        private static bool HasLayer(Database db, string name)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
                return ((LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead)).Has(name);
        }

        [Fact]
        public void AlignOkReplacesTheAlignSheetsAlongThePickedPath()
        {
            Database db = NewDrawing();
            var path = new Polyline();
            path.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            path.AddVertexAt(1, new Point2d(300, 0), 0, 0, 0);
            ObjectId pathId = Add(db, path);
            ObjectId old = Add(db, Rectangle(0, -10, 100, 20), new TypedValue(1001, XdataApps.AlignAtlasAppName), new TypedValue(1000, "Road"));
            ObjectId other = Add(db, Rectangle(100, -10, 100, 20), new TypedValue(1001, XdataApps.AlignAtlasAppName), new TypedValue(1000, "River"));

            // What the window gathers: the name, the path picked with the entity button, and from
            // the viewport pick its view height, width, scale and the colour.
            var vm = new DdAlignVM(new List<string> { "Layout1" }, new List<string>()) { Name = "Road", PolylineId = pathId, Lenght = 20, Width = 100, Scale = 1, Color = Color.FromColorIndex(ColorMethod.ByAci, 2) };
            SheetAligner.AlignSheets(vm);

            // (The frame size is the view over a hidden paper-to-drawing factor: the stand-in's
            // empty number table lays out no new frames.)
            Assert.True(Erased(old));
            Assert.False(Erased(other));
            Assert.True(HasLayer(db, "Road"));
            Assert.True(HasLayer(db, Layers.SheetsLayer));
        }

        [Fact]
        public void AtlasSheetsApplyGivesEachCheckedSheetItsTaggedLayout()
        {
            Database db = NewDrawing();
            // Two sheets of 200 x 100 drawn at 1:500 for the atlas, one of another atlas.
            foreach (var (x, name) in new[] { (0.0, "North"), (200.0, "North"), (400.0, "South") })
                Add(db, Rectangle(x, 0, 200, 100), new TypedValue(1001, XdataApps.AtlasAppName), new TypedValue(1000, name), new TypedValue(1040, 500.0), new TypedValue(1000, "Layout1"));

            var vm = new AtlasSheetsViewModel(new List<string> { "North", "South" });
            bool closed = false;
            vm.CloseAction = () => closed = true;
            Assert.Equal(2, vm.cartoSheets.Count);
            vm.cartoSheets[1].IsChecked = true;
            vm.ApplyCommand.Execute(null);

            Assert.True(closed);
            Assert.False(LayoutManager.Current.LayoutExists("North_1"));
            ObjectId layoutId = LayoutManager.Current.GetLayoutId("North_2");
            Assert.False(layoutId.IsNull);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var layout = (Layout)tr.GetObject(layoutId, OpenMode.ForRead);
                TypedValue[] tag = layout.GetXDataForApplication(XdataApps.AtlasAppName).AsArray();
                Assert.Equal("North", tag[1].Value);
                // The page is the sheet at 2 paper units per drawing unit (1000 / 500), showing
                // the sheet's centre.
                var vp = (Viewport)tr.GetObject(layout.GetViewports()[0], OpenMode.ForRead);
                Assert.Equal(400, vp.Width, 9);
                Assert.Equal(200, vp.Height, 9);
                Assert.Equal(2, vp.CustomScale, 9);
                Assert.Equal(new Point2d(300, 50), vp.ViewCenter);
            }
        }

        [Fact]
        public void AlignAtlasCreateGivesEachCheckedSheetItsTaggedLayout()
        {
            Database db = NewDrawing();
            // Frames of 200 x 100 the align command laid out, each with its number text, and one
            // frame of another align atlas.
            foreach (var (x, name) in new[] { (0.0, "Route"), (200.0, "Route"), (400.0, "Canal") })
            {
                var tag = new[] { new TypedValue(1001, XdataApps.AlignAtlasAppName), new TypedValue(1000, name), new TypedValue(1000, ""), new TypedValue(1000, "") };
                Add(db, Rectangle(x, 0, 200, 100), tag);
                Add(db, new DBText { TextString = "1", Position = new Point3d(x + 100, 50, 0) }, tag);
            }

            var vm = new CreateAlignAtlasSheets_VM(new List<string> { "Route", "Canal" }) { DataDrivenScale = 500 };
            bool closed = false;
            vm.ViewCallback = () => closed = true;
            Assert.Equal(2, vm.AlignSheets.Count);
            vm.AlignSheets[1].isSelected = true;
            vm.CreateCommand.Execute(null);

            Assert.True(closed);
            Assert.False(LayoutManager.Current.LayoutExists("Route_1"));
            ObjectId layoutId = LayoutManager.Current.GetLayoutId("Route_2");
            Assert.False(layoutId.IsNull);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The tag as the PDF export and SheetAligner.ReadLayoutTag read it back: the align
                // atlas app, then the atlas name. (ReadLayoutTag's index and match flag are hidden
                // numbers, 0 here, so its own answer can't be asserted.)
                var layout = (Layout)tr.GetObject(layoutId, OpenMode.ForRead);
                TypedValue[] tag = layout.GetXDataForApplication(XdataApps.AlignAtlasAppName).AsArray();
                Assert.Equal("Route", tag[1].Value);
                // The page is the sheet at 2 paper units per drawing unit (1000 / 500).
                var vp = (Viewport)tr.GetObject(layout.GetViewports()[0], OpenMode.ForRead);
                Assert.Equal(400, vp.Width, 9);
                Assert.Equal(2, vp.CustomScale, 9);
                Assert.Equal(new Point2d(300, 50), vp.ViewCenter);
            }
        }

        private static Control Find(Control parent, Func<Control, bool> match)
        {
            if (match(parent)) return parent;
            foreach (Control child in parent.Controls)
            {
                Control found = Find(child, match);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Answers the next save dialog as a user would: types the path and presses Save.</summary>
        private static Timer AnswerSaveDialog(string path)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in new ArrayList(System.Windows.Forms.Application.OpenForms))
                {
                    var name = Find(form, c => c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown);
                    var save = Find(form, c => c is Button && c.Text.Replace("&", "") == "Save") as Button;
                    if (name == null || save == null) continue;
                    timer.Stop();
                    name.Text = path;
                    save.PerformClick();
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void AtlasPdfExportPlotsEveryLayoutOfTheAtlasIntoOneFile()
        {
            Database db = NewDrawing();
            // The plug-in's folder for the pages plotted one by one, made when it is installed.
            Directory.CreateDirectory(Paths.tempLegendPath);
            // Layouts of the atlas, as its Apply tags them, and one of no atlas.
            foreach (string name in new[] { "North_1", "North_2", "Plan" })
            {
                ObjectId id = LayoutManager.Current.CreateLayout(name);
                if (name == "Plan") continue;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var layout = (Layout)tr.GetObject(id, OpenMode.ForWrite);
                    layout.XData = new ResultBuffer(new TypedValue(1001, XdataApps.AtlasAppName), new TypedValue(1000, "North"));
                    tr.Commit();
                }
            }
            string pdf = Path.Combine(Path.GetTempPath(), "cylavio-atlas-" + Guid.NewGuid().ToString("N") + ".pdf");

            var vm = new CreateAtlasPDF_VM(new List<(string, bool)> { ("North", false) });
            bool closed = false;
            vm.CloseAction = () => closed = true;
            using (AnswerSaveDialog(pdf))
                vm.ExportCommand.Execute(null);

            Assert.True(closed);
            var reader = new iTextSharp.text.pdf.PdfReader(pdf);
            try
            {
                // One A4 landscape page per layout of the atlas.
                Assert.Equal(2, reader.NumberOfPages);
                Assert.Equal(297 / 25.4 * 72, reader.GetPageSize(2).Width, 1);
                Assert.Equal(210 / 25.4 * 72, reader.GetPageSize(2).Height, 1);
            }
            finally
            {
                reader.Close();
                File.Delete(pdf);
            }
        }
    }
}
