// The scale bar's entities, which InsertScaleBar and BuildScaleBarEntities (SymbolPlacer.4) take
// from a CreateScaleBarEntities that no file holds, written from those calls and the bar's
// settings in its view model.
using System.Collections.Generic;
using System.Globalization;
using CYLAVIO.ViewModels.Cartography_VMs;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class SymbolPlacer
    {
        /// <summary>The bar from its view model; labels below the bar when its location is the
        /// second one offered.</summary>
        public static List<Entity> CreateScaleBarEntities(Point3d basePoint, ScaleBarVM scaleBar, bool withLabels)
        {
            return CreateScaleBarEntities(basePoint, scaleBar.SegmentCount, scaleBar.UnitLength, scaleBar.ScaleFactor, scaleBar.BarHeight, scaleBar.TextHeight, scaleBar.selectedUnit, scaleBar.selectedLocation == scaleBar.locations[1], withLabels);
        }

        /// <summary>
        /// segmentCount segments of unitLength (drawn scaleFactor times as long) from the base
        /// point along X, every other one barHeight wide; with labels, the distance at each
        /// division, the last one followed by the unit, textHeight high and centred above (or
        /// below) the bar.
        /// </summary>
        public static List<Entity> CreateScaleBarEntities(Point3d basePoint, int segmentCount, double unitLength, double scaleFactor, double barHeight, double textHeight, string unit, bool labelsBelow, bool withLabels)
        {
            var entities = new List<Entity>();
            double drawnLength = unitLength * scaleFactor;
            for (int i = 0; i < segmentCount; i++)
            {
                Point3d start = basePoint + Vector3d.XAxis * (i * drawnLength);
                entities.Add(CreateSegmentPolyline(start, start + Vector3d.XAxis * drawnLength, i % 2 == 0 ? barHeight : 0));
            }
            if (!withLabels) return entities;
            double offset = labelsBelow ? -(barHeight + textHeight) : barHeight;
            for (int i = 0; i <= segmentCount; i++)
            {
                Point3d at = basePoint + Vector3d.XAxis * (i * drawnLength) + Vector3d.YAxis * offset;
                string text = (i * unitLength).ToString(CultureInfo.InvariantCulture) + (i == segmentCount ? " " + unit : "");
                entities.Add(new DBText { TextString = text, Height = textHeight, TextStyleId = CYLAVIO.Settings.TextStyleIds.SCALEBAR_TS_Id, HorizontalMode = TextHorizontalMode.TextCenter, Position = at, AlignmentPoint = at });
            }
            return entities;
        }
    }
}
