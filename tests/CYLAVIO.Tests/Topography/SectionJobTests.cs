// Tests of the jobs the section windows' buttons start, through the code each button calls, on a
// drawing of the host stand-in: the sections sampled on a surface (TCX_SP) and across contours
// (CXFC_SP). The section drawer (CrossSectionBuilder.DrawCrossSection) writes its extended data
// under hidden type codes, which the host refuses, so the sections' file is where their values
// show; the drawing stops there. (The CSV window's job, PlaceSectionsAtPick, compares the pick's
// status with a hidden number and ends after the pick; the volume window's job,
// ComputeCutFillVolumes, checks the licence itself and can't load under Mono; the points window's
// job, CreateXSectionsFromPoints, formats its first prompt through EntryPoint, which Mono can't
// load; the plan view's job, ExportProfile, is code written for its window alone.)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;
using LanlaZa.ApplicationServices;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.Topography
{
    [Collection("Console")]
    public class SectionJobTests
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

        private static Polyline Pline(double elevation, params double[] xy)
        {
            var pl = new Polyline();
            for (int i = 0; i < xy.Length; i += 2) pl.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            pl.Elevation = elevation;
            return pl;
        }

        private static List<T> Entities<T>(Database db) where T : Entity
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                return ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToList();
            }
        }

        /// <summary>The job runs on to the drawer, which stops at its hidden extended-data codes.</summary>
        private static void StopsInTheDrawer(Action job)
        {
            var stop = Assert.IsType<Teigha.Runtime.Exception>(Record.Exception(job));
            Assert.Contains("DrawCrossSection", stop.StackTrace);
            Assert.Equal("BadDxfSequence", stop.Message);
        }

        /// <summary>Offset, elevation, X and Y of each line of the sections' file (after its header).</summary>
        private static List<double[]> FileRows(string path) =>
            File.ReadAllLines(path).Skip(1).Select(l => l.Split(',')).Select(f => new[] { double.Parse(f[1].Replace("+000.000", "")), double.Parse(f[2]), double.Parse(f[3]), double.Parse(f[4]) }).ToList();

        [Fact]
        public void SurfaceWindowSectionsItsLinesOnTheChosenSurface()
        {
            Database db = NewDrawing();
            // A surface rising 0.5 per unit of X over 20 by 20, in two faces, a section line across
            // it and a text style for the sections.
            Point3d P(double x, double y) => new Point3d(x, y, 50 + 0.5 * x);
            var faces = new List<ObjectId>
            {
                Add(db, new Face(P(0, -10), P(20, -10), P(20, 10), true, true, true, true)),
                Add(db, new Face(P(0, -10), P(20, 10), P(0, 10), true, true, true, true)),
            };
            ObjectId textStyle;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var style = new TextStyleTableRecord { Name = "SectionText" };
                textStyle = ((TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForWrite)).Add(style);
                tr.AddNewlyCreatedDBObject(style, true);
                tr.Commit();
            }
            string file = Path.GetTempFileName();
            var vm = new XSEC_From_TIN_VM(new List<string> { "AL_1" }, new List<string> { "Ground" })
            {
                _TINIds = faces,
                _XSECLINEs = new List<XSECLINE> { new XSECLINE(new Point3d(2, 2, 0), new Point3d(18, 2, 0)) },
                ExportCSV = true,
                CSVposPath = file,
                TextStyle = "SectionText",
            };
            Console.SetIn(new StringReader("200,0\n"));
            StopsInTheDrawer(() => CrossSectionBuilder.ExportCrossSections(vm));
            // The line's end, its crossing of the faces' shared edge, its middle and its start, at
            // their plan places and heights on the surface.
            List<double[]> rows = FileRows(file).OrderBy(r => r[0]).ToList();
            Assert.Equal(new[] { (18.0, 2.0, 59.0), (12.0, 2.0, 56.0), (10.0, 2.0, 55.0), (2.0, 2.0, 51.0) }, rows.Select(r => (r[2], r[3], r[1])));
            // The drawer writes the sections' text in the style chosen.
            Assert.Equal(textStyle, TextStyleIds.XSEC_TS_TITLE_id);
        }

        [Fact]
        public void ContourWindowSectionsItsLinesAcrossTheContours()
        {
            Database db = NewDrawing();
            // Two contours crossing the section line, and an alignment (not a contour) crossing it too.
            Add(db, Pline(10, -50, 2, 50, 2));
            Add(db, Pline(20, -50, 6, 50, 6));
            Add(db, Pline(0, -50, 4, 50, 4), new TypedValue(1001, XdataApps.xdataAlignApp), new TypedValue(1000, "AL_1"));
            string file = Path.GetTempFileName();
            // The view model as the window makes it, past the alignments it is opened with (their
            // class holds a WPF brush, which Mono can't load).
            var vm = (XSEC_Cont_VM)FormatterServices.GetUninitializedObject(typeof(XSEC_Cont_VM));
            vm.XSEC_LINES = new List<XSECLINE> { new XSECLINE(new Point3d(0, 0, 0), new Point3d(0, 10, 0)) };
            vm.Ver_Scale = vm.Hor_Scale = 1;
            vm.IsChecked = true;
            vm.SavePath = file;
            Console.SetIn(new StringReader("200,0\n"));
            StopsInTheDrawer(() => CrossSectionBuilder.DrawCrossSections(vm));
            // Each crossing at its distance from the line's start, at the contour's elevation.
            List<double[]> rows = FileRows(file);
            Assert.Equal(new[] { 2.0, 6 }, rows.Select(r => r[0]));
            Assert.Equal(new[] { 10.0, 20 }, rows.Select(r => r[1]));
            Assert.Equal(new[] { 10.0, 20 }, Entities<Polyline>(db).Where(p => p.Elevation != 0).Select(p => p.Elevation));
        }
    }
}
