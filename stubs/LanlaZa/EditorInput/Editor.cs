// Stand-in for the CAD host's API (LanlaZa.EditorInput): the command line of a drawing. Each prompt
// writes its message and takes its answer from the next line of the host's input: a point as x,y
// or x,y,z; a number; a keyword; an entity or a selection as entity handles (hexadecimal), or "all"
// for every entity of the drawing that the filter lets through. An empty line is Enter (the default,
// else None) and "*cancel*" or the end of the input is Cancel. A wrong answer gives Error: the host
// does not ask again, so AllowNone changes nothing, and it checks no locked layers. Messages go to
// standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace LanlaZa.EditorInput
{
    using Database = Teigha.DatabaseServices.Database;

    public sealed class Editor
    {
        /// <summary>Input queued by the host (SendStringToExecute), read before standard input.</summary>
        internal static readonly Queue<string> Pending = new Queue<string>();

        private ObjectId[] implied = new ObjectId[0];
        private ViewTableRecord view;

        internal Editor(Document document) { Document = document; }

        public Document Document { get; }
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;

        /// <summary>Raised as the cursor moves; the stand-in host has no cursor.</summary>
        public event PointMonitorEventHandler PointMonitor;

        /// <summary>The next line of the host's input, or null at its end.</summary>
        internal static string ReadLine() => Pending.Count > 0 ? Pending.Dequeue() : Console.In.ReadLine();

        public void WriteMessage(string message, params object[] parameter)
        {
            Console.Write(parameter.Length == 0 ? message : string.Format(message, parameter));
        }

        public void Dispose() { }
        public void Regen() { }
        public void UpdateScreen() { }
        public void Redraw() { }
        public void PostCommandPrompt() { }

        /// <summary>Writes the prompt and reads the answer. Settles Cancel, Enter (the keyword
        /// default, else None) and a keyword; gives null when the text is left to the caller.</summary>
        private static PromptStatus? Read(PromptOptions options, out string text)
        {
            Console.Write(options.Message);
            text = ReadLine();
            if (text == null) { Console.WriteLine(); return PromptStatus.Cancel; }
            text = text.Trim();
            Console.WriteLine(text);
            if (string.Equals(text, "*cancel*", StringComparison.OrdinalIgnoreCase)) return PromptStatus.Cancel;
            if (text.Length == 0)
            {
                text = options.Keywords.Default;
                return text != null ? PromptStatus.Keyword : PromptStatus.None;
            }
            string keyword = options.Keywords.Match(text);
            if (keyword == null) return null;
            text = keyword;
            return PromptStatus.Keyword;
        }

        private static bool TryNumber(string text, out double value) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

        /// <summary>x,y or x,y,z.</summary>
        internal static bool TryPoint(string text, out Point3d point)
        {
            point = default;
            string[] parts = text.Split(',');
            var xyz = new double[3];
            if (parts.Length < 2 || parts.Length > 3) return false;
            for (int i = 0; i < parts.Length; i++)
                if (!TryNumber(parts[i].Trim(), out xyz[i])) return false;
            point = new Point3d(xyz[0], xyz[1], xyz[2]);
            return true;
        }

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));

        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            PromptStatus? status = Read(options, out string text);
            if (status != null) return new PromptPointResult(status.Value, text, default);
            return TryPoint(text, out Point3d p) ? new PromptPointResult(PromptStatus.OK, null, p) : new PromptPointResult(PromptStatus.Error, text, default);
        }

        public PromptPointResult GetCorner(PromptCornerOptions options) => GetPoint(options);

        public PromptDoubleResult GetDouble(PromptDoubleOptions options) => Number(options, options.DefaultValue, null);

        /// <summary>An angle in degrees, or with a base point a second point, whose direction is
        /// taken; the result is in radians.</summary>
        public PromptDoubleResult GetAngle(PromptAngleOptions options)
        {
            var r = Number(options, options.DefaultValue * 180.0 / Math.PI, p => options.UseBasePoint ? Math.Atan2(p.Y - options.BasePoint.Y, p.X - options.BasePoint.X) * 180.0 / Math.PI : (double?)null);
            return new PromptDoubleResult(r.Status, r.StringResult, r.Value * Math.PI / 180.0);
        }

        private static PromptDoubleResult Number(PromptNumericalOptions options, double defaultValue, Func<Point3d, double?> fromPoint)
        {
            PromptStatus? status = Read(options, out string text);
            if (status == PromptStatus.None && options.UseDefaultValue) return new PromptDoubleResult(PromptStatus.OK, null, defaultValue);
            if (status != null) return new PromptDoubleResult(status.Value, text, 0);
            double? value = TryNumber(text, out double v) ? v : TryPoint(text, out Point3d p) ? fromPoint(p) : null;
            if (value == null)
                return new PromptDoubleResult(options.AllowArbitraryInput ? PromptStatus.Keyword : PromptStatus.Error, text, 0);
            if ((value == 0 && !options.AllowZero) || (value < 0 && !options.AllowNegative)) return new PromptDoubleResult(PromptStatus.Error, text, 0);
            return new PromptDoubleResult(PromptStatus.OK, null, value.Value);
        }

        public PromptIntegerResult GetInteger(PromptIntegerOptions options)
        {
            PromptStatus? status = Read(options, out string text);
            if (status == PromptStatus.None && options.UseDefaultValue) return new PromptIntegerResult(PromptStatus.OK, null, options.DefaultValue);
            if (status != null) return new PromptIntegerResult(status.Value, text, 0);
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v))
                return new PromptIntegerResult(options.AllowArbitraryInput ? PromptStatus.Keyword : PromptStatus.Error, text, 0);
            if ((v == 0 && !options.AllowZero) || (v < 0 && !options.AllowNegative) || v < options.LowerLimit || v > options.UpperLimit)
                return new PromptIntegerResult(PromptStatus.Error, text, 0);
            return new PromptIntegerResult(PromptStatus.OK, null, v);
        }

        /// <summary>Without AllowSpaces the answer ends at its first space.</summary>
        public PromptResult GetString(PromptStringOptions options)
        {
            PromptStatus? status = Read(options, out string text);
            if (status == PromptStatus.None && options.UseDefaultValue) return new PromptResult(PromptStatus.OK, options.DefaultValue);
            if (status != null && status != PromptStatus.Keyword) return new PromptResult(status.Value, text);
            if (!options.AllowSpaces && text.IndexOf(' ') >= 0) text = text.Substring(0, text.IndexOf(' '));
            return new PromptResult(PromptStatus.OK, text);
        }

        /// <summary>The answer must name one of the keywords; its global name is the result.</summary>
        public PromptResult GetKeywords(PromptKeywordOptions options)
        {
            PromptStatus? status = Read(options, out string text);
            if (status == PromptStatus.Keyword) return new PromptResult(PromptStatus.OK, text);
            if (status != null) return new PromptResult(status.Value, text);
            return new PromptResult(options.AllowArbitraryInput ? PromptStatus.OK : PromptStatus.Error, text);
        }

        public PromptEntityResult GetEntity(string message) => GetEntity(new PromptEntityOptions(message));

        /// <summary>The answer is the entity's handle, optionally followed by the picked point
        /// (x,y[,z]); without one, the pick is the start of a curve or the centre of the entity's box.</summary>
        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            PromptStatus? status = Read(options, out string text);
            if (status != null) return new PromptEntityResult(status.Value, text, ObjectId.Null, default);
            string[] parts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            ObjectId id = FindEntity(parts[0]);
            if (id.IsNull) return new PromptEntityResult(PromptStatus.Error, text, ObjectId.Null, default);
            using (Transaction tr = Document.Database.TransactionManager.StartTransaction())
            {
                var entity = (Entity)tr.GetObject(id, OpenMode.ForRead);
                if (!options.Allows(entity.GetType()))
                {
                    if (options.RejectMessage != null) WriteMessage(options.RejectMessage);
                    return new PromptEntityResult(PromptStatus.Error, text, ObjectId.Null, default);
                }
                Point3d picked;
                if (parts.Length < 2 || !TryPoint(parts[1], out picked))
                    picked = entity is Curve curve ? curve.StartPoint : Centre(entity.Bounds);
                return new PromptEntityResult(PromptStatus.OK, null, id, picked);
            }
        }

        private static Point3d Centre(Extents3d? box) => box == null ? default : box.Value.MinPoint + (box.Value.MaxPoint - box.Value.MinPoint) * 0.5;

        /// <summary>The entity of the drawing with this handle, or a null id.</summary>
        private ObjectId FindEntity(string handle)
        {
            if (!long.TryParse(handle, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long value)) return ObjectId.Null;
            if (!Document.Database.TryGetObjectId(new Handle(value), out ObjectId id) || id.IsErased) return ObjectId.Null;
            return AllEntities().Contains(id) ? id : ObjectId.Null;
        }

        /// <summary>The entities of the drawing's model and paper space.</summary>
        private List<ObjectId> AllEntities()
        {
            var ids = new List<ObjectId>();
            Database db = Document.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (string space in new[] { BlockTableRecord.ModelSpace, BlockTableRecord.PaperSpace })
                    foreach (ObjectId id in (BlockTableRecord)tr.GetObject(bt[space], OpenMode.ForRead))
                        if (!id.IsErased) ids.Add(id);
            }
            return ids;
        }

        private PromptSelectionResult Selection(IEnumerable<ObjectId> ids, SelectionFilter filter)
        {
            var chosen = new List<ObjectId>();
            using (Transaction tr = Document.Database.TransactionManager.StartTransaction())
                foreach (ObjectId id in ids.Distinct())
                    if (filter == null || filter.Matches((Entity)tr.GetObject(id, OpenMode.ForRead))) chosen.Add(id);
            return chosen.Count == 0
                ? new PromptSelectionResult(PromptStatus.Error, null, null)
                : new PromptSelectionResult(PromptStatus.OK, null, new SelectionSet(chosen));
        }

        public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);
        public PromptSelectionResult GetSelection(SelectionFilter filter) => GetSelection(new PromptSelectionOptions(), filter);
        public PromptSelectionResult GetSelection(PromptSelectionOptions options) => GetSelection(options, null);

        /// <summary>The answer is "all" or handles separated by spaces; the filter then sorts them.
        /// An unknown handle, or nothing left, is an error.</summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            PromptStatus? status = Read(options, out string text);
            if (status != null) return new PromptSelectionResult(status.Value, text, null);
            List<ObjectId> ids;
            if (string.Equals(text, "all", StringComparison.OrdinalIgnoreCase)) ids = AllEntities();
            else
            {
                ids = text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(FindEntity).ToList();
                if (ids.Any(id => id.IsNull)) return new PromptSelectionResult(PromptStatus.Error, text, null);
            }
            return Selection(ids, filter);
        }

        public PromptSelectionResult SelectAll() => Selection(AllEntities(), null);
        public PromptSelectionResult SelectAll(SelectionFilter filter) => Selection(AllEntities(), filter);

        /// <summary>The entities inside the polygon or crossing its sides.</summary>
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon, SelectionFilter filter)
        {
            return Selection(Pick(e => Area.Crosses(e, polygon, true)), filter);
        }

        /// <summary>The entities the fence line crosses.</summary>
        public PromptSelectionResult SelectFence(Point3dCollection fence, SelectionFilter filter)
        {
            return Selection(Pick(e => Area.Crosses(e, fence, false)), filter);
        }

        private List<ObjectId> Pick(Func<Entity, bool> test)
        {
            var ids = new List<ObjectId>();
            using (Transaction tr = Document.Database.TransactionManager.StartTransaction())
                foreach (ObjectId id in AllEntities())
                    if (test((Entity)tr.GetObject(id, OpenMode.ForRead))) ids.Add(id);
            return ids;
        }

        /// <summary>The boundary round the point: a copy of the smallest closed curve of the drawing
        /// that holds it and, with detectIslands, copies of the closed curves inside that one. The
        /// stand-in host finds boundaries drawn as one closed curve, not those that several curves
        /// make together; with none found the collection is empty.</summary>
        public DBObjectCollection TraceBoundary(Point3d seedPoint, bool detectIslands)
        {
            var result = new DBObjectCollection();
            using (Transaction tr = Document.Database.TransactionManager.StartTransaction())
            {
                var curves = AllEntities().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<Curve>().Where(c => c.Closed).ToList();
                Curve outer = curves.Where(c => Area.Holds(c, seedPoint)).OrderBy(c => c.Area).FirstOrDefault();
                if (outer == null) return result;
                result.Add((DBObject)outer.Clone());
                if (detectIslands)
                    foreach (Curve c in curves)
                        if (c != outer && !Area.Holds(c, seedPoint) && Area.Inside(c, Area.Polygon(outer))) result.Add((DBObject)c.Clone());
            }
            return result;
        }

        /// <summary>The selection made before the command (the pickfirst set), or an error when empty.</summary>
        public PromptSelectionResult SelectImplied()
        {
            var ids = implied.Where(id => !id.IsNull && !id.IsErased).ToList();
            return ids.Count == 0
                ? new PromptSelectionResult(PromptStatus.Error, null, null)
                : new PromptSelectionResult(PromptStatus.OK, null, new SelectionSet(ids));
        }

        public void ClearSelection() => implied = new ObjectId[0];

        public void SetImpliedSelection(ObjectId[] selectedObjects) => implied = selectedObjects ?? new ObjectId[0];

        /// <summary>The view set last; before any is set, the one that shows the drawing's extents
        /// (none for an empty drawing).</summary>
        public ViewTableRecord GetCurrentView()
        {
            if (view != null) return (ViewTableRecord)view.Clone();
            Database db = Document.Database;
            db.UpdateExt(true);
            Point3d min = db.Extmin, max = db.Extmax;
            if (min.X > max.X) return new ViewTableRecord();
            return new ViewTableRecord
            {
                CenterPoint = new Point2d((min.X + max.X) / 2, (min.Y + max.Y) / 2),
                Width = max.X - min.X,
                Height = max.Y - min.Y
            };
        }

        public void SetCurrentView(ViewTableRecord value) => view = (ViewTableRecord)value.Clone();

        /// <summary>Runs a jig: its sampler takes one answer (see JigPrompts), then the jig updates
        /// its entity from it. The result carries the answer's status, or Cancel when the sampler
        /// cancels.</summary>
        public PromptResult Drag(Jig jig)
        {
            var prompts = new JigPrompts(this);
            SamplerStatus sampled = jig.Sampler(prompts);
            PromptResult answer = prompts.Last ?? new PromptResult(PromptStatus.Error, null);
            if (sampled == SamplerStatus.Cancel) return new PromptResult(PromptStatus.Cancel, null);
            if (answer.Status == PromptStatus.OK) jig.Finish();
            return answer;
        }

        /// <summary>The host's own user interaction with a window open: the stand-in host takes its
        /// answers from the input, so the window stays as it is.</summary>
        public EditorUserInteraction StartUserInteraction(System.Windows.Window window) => new EditorUserInteraction();

        /// <summary>Runs a host command with its answers: they are queued as input, to run when the
        /// current command is done.</summary>
        public void Command(params object[] parameter)
        {
            foreach (object p in parameter)
                Pending.Enqueue(p is Point3d pt ? string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", pt.X, pt.Y, pt.Z) : Convert.ToString(p, CultureInfo.InvariantCulture));
        }
    }

    public sealed class EditorUserInteraction : IDisposable
    {
        internal EditorUserInteraction() { }
        public void End() { }
        public void ReturnToCaller() => End();
        public void Dispose() => End();
    }
}
