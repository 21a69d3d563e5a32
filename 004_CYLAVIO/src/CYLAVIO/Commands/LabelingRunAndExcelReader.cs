// The polyline labelling run and the spreadsheet reader the labelling commands
// (Cartography_Labeling_Commands) call and no file of the project holds, written from their calls
// and from the settings the labelling dialog leaves in the LBLUTM_ fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Commands
{
    internal static class LBLUTM_Analysis
    {
        /// <summary>Labels the polylines the user selects as the settings ask: each vertex's
        /// coordinates, each side's length, each vertex's angle, the area and perimeter at the
        /// centre, and a table of the vertices at a point the user picks.</summary>
        internal static void Run()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            var r = ed.GetSelection(new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, "LWPOLYLINE") }));
            if (r.Status != PromptStatus.OK) return;
            double h = Cartography_Labeling_Commands.LBLUTM_textHeight;
            string xy = "F" + Cartography_Labeling_Commands.LBLUTM_CoordinatesPrecision, d = "F" + Cartography_Labeling_Commands.LBLUTM_DimensionPrecision;
            var labels = new List<Entity>();
            var rows = new List<List<string>> { new List<string> { "Point", "Side", "X", "Y" } };
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in r.Value.GetObjectIds())
                {
                    var pl = (Polyline)tr.GetObject(id, OpenMode.ForRead);
                    int n = pl.NumberOfVertices;
                    for (int i = 0; i < n; i++)
                    {
                        Point3d p = pl.GetPoint3dAt(i);
                        bool hasSide = pl.Closed || i < n - 1;
                        Point3d next = pl.GetPoint3dAt((i + 1) % n);
                        if (Cartography_Labeling_Commands.LBLUTM_bVertex)
                            labels.Add(new DBText { Position = p, Height = h, TextString = p.X.ToString(xy, CultureInfo.InvariantCulture) + ", " + p.Y.ToString(xy, CultureInfo.InvariantCulture) });
                        if ((Cartography_Labeling_Commands.LBLUTM_CreateDimensions || Cartography_Labeling_Commands.LBLUTM_bLinearDim) && hasSide)
                            labels.Add(new DBText { Position = new Point3d((p.X + next.X) / 2, (p.Y + next.Y) / 2, 0), Height = h, TextString = p.DistanceTo(next).ToString(d, CultureInfo.InvariantCulture) });
                        if ((Cartography_Labeling_Commands.LBLUTM_CreateAngularDimensions || Cartography_Labeling_Commands.LBLUTM_bAngularDim) && (pl.Closed || (i > 0 && i < n - 1)))
                        {
                            Point3d previous = pl.GetPoint3dAt((i + n - 1) % n);
                            double angle = (previous - p).GetAngleTo(next - p) * 180 / Math.PI;
                            labels.Add(new DBText { Position = p, Height = h, TextString = angle.ToString(d, CultureInfo.InvariantCulture) + "°" });
                        }
                        rows.Add(new List<string> { (rows.Count).ToString(), hasSide ? p.DistanceTo(next).ToString(d, CultureInfo.InvariantCulture) : "", p.X.ToString(xy, CultureInfo.InvariantCulture), p.Y.ToString(xy, CultureInfo.InvariantCulture) });
                    }
                    Extents3d box = pl.GeometricExtents;
                    var centre = new Point3d((box.MinPoint.X + box.MaxPoint.X) / 2, (box.MinPoint.Y + box.MaxPoint.Y) / 2, 0);
                    if (Cartography_Labeling_Commands.LBLUTM_ShowArea && pl.Closed)
                        labels.Add(new DBText { Position = centre, Height = h, TextString = "A = " + pl.Area.ToString(d, CultureInfo.InvariantCulture) });
                    if (Cartography_Labeling_Commands.LBLUTM_ShowPerimeter)
                        labels.Add(new DBText { Position = centre - Vector3d.YAxis * 1.5 * h, Height = h, TextString = "P = " + pl.Length.ToString(d, CultureInfo.InvariantCulture) });
                }
                tr.Commit();
            }
            if (Cartography_Labeling_Commands.LBLUTM_bInsertTable)
            {
                var at = ed.GetPoint("\nTable position: ");
                if (at.Status == PromptStatus.OK)
                {
                    double s = Cartography_Labeling_Commands.LBLUTM_TableScale;
                    labels.AddRange(Functions.createTable(rows, at.Value, at.Value + new Vector3d(8 * s * 4, -s * rows.Count, 0)));
                }
            }
            foreach (Entity label in labels) CYLAVIO.Modify.Entity.AddToCurrentSpace(label);
        }
    }
}

namespace CYLAVIO.Commands.ExcelReader
{
    internal static class ExcelReader
    {
        /// <summary>The points of the workbook's first sheet: each row whose first three cells
        /// are numbers, as X, Y and Z.</summary>
        internal static List<Point3d> Get_DataFromExcel(string path)
        {
            var points = new List<Point3d>();
            using (ZipArchive book = ZipFile.OpenRead(path))
            {
                XNamespace ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
                XDocument sheet = XDocument.Load(book.GetEntry("xl/worksheets/sheet1.xml").Open());
                foreach (XElement row in sheet.Descendants(ns + "row"))
                {
                    var values = row.Elements(ns + "c").Where(c => (string)c.Attribute("t") == null || (string)c.Attribute("t") == "n")
                        .Select(c => double.TryParse((string)c.Element(ns + "v"), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? (double?)v : null).Take(3).ToList();
                    if (values.Count == 3 && values.All(v => v.HasValue)) points.Add(new Point3d(values[0].Value, values[1].Value, values[2].Value));
                }
            }
            return points;
        }
    }
}
