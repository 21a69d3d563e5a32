using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO
{
    /// <summary>
    /// Small drawing, text and geometry helpers the commands, screens and proxies call; where the
    /// project already does the work (layers, attributes, zoom, captions) they hand on to it.
    /// </summary>
    public static class Utils
    {
        /// <summary>The active drawing's database.</summary>
        public static Database acDB() => Application.DocumentManager.MdiActiveDocument.Database;

        /// <summary>Whether the box holds a number.</summary>
        public static bool IsNumber(System.Windows.Controls.TextBox box) => double.TryParse(box.Text, out _);

        public static string LanguagesTranslation(string key) => CYLAVIO.Views.LanguageManager.GetString(key);

        /// <summary>The format that writes a number with the given count of decimals.</summary>
        public static string numericFormat(int precision) => "F" + precision;

        /// <summary>Makes the layer in the database's drawing when missing (see DatabaseExtensions.AddLayer).</summary>
        public static void makeLayer(Database db, string name, bool setCurrent, short colorIndex) => db.AddLayer(name, setCurrent, colorIndex);

        /// <summary>Makes the layer when missing and gives it the line weight.</summary>
        public static void addLayer(string name, bool setCurrent, short lineWeight)
        {
            Database db = acDB();
            db.AddLayer(name, setCurrent, 7);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                ((LayerTableRecord)tr.GetObject(lt[name], OpenMode.ForWrite)).LineWeight = (LineWeight)lineWeight;
                tr.Commit();
            }
        }

        /// <summary>An attribute definition at the position: tag, prompt, colour and text height.</summary>
        public static AttributeDefinition AttDef(Point3d position, string tag, string prompt, short colorIndex, double height)
        {
            return new AttributeDefinition { Position = position, Tag = tag, Prompt = prompt, ColorIndex = colorIndex, Height = height };
        }

        /// <summary>Registers the application name in the active drawing when it is missing.</summary>
        public static void AssureRegApp(string appName)
        {
            Database db = acDB();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                RegAppTable table = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForRead);
                if (!table.Has(appName))
                {
                    table.UpgradeOpen();
                    RegAppTableRecord record = new RegAppTableRecord { Name = appName };
                    table.Add(record);
                    tr.AddNewlyCreatedDBObject(record, true);
                }
                tr.Commit();
            }
        }

        public static void checkRegApp(string appName) => AssureRegApp(appName);

        public static string GetAttributeValue(BlockReference block, string tag) => block.getAttValue(tag);

        /// <summary>Regenerates the drawing of the database.</summary>
        public static void RegenDatabase(Database db) => Application.DocumentManager.GetDocument(db).Editor.Regen();

        /// <summary>Zooms to the object, the view widened by the factor.</summary>
        public static void ZoomToObject(ObjectId id, double factor) => Zoom.ZoomObjects(new ObjectIdCollection { id }, factor);

        /// <summary>Tells the user of a problem on the command line.</summary>
        public static void ShowWarningBalloon(string message) => Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + message);

        /// <summary>The transform a jig draws in: the editor's user coordinate system.</summary>
        public static Matrix3d getTransForJigFromEditor(Editor ed) => ed.CurrentUserCoordinateSystem;

        /// <summary>The index of the polyline's vertex nearest the point.</summary>
        public static int getCLosestVertexIndex(Polyline pl, Point3d point)
        {
            int best = 0;
            for (int i = 1; i < pl.NumberOfVertices; i++)
                if (pl.GetPoint3dAt(i).DistanceTo(point) < pl.GetPoint3dAt(best).DistanceTo(point)) best = i;
            return best;
        }

        /// <summary>
        /// The pieces of the polyline cut where the line crosses it (the line extended when extend
        /// is set), in order along the polyline; the polyline whole when they don't meet.
        /// </summary>
        public static List<Polyline> splitCurveByLine(Polyline pl, Curve line, bool extend)
        {
            Point3dCollection points = new Point3dCollection();
            pl.IntersectWith(line, extend ? Intersect.ExtendArgument : Intersect.OnBothOperands, points, System.IntPtr.Zero, System.IntPtr.Zero);
            if (points.Count == 0) return new List<Polyline> { (Polyline)pl.Clone() };
            Point3dCollection sorted = new Point3dCollection(points.Cast<Point3d>().OrderBy(p => pl.GetParameterAtPoint(pl.GetClosestPointTo(p, false))).ToArray());
            return pl.GetSplitCurves(sorted).Cast<Polyline>().ToList();
        }
    }
}
