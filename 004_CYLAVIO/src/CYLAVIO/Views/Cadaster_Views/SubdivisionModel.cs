using System;
using System.Collections.ObjectModel;
using CYLAVIO.Models.Cadaster;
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
    }

    /// <summary>What is done with the area left over after the whole plots are cut.</summary>
    public enum ResidualMode { Separate, Split, Centre, Reduce, First, Last }
}
