using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CYLAVIO.Models.Cadaster;
using LanlaZa.ApplicationServices;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Views.Cadaster_Views
{
    public class SubdivisionModel
    {
        public SubdivisionModel(SP_Polyline right, SP_Polyline left, SP_Polyline ppl, Point3d basePoint)
        {
            Right = right; Left = left; Ppl = ppl; BasePoint = basePoint;
            RightTotalArea = right.getArea(); LeftTotalArea = left.getArea();
            LP_Plots = new ObservableCollection<AreaUnit>(); LS_Plots = new ObservableCollection<AreaUnit>();
        }
        public Point3d BasePoint { get; set; }
        public Action CloseAction { get; set; }
        public bool IsLeftArea { get; set; }
        public bool IsLeftList { get; set; }
        public bool IsLeftPlots { get; set; }
        public bool IsLeftSide { get; set; }
        public bool IsRightArea { get; set; }
        public bool IsRightList { get; set; }
        public bool IsRightPlots { get; set; }
        public bool IsRightSide { get; set; }
        public ObservableCollection<AreaUnit> LP_Plots { get; set; }
        public ObservableCollection<AreaUnit> LS_Plots { get; set; }
        public double LT_Area_R { get; set; }
        public double LT_Area_T { get; set; }
        public SP_Polyline Left { get; set; }
        public int LeftAreaPlots { get; set; }
        public double LeftPlotArea { get; set; }
        public int LeftPlots { get; set; }
        public double LeftResidual { get; set; }
        public ResidualMode LeftResidualMode { get; set; }
        public double LeftTotalArea { get; set; }
        public SP_Polyline Ppl { get; set; }
        public double RT_Area_R { get; set; }
        public double RT_Area_T { get; set; }
        public SP_Polyline Right { get; set; }
        public int RightAreaPlots { get; set; }
        public double RightPlotArea { get; set; }
        public int RightPlots { get; set; }
        public int RightResidual { get; set; }
        public ResidualMode RightResidualMode { get; set; }
        public double RightTotalArea { get; set; }

        /// <summary>
        /// OK: the cuts of each side ticked, as the preview shows them, drawn into model space for
        /// good; then the window closes.
        /// </summary>
        public ICommand OkCommand => new RelayCommand(o => Subdivide());

        public void Subdivide()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Point3d POPT = new Point3d(BasePoint.X, BasePoint.Y, 0);
            using (doc.LockDocument())
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                List<SP_Polyline> ppl = new List<SP_Polyline>();
                if (IsLeftSide) ppl.AddRange(SplitLeft(POPT));
                if (IsRightSide) ppl.AddRange(SplitRight(POPT));
                foreach (SP_Polyline Entry in ppl)
                {
                    Polyline PLY = Entry.getPolyline(true);
                    btr.AppendEntity(PLY);
                    trans.AddNewlyCreatedDBObject(PLY, true);
                }
                trans.Commit();
            }
            CloseAction?.Invoke();
        }

        /// <summary>The cuts of the left side in the mode chosen (the preview and OK share them);
        /// POPT is the base point the cuts are measured from.</summary>
        public List<SP_Polyline> SplitLeft(Point3d POPT)
        {
            var ppl = new List<SP_Polyline>();
            if (IsLeftPlots)
            {
                // Equal plots: n plots need only n - 1 cut areas; the last plot
                // takes what remains. Example: total 1000, n = 4 gives cuts of
                // 250, 250, 250. n = 0 makes the quotient infinite and the loop
                // adds nothing.
                var n = LeftPlots;
                var ll = LeftTotalArea / n;
                var a = new List<double>();
                for (var nn = 0; nn < n - 1; nn++)
                    a.Add(ll);
                ppl = PolylineCutter.SplitPolyline(Left, Ppl, a, POPT, 0);
            }
            else if (IsLeftArea)
            {
                List<double> areas = new List<double>();
                // Each residual mode turns plot area and residual into a cut list.
                // The model supplies LeftAreaPlots and LeftResidual, the whole plots
                // of the area typed and what is left over, and no branch runs when
                // the mode matches none listed.
                LeftAreaPlots = (int)(LeftTotalArea / LeftPlotArea);
                LeftResidual = LeftTotalArea - LeftAreaPlots * LeftPlotArea;
                if (LeftResidualMode == ResidualMode.Separate)
                {
                    for (var nn = 0; nn < LeftAreaPlots; nn++)
                        areas.Add(LeftPlotArea);
                    // As on the right: with no residual the last cut is dropped, the
                    // remaining piece being a full plot already.
                    if (LeftResidual == 0) areas.RemoveAt(areas.Count - 1);
                    ppl = PolylineCutter.SplitPolyline(Left, Ppl, areas, POPT, 0);
                }
                else if (LeftResidualMode == ResidualMode.Split)
                {
                    // Split: half the residual goes to the first cut, and the loop
                    // stops one short so the remaining half stays with the last
                    // piece. Example: plot 200, residual 50, 5 plots gives 225,
                    // 200, 200, 200.
                    areas.Add(LeftResidual / 2 + LeftPlotArea);
                    for (var nn = 1; nn < LeftAreaPlots - 1; nn++)
                        areas.Add(LeftPlotArea);
                    ppl = PolylineCutter.SplitPolyline(Left, Ppl, areas, POPT, 0);
                }
                else if (LeftResidualMode == ResidualMode.Centre)
                {
                    areas.Add(LeftResidual / 2 + LeftPlotArea);
                    for (var nn = 1; nn < LeftAreaPlots - 1; nn++)
                        areas.Add(LeftPlotArea);
                    ppl = PolylineCutter.SplitPolyline(Left, Ppl, areas, POPT, 0);
                }
                else if (LeftResidualMode == ResidualMode.Reduce)
                {
                    // Reduce: the first cut is the average of plot area and
                    // residual. Example: plot 200, residual 50 gives reduction 75
                    // and a first cut of 125, followed by LeftAreaPlots - 1 full
                    // cuts.
                    var reduction = (LeftPlotArea - LeftResidual) / 2;
                    areas.Add(LeftPlotArea - reduction);
                    for (var nn = 1; nn < LeftAreaPlots; nn++)
                        areas.Add(LeftPlotArea);
                    ppl = PolylineCutter.SplitPolyline(Left, Ppl, areas, POPT, 0);
                }
                else if (LeftResidualMode == ResidualMode.First)
                {
                    // First: the whole residual joins the first plot. Example:
                    // plot 200, residual 50 gives 250, then full plots, ending one
                    // short so the last piece closes the parcel.
                    areas.Add(LeftResidual + LeftPlotArea);
                    for (var nn = 1; nn < LeftAreaPlots - 1; nn++)
                        areas.Add(LeftPlotArea);
                    ppl = PolylineCutter.SplitPolyline(Left, Ppl, areas, POPT, 0);
                }
                else if (LeftResidualMode == ResidualMode.Last)
                {
                    for (var nn = 0; nn < LeftAreaPlots; nn++)
                        areas.Add(LeftPlotArea);
                    ppl = PolylineCutter.SplitPolyline(Left, Ppl, areas, POPT, 0);
                }
            }
            // This is a separate if, not else-if, so list mode is checked
            // regardless of the branches above. The radio group leaves only one
            // mode on, so only one of them normally fills ppl.
            if (IsLeftList)
            {
                var L = new List<double>();
                foreach (AreaUnit the in LP_Plots)
                {
                    L.Add(the.Area);
                }
                // An empty list leaves ppl empty, so nothing is drawn for this
                // side.
                if (L.Count > 0)
                    ppl = PolylineCutter.SplitPolyline(Left, Ppl, L, POPT, 0);
            }
            return ppl;
        }

        /// <summary>The cuts of the right side in the mode chosen.</summary>
        public List<SP_Polyline> SplitRight(Point3d POPT)
        {
            var ppl = new List<SP_Polyline>();
            if (IsRightPlots)
            {
                var n = RightPlots;
                var ll = RightTotalArea / n;
                var a = new List<double>();
                for (var nn = 0; nn < n - 1; nn++)
                    a.Add(ll);
                ppl = PolylineCutter.SplitPolyline(Right, Ppl, a, POPT, 0);
            }
            else if (IsRightArea)
            {
                List<double> areas = new List<double>();
                RightAreaPlots = (int)(RightTotalArea / RightPlotArea);
                RightResidual = (int)(RightTotalArea - RightAreaPlots * RightPlotArea);
                if (RightResidualMode == ResidualMode.Separate)
                {
                    for (var nn = 0; nn < RightAreaPlots; nn++)
                        areas.Add(RightPlotArea);
                    // With no residual the last full-area cut is dropped, because
                    // the remaining piece already equals a full plot. This throws
                    // if RightAreaPlots is 0, since areas is then empty.
                    if (RightResidual == 0) areas.RemoveAt(areas.Count - 1);
                    ppl = PolylineCutter.SplitPolyline(Right, Ppl, areas, POPT, 0);
                }
                else if (RightResidualMode == ResidualMode.Split)
                {
                    areas.Add(RightResidual / 2 + RightPlotArea);
                    for (var nn = 1; nn < RightAreaPlots - 1; nn++)
                        areas.Add(RightPlotArea);
                    ppl = PolylineCutter.SplitPolyline(Right, Ppl, areas, POPT, 0);
                }
                else if (RightResidualMode == ResidualMode.Reduce)
                {
                    var reduction = (RightPlotArea - RightResidual) / 2;
                    areas.Add(RightPlotArea - reduction);
                    for (var nn = 1; nn < RightAreaPlots; nn++)
                        areas.Add(RightPlotArea);
                    ppl = PolylineCutter.SplitPolyline(Right, Ppl, areas, POPT, 0);
                }
                else if (RightResidualMode == ResidualMode.First)
                {
                    areas.Add(RightResidual + RightPlotArea);
                    for (var nn = 1; nn < RightAreaPlots - 1; nn++)
                        areas.Add(RightPlotArea);
                    ppl = PolylineCutter.SplitPolyline(Right, Ppl, areas, POPT, 0);
                }
                else if (RightResidualMode == ResidualMode.Last)
                {
                    for (var nn = 0; nn < RightAreaPlots; nn++)
                        areas.Add(RightPlotArea);
                    // Last: the residual is added to a trailing extra cut of plot
                    // area plus residual, after all the full plots.
                    areas.Add(RightResidual + RightPlotArea);
                    ppl = PolylineCutter.SplitPolyline(Right, Ppl, areas, POPT, 0);
                }
            }
            if (IsRightList)
            {
                var L = new List<double>();
                foreach (AreaUnit the in LS_Plots)
                {
                    L.Add(the.Area);
                }
                // On the right, RT_Area_T holds the remainder of the total after
                // the list; when it is exactly 0 the last entry is dropped because
                // the final piece is implied. This throws on an empty list.
                if (RT_Area_T == 0) L.RemoveAt(L.Count - 1);
                if (L.Count > 0)
                    ppl = PolylineCutter.SplitPolyline(Right, Ppl, L, POPT, 0);
            }
            return ppl;
        }
    }

    /// <summary>What is done with the area left over after the whole plots are cut.</summary>
    public enum ResidualMode { Separate, Split, Centre, Reduce, First, Last }
}
