/*
 * Looks up a layout by name and zooms that layout's viewport so a set of points or a polyline
 * fills the view. Both lookup methods walk the layout dictionary inside a transaction and return
 * the ObjectId of the last layout whose name matches, or a default ObjectId if none does. Each
 * zoom overload resolves its layout through getLayoutId, locks the document, opens the layout and
 * the viewport at index 1 for write, and maps the target extents into the viewport's view
 * coordinates. It then sets the view height and centre to fit the viewport's width-to-height ratio
 * and commits.
 */
using NetTopologySuite.Geometries;
using System;
using System.Windows.Controls;
using LanlaZa.Customization;
using LanlaZa.DatabaseServices;
using System.Data.OleDb;
using Teigha.Geometry;
using Teigha.Colors;
using ApplicationException = System.ApplicationException;
using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;
using CYLAVIO.Extensions;
using LanlaZa.EditorInput;
using LanlaZa;
using System.Windows;
using System.IO.Ports;
using NetTopologySuite.Geometries.Prepared;
using CYLAVIO;
using NetTopologySuite.IO;
using Line = Teigha.DatabaseServices.Line;

using NetTopologySuite.IO.Esri;
using NetTopologySuite.Features;
using System.Net.Http;
using System.Net.NetworkInformation;
using Geometry = NetTopologySuite.Geometries.Geometry;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using GroupBox = System.Windows.Controls.GroupBox;
using ListBox = System.Windows.Controls.ListBox;
using RadioButton = System.Windows.Controls.RadioButton;
using System.Windows.Forms;
using WinForms = System.Windows.Forms;

namespace CYLAVIO
{
public partial class Drawing
{
    /// <summary>
    /// Scans every entry of the layout dictionary rather than stopping at the first hit, so with
    /// duplicate names the last match wins. With no match the result is a default-constructed
    /// ObjectId.
    /// </summary>
    public static Teigha.DatabaseServices.ObjectId getLayoutID(string layoutName)
    {
        var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        var db = doc.Database;
        var id = new Teigha.DatabaseServices.ObjectId();

        using (var t = db.TransactionManager.StartTransaction())
        {
            var dict = t.GetObject(db.LayoutDictionaryId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.DBDictionary;

            var dictIt = dict.GetEnumerator();
            while (dictIt.MoveNext())
            {
                var de = (Teigha.DatabaseServices.DBDictionaryEntry)dictIt.Current;
                var oid = de.Value;
                var l = t.GetObject(oid, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Layout;
                // The name comparison is ordinal and case-sensitive.
                if (l.LayoutName == layoutName)
                    id = l.ObjectId;
            }
            t.Commit();
        }
        return id;
    }
    /// <summary>
    /// Gives the same result as getLayoutID, taking the id from the dictionary entry rather than
    /// from the opened layout; both zoom overloads call this one.
    /// </summary>
    public static Teigha.DatabaseServices.ObjectId getLayoutId(string layoutName)
    {
        var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        var db = doc.Database;
        var id = new Teigha.DatabaseServices.ObjectId();

        using (var t = db.TransactionManager.StartTransaction())
        {
            var dict = t.GetObject(db.LayoutDictionaryId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.DBDictionary;

            var dictIt = dict.GetEnumerator();
            while (dictIt.MoveNext())
            {
                var de = (Teigha.DatabaseServices.DBDictionaryEntry)dictIt.Current;
                var oid = de.Value;
                var l = t.GetObject(oid, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Layout;
                if (l.LayoutName == layoutName)
                    id = oid;
            }
            t.Commit();

        }
        return id;
    }
    /// <summary>
    /// Needs a layout whose viewport list has at least two entries, because index 1 is read without
    /// a check.
    /// </summary>
    public static void setViewPortZoom(Point3dCollection pnts, string layoutName)
    {
        var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        var db = doc.Database;
        var ed = doc.Editor;
        var id = getLayoutId(layoutName);

        using (DocumentLock l = doc.LockDocument())
        using (var t = db.TransactionManager.StartTransaction())
        {
            Teigha.DatabaseServices.Viewport viewport = null;
            var layout = t.GetObject(id, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.Layout;
            var viewports = layout.GetViewports();
            // Index 0 of GetViewports is the layout's own paper-space viewport, so index 1 is its
            // first floating viewport.
            viewport = t.GetObject(viewports[1], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.Viewport;

            // Builds the view-to-world transform from the view direction, the view target and the
            // negated twist angle. Its inverse maps world points into the viewport's view
            // coordinates, where X and Y run along the screen.
            var m = Matrix3d.PlaneToWorld(viewport.ViewDirection);
            m = Matrix3d.Displacement(viewport.ViewTarget - Point3d.Origin) * m;
            m = Matrix3d.Rotation(-viewport.TwistAngle, viewport.ViewDirection, viewport.ViewTarget) * m;
            m = m.Inverse();

            // The extents box is transformed as a whole, so for a rotated view it grows to the box
            // around the transformed corners.
            var df = pnts.getExtents();
            df.TransformBy(m);

            // d_height holds the span along view X and d_width holds the span along view Y.
            double d_height = df.MaxPoint.X - df.MinPoint.X;
            double d_width = df.MaxPoint.Y - df.MinPoint.Y;
            Teigha.Geometry.Point2d point = new Teigha.Geometry.Point2d(
                    (df.MinPoint.X + df.MaxPoint.X) / 2.0,
                    (df.MinPoint.Y + df.MaxPoint.Y) / 2.0
            );

            // Width over height of the viewport, for example 2.0 for a 200 by 100 viewport.
            double r_DefaultScreenSize = viewport.Width / viewport.Height;

            Teigha.Geometry.Point2d pnt = new Teigha.Geometry.Point2d(
                    (df.MinPoint.X + df.MaxPoint.X) / 2.0,
                    (df.MinPoint.Y + df.MaxPoint.Y) / 2.0
            );
            // Keeps the wider side inside the viewport. With ratio 2, an X span of 400 and a Y
            // span of 100, 400 > 200 is true, so the view height becomes 200 and shows 400 across.
            // With X span 100 and Y span 100 the test fails and the Y span of 100 is kept.
            if (d_height > d_width * r_DefaultScreenSize) d_width = d_height / r_DefaultScreenSize;

            // ViewHeight is the model-space height shown in the viewport. ViewCenter takes the
            // centre of the transformed extents in view coordinates.
            viewport.ViewHeight = d_width;
            viewport.ViewCenter = pnt;
            viewport.UpdateDisplay();

            t.Commit();
        }

    }
    /// <summary>
    /// Same fit as the point overload, using the polyline's geometric extents as the box to show.
    /// </summary>
    public static void setViewPortZoom(Teigha.DatabaseServices.Polyline pl, string layoutName)
    {
        var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        var db = doc.Database;
        var ed = doc.Editor;
        var id = getLayoutId(layoutName);

        using (DocumentLock l = doc.LockDocument())
        using (var t = db.TransactionManager.StartTransaction())
        {
            Teigha.DatabaseServices.Viewport viewport = null;
            var layout = t.GetObject(id, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.Layout;
            var viewports = layout.GetViewports();
            viewport = t.GetObject(viewports[1], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.Viewport;

            var m = Matrix3d.PlaneToWorld(viewport.ViewDirection);
            m = Matrix3d.Displacement(viewport.ViewTarget - Point3d.Origin) * m;
            m = Matrix3d.Rotation(-viewport.TwistAngle, viewport.ViewDirection, viewport.ViewTarget) * m;
            m = m.Inverse();

            // GeometricExtents is read in world coordinates and then mapped by m, as the point
            // overload does with its points.
            var df = pl.GeometricExtents;
            df.TransformBy(m);

            double d_height = df.MaxPoint.X - df.MinPoint.X;
            double d_width = df.MaxPoint.Y - df.MinPoint.Y;
            Teigha.Geometry.Point2d point = new Teigha.Geometry.Point2d(
                    (df.MinPoint.X + df.MaxPoint.X) / 2.0,
                    (df.MinPoint.Y + df.MaxPoint.Y) / 2.0
            );

            double r_DefaultScreenSize = viewport.Width / viewport.Height;

            Teigha.Geometry.Point2d pnt = new Teigha.Geometry.Point2d(
                    (df.MinPoint.X + df.MaxPoint.X) / 2.0,
                    (df.MinPoint.Y + df.MaxPoint.Y) / 2.0
            );
            if (d_height > d_width * r_DefaultScreenSize) d_width = d_height / r_DefaultScreenSize;

            viewport.ViewHeight = d_width;
            viewport.ViewCenter = pnt;
            viewport.UpdateDisplay();

            t.Commit();
        }

    }

}
}
