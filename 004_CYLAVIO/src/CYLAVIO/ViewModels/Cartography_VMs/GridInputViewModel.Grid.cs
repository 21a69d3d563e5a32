// The grid dialog's members its view model and window call and no file holds, written from their
// calls: the option tiles, the edit constructor, the interval in degrees, minutes and seconds, and
// the grid itself (lines at the spacing from the projection's false origin, labelled, in a block
// whose reference carries the settings as "key:value" xdata, the form ProjectionTool reads back).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using CYLAVIO.Models;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class GridOption
    {
        public string Appearance { get; set; }
        public string Style { get; set; }
        public ImageSource Image { get; set; }
    }

    public partial class GridInputViewModel
    {
        // The style images are looked for here; the project ships none.
        private const string AssetsFolder = "Assets\\";

        public int LatParallelDeg { get; set; }
        public int LatParallelMin { get; set; }
        public int LatParallelSec { get; set; }
        public int LonParallelDeg { get; set; }
        public int LonParallelMin { get; set; }
        public int LonParallelSec { get; set; }

        /// <summary>Edits a grid: its corners and spacings come from the xdata of its reference.</summary>
        public GridInputViewModel(Dictionary<string, string> xData, Projection prj, UnitLANNODEX lannodex, ObjectId id)
            : this(ReadPoint(xData, "FirstCorner"), ReadPoint(xData, "SecondCorner"), prj, lannodex)
        {
            _id = id;
            if (xData.TryGetValue("XAxisSpacing", out string x)) XAxisSpacing = double.Parse(x, CultureInfo.InvariantCulture);
            if (xData.TryGetValue("YAxisSpacing", out string y)) YAxisSpacing = double.Parse(y, CultureInfo.InvariantCulture);
        }

        private static Point3d ReadPoint(Dictionary<string, string> xData, string key)
        {
            if (!xData.TryGetValue(key, out string text)) return Point3d.Origin;
            string[] xy = text.Split(',');
            return new Point3d(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture), 0);
        }

        public void SelectOption(GridOption option) => SelectedOption = option;

        /// <summary>Whole degrees, whole minutes and whole seconds of an angle in decimal degrees.</summary>
        public static (int, int, int) DecimalConvert(double degrees)
        {
            int d = (int)degrees;
            double minutes = (degrees - d) * 60;
            int m = (int)minutes;
            return (d, m, (int)((minutes - m) * 60));
        }

        private UnitLANNODEX? _units;
        /// <summary>The unit the spacings are given in; the drawing's unit until set.</summary>
        public UnitLANNODEX Units
        {
            get => _units ?? LANNODEX;
            set => _units = value;
        }

        /// <summary>Turns the spacings from the given unit into the drawing's unit.</summary>
        public void UnitConversion(UnitLANNODEX unit)
        {
            double factor = unit.LANNODEX / LANNODEX.LANNODEX;
            XAxisSpacing *= factor;
            YAxisSpacing *= factor;
            Units = LANNODEX;
        }

        /// <summary>The corners span an area, the spacings are finite and above zero, and a grid
        /// being edited (an id other than model space's) still stands.</summary>
        public bool CheckDimensions(ObjectId id, ObjectId modelSpaceId)
        {
            if (id != modelSpaceId && (id.IsNull || id.IsErased)) return false;
            return FirstCorner.X != SecondCorner.X && FirstCorner.Y != SecondCorner.Y
                && XAxisSpacing > 0 && YAxisSpacing > 0 && !double.IsInfinity(XAxisSpacing) && !double.IsInfinity(YAxisSpacing);
        }

        /// <summary>Draws the frame, the grid lines at every multiple of the spacing from the false
        /// origin inside it, and their eastings and northings, as a block; a grid being edited is
        /// replaced.</summary>
        public void DefineNewGrid(ObjectId id)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            double left = Math.Min(FirstCorner.X, SecondCorner.X), right = Math.Max(FirstCorner.X, SecondCorner.X);
            double bottom = Math.Min(FirstCorner.Y, SecondCorner.Y), top = Math.Max(FirstCorner.Y, SecondCorner.Y);
            string format = "F" + DecimalPrecision;
            var entities = new List<Entity>();
            entities.Add(new Line(new Point3d(left, bottom, 0), new Point3d(right, bottom, 0)));
            entities.Add(new Line(new Point3d(right, bottom, 0), new Point3d(right, top, 0)));
            entities.Add(new Line(new Point3d(right, top, 0), new Point3d(left, top, 0)));
            entities.Add(new Line(new Point3d(left, top, 0), new Point3d(left, bottom, 0)));
            for (double x = Projection.FalseEasting + Math.Ceiling((left - Projection.FalseEasting) / XAxisSpacing) * XAxisSpacing; x <= right; x += XAxisSpacing)
            {
                entities.Add(new Line(new Point3d(x, bottom, 0), new Point3d(x, top, 0)));
                entities.Add(new DBText { Position = new Point3d(x, bottom - TextHeight * 1.5, 0), Height = TextHeight, TextString = EastingPrefix + x.ToString(format, CultureInfo.InvariantCulture) + EastingSuffix });
            }
            for (double y = Projection.FalseNorthing + Math.Ceiling((bottom - Projection.FalseNorthing) / YAxisSpacing) * YAxisSpacing; y <= top; y += YAxisSpacing)
            {
                entities.Add(new Line(new Point3d(left, y, 0), new Point3d(right, y, 0)));
                entities.Add(new DBText { Position = new Point3d(left, y, 0), Height = TextHeight, HorizontalMode = TextHorizontalMode.TextRight, AlignmentPoint = new Point3d(left - TextHeight, y, 0), TextString = NorthingPrefix + y.ToString(format, CultureInfo.InvariantCulture) + NorthingSuffix });
            }
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                if (id != SymbolUtilityServices.GetBlockModelSpaceId(db))
                    tr.GetObject(id, OpenMode.ForWrite).Erase();
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                int n = 1;
                while (bt.Has("Grid_" + n)) n++;
                var block = new BlockTableRecord { Name = "Grid_" + n };
                ObjectId blockId = bt.Add(block);
                tr.AddNewlyCreatedDBObject(block, true);
                foreach (Entity entity in entities)
                {
                    block.AppendEntity(entity);
                    tr.AddNewlyCreatedDBObject(entity, true);
                }
                var space = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                var reference = new BlockReference(Point3d.Origin, blockId);
                Id = space.AppendEntity(reference);
                tr.AddNewlyCreatedDBObject(reference, true);
                reference.XData = new ResultBuffer(
                    new TypedValue((int)DxfCode.ExtendedDataRegAppName, Settings.XdataApps.carto_GRID_XDataAppName),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, "FirstCorner:" + FirstCorner.X.ToString(CultureInfo.InvariantCulture) + "," + FirstCorner.Y.ToString(CultureInfo.InvariantCulture)),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, "SecondCorner:" + SecondCorner.X.ToString(CultureInfo.InvariantCulture) + "," + SecondCorner.Y.ToString(CultureInfo.InvariantCulture)),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, "XAxisSpacing:" + XAxisSpacing.ToString(CultureInfo.InvariantCulture)),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, "YAxisSpacing:" + YAxisSpacing.ToString(CultureInfo.InvariantCulture)));
                tr.Commit();
            }
        }
    }
}
