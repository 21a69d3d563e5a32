using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO
{
    /// <summary>
    /// Layout steps of the section sheets (SectionDrawing.CreateLayoutViewport): a layout made
    /// current, its plot settings, its paper area and the viewport fitted on it.
    /// </summary>
    public static class LayoutExtensions
    {
        /// <summary>The layout of that name (made when missing), made current when select is true.</summary>
        public static ObjectId CreateAndMakeLayoutCurrent(this LayoutManager lm, string name, bool select = true)
        {
            ObjectId id = lm.LayoutExists(name) ? lm.GetLayoutId(name) : lm.CreateLayout(name);
            if (select) lm.SetCurrentLayoutId(id);
            return id;
        }

        /// <summary>Sets the layout's paper (a media name of the device), plot style sheet and device.</summary>
        public static void SetPlotSettings(this Layout layout, string pageSize, string styleSheet, string device)
        {
            var ps = new PlotSettings(layout.ModelType);
            ps.CopyFrom(layout);
            PlotSettingsValidator psv = PlotSettingsValidator.Current;
            psv.SetPlotConfigurationName(ps, device, pageSize);
            psv.SetCurrentStyleSheet(ps, styleSheet);
            layout.UpgradeOpen();
            layout.CopyFrom(ps);
        }

        /// <summary>The paper area of the layout, from its lower-left corner to its paper size.</summary>
        public static Extents2d GetMaximumExtents(this Layout layout)
        {
            return new Extents2d(Point2d.Origin, layout.PlotPaperSize);
        }

        /// <summary>
        /// Runs action on the layout's viewport of that number, opened for write; a viewport is
        /// added to the layout first when it has fewer.
        /// </summary>
        public static void ApplyToViewport(this Layout layout, Transaction tr, int vpNum, Action<Viewport> action)
        {
            var btr = (BlockTableRecord)tr.GetObject(layout.BlockTableRecordId, OpenMode.ForWrite);
            Viewport vp = null;
            foreach (ObjectId id in layout.GetViewports())
            {
                var v = (Viewport)tr.GetObject(id, OpenMode.ForWrite);
                if (v.Number == vpNum) vp = v;
            }
            if (vp == null)
            {
                vp = new Viewport();
                btr.AppendEntity(vp);
                tr.AddNewlyCreatedDBObject(vp, true);
                vp.On = true;
            }
            action(vp);
        }

        /// <summary>Centres the viewport on the area and sizes it to the area times factor.</summary>
        public static void ResizeViewport(this Viewport vp, Extents2d ext, double factor)
        {
            vp.CenterPoint = new Point3d((ext.MinPoint.X + ext.MaxPoint.X) / 2, (ext.MinPoint.Y + ext.MaxPoint.Y) / 2, 0);
            vp.Width = (ext.MaxPoint.X - ext.MinPoint.X) * factor;
            vp.Height = (ext.MaxPoint.Y - ext.MinPoint.Y) * factor;
        }

        /// <summary>
        /// Shows the model extents whole in the viewport: the view centred on them, its height the
        /// larger of their height and their width at the viewport's proportions, times factor.
        /// </summary>
        public static void FitContentToViewport(this Viewport vp, Extents3d ext, double factor)
        {
            double w = ext.MaxPoint.X - ext.MinPoint.X;
            double h = ext.MaxPoint.Y - ext.MinPoint.Y;
            vp.ViewCenter = new Point2d((ext.MinPoint.X + ext.MaxPoint.X) / 2, (ext.MinPoint.Y + ext.MaxPoint.Y) / 2);
            vp.ViewHeight = Math.Max(h, w * vp.Height / vp.Width) * factor;
        }
    }
}
