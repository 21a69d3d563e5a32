// The scale bar's entities, which InsertScaleBar and BuildScaleBarEntities (SymbolPlacer.ScaleBarInsert) take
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
        /// <summary>
        /// The bar from its view model: SegmentCount segments of UnitLength (drawn ScaleFactor
        /// times as long) from the base point along X, every other one BarHeight wide; with labels,
        /// the distance at each division, the last one followed by the unit, TextHeight high and
        /// centred above the bar (below it when its location is the second one offered).
        /// </summary>
        public static List<Entity> CreateScaleBarEntities(Point3d basePoint, ScaleBarVM scaleBar, bool withLabels)
        {
            int segmentCount = scaleBar.SegmentCount;
            double unitLength = scaleBar.UnitLength, barHeight = scaleBar.BarHeight, textHeight = scaleBar.TextHeight;
            var entities = new List<Entity>();
            double drawnLength = unitLength * scaleBar.ScaleFactor;
            for (int i = 0; i < segmentCount; i++)
            {
                Point3d start = basePoint + Vector3d.XAxis * (i * drawnLength);
                entities.Add(CreateSegmentPolyline(start, start + Vector3d.XAxis * drawnLength, i % 2 == 0 ? barHeight : 0));
            }
            if (!withLabels) return entities;
            double offset = scaleBar.selectedLocation == scaleBar.locations[1] ? -(barHeight + textHeight) : barHeight;
            for (int i = 0; i <= segmentCount; i++)
            {
                Point3d at = basePoint + Vector3d.XAxis * (i * drawnLength) + Vector3d.YAxis * offset;
                string text = (i * unitLength).ToString(CultureInfo.InvariantCulture) + (i == segmentCount ? " " + scaleBar.selectedUnit : "");
                entities.Add(new DBText { TextString = text, Height = textHeight, TextStyleId = CYLAVIO.Settings.TextStyleIds.SCALEBAR_TS_Id, HorizontalMode = TextHorizontalMode.TextCenter, Position = at, AlignmentPoint = at });
            }
            return entities;
        }
    }
}
