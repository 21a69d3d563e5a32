// Stand-in for the CAD host's API (Teigha.DatabaseServices): hatches, regions, tables,
// multileaders, dimensions, raster images, viewports and views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public enum HatchPatternType { UserDefined = 0, PreDefined = 1 }
    public enum HatchObjectType { GradientObject = 1 }
    public enum GradientPatternType { }
    public enum HatchGradientAngleType { }
    [Flags]
    public enum HatchLoopTypes { Polyline = 2, Outermost = 16 }
    public enum BooleanOperationType { BoolUnite = 0, BoolIntersect = 1, BoolSubtract = 2 }

    public struct BulgeVertex
    {
        public BulgeVertex(Point2d vertex, double bulge) { Vertex = vertex; Bulge = bulge; }
        public Point2d Vertex { get; set; }
        public double Bulge { get; set; }
    }

    public class BulgeVertexCollection : List<BulgeVertex> { }

    /// <summary>One boundary of a hatch, kept as vertices with bulges in the hatch's plane: a
    /// polyline loop, or an edge loop whose edges are the lines and arcs between the vertices.</summary>
    public class HatchLoop
    {
        public HatchLoop(HatchLoopTypes loopType) { LoopType = loopType; }
        public HatchLoopTypes LoopType { get; set; }
        public bool IsPolyline => (LoopType & HatchLoopTypes.Polyline) != 0;
        public BulgeVertexCollection Polyline { get; } = new BulgeVertexCollection();

        public Curve2dCollection Curves
        {
            get
            {
                var curves = new Curve2dCollection();
                for (int i = 0; i < Polyline.Count; i++)
                {
                    Point2d a = Polyline[i].Vertex, b = Polyline[(i + 1) % Polyline.Count].Vertex;
                    double bulge = Polyline[i].Bulge;
                    curves.Add(bulge == 0 ? (Curve2d)new LineSegment2d(a, b) : new CircularArc2d(a, b, bulge, bulge < 0));
                }
                return curves;
            }
        }
    }

    /// <summary>A hatch: its pattern and its boundary loops, each kept as a polyline.</summary>
    public class Hatch : Entity
    {
        private List<HatchLoop> loops = new List<HatchLoop>();
        internal override void CopyLists() { loops = new List<HatchLoop>(loops); }

        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Elevation { get; set; }
        public HatchPatternType PatternType { get; private set; } = HatchPatternType.PreDefined;
        public string PatternName { get; private set; } = "SOLID";
        public double PatternScale { get; set; } = 1.0;
        public double PatternAngle { get; set; }
        public bool Associative { get; set; }
        public HatchObjectType HatchObjectType { get; set; }
        public string GradientName { get; private set; } = string.Empty;
        public GradientPatternType GradientType { get; private set; }
        public Color[] GradientColors { get; private set; } = new Color[0];
        public int NumberOfLoops => loops.Count;
        public HatchLoop GetLoopAt(int loopIndex) => loops[loopIndex];

        public void SetHatchPattern(HatchPatternType patternType, string patternName) { PatternType = patternType; PatternName = patternName; }

        public void SetGradient(GradientPatternType gradientPatternType, string gradientName)
        {
            GradientType = gradientPatternType; GradientName = gradientName; HatchObjectType = HatchObjectType.GradientObject;
        }

        public void SetGradientColors(GradientColor[] value) => GradientColors = value.Select(g => g.Color).ToArray();

        /// <summary>Adds a loop from closed curves of the database (lines, arcs, circles, polylines).</summary>
        public void AppendLoop(HatchLoopTypes loopType, ObjectIdCollection dbObjIds)
        {
            // Polylines make a polyline loop; lines, arcs and circles an edge loop.
            bool polylines = dbObjIds.Cast<ObjectId>().All(id => id.Obj is Polyline);
            var loop = new HatchLoop(polylines ? loopType | HatchLoopTypes.Polyline : loopType);
            var segs = new List<Seg>();
            foreach (ObjectId id in dbObjIds) segs.AddRange(((Curve)id.Obj).Segs());
            var u = Seg.AxisX(Normal); var v = Normal.GetNormal().CrossProduct(u);
            foreach (var s in segs)
            {
                if (s.IsFullCircle)
                {
                    loop.Polyline.Add(new BulgeVertex(Flat(s.At(0), u, v), 1));
                    loop.Polyline.Add(new BulgeVertex(Flat(s.At(0.5), u, v), 1));
                    continue;
                }
                loop.Polyline.Add(new BulgeVertex(Flat(s.A, u, v), s.IsArc ? Math.Tan(s.Sweep / 4) * Math.Sign(s.N.DotProduct(Normal)) : 0));
            }
            if (segs.Count > 0) Elevation = (segs[0].A - Point3d.Origin).DotProduct(Normal.GetNormal());
            loops.Add(loop);
        }

        private static Point2d Flat(Point3d p, Vector3d u, Vector3d v) { var d = p - Point3d.Origin; return new Point2d(d.DotProduct(u), d.DotProduct(v)); }

        /// <summary>The loops' pieces in world coordinates.</summary>
        private List<List<Seg>> LoopSegs()
        {
            var result = new List<List<Seg>>();
            var u = Seg.AxisX(Normal); var n = Normal.GetNormal(); var v = n.CrossProduct(u);
            foreach (var loop in loops)
            {
                var pts = loop.Polyline;
                var segs = new List<Seg>();
                for (int i = 0; i < pts.Count; i++)
                {
                    Point3d P(Point2d q) => Point3d.Origin + u * q.X + v * q.Y + n * Elevation;
                    segs.Add(Seg.Bulge(P(pts[i].Vertex), P(pts[(i + 1) % pts.Count].Vertex), pts[i].Bulge, Normal));
                }
                result.Add(segs);
            }
            return result;
        }

        public void EvaluateHatch(bool underEstimateNumLines) { }

        internal override bool HasExtents => loops.Count > 0;
        public override Extents3d GeometricExtents => Seg.Box(LoopSegs().SelectMany(l => l));
        internal override List<Seg> Outline() => LoopSegs().SelectMany(l => l).ToList();

        public override void TransformBy(Matrix3d transform)
        {
            var moved = LoopSegs().Select(l => l.Select(s => s.Transformed(transform)).ToList()).ToList();
            var x = Seg.AxisX(Normal).TransformBy(transform); var y = Normal.GetNormal().CrossProduct(Seg.AxisX(Normal)).TransformBy(transform);
            Normal = x.CrossProduct(y).GetNormal();
            PatternScale *= x.Length;
            var u = Seg.AxisX(Normal); var v = Normal.GetNormal().CrossProduct(u);
            for (int i = 0; i < loops.Count; i++)
            {
                var loop = new HatchLoop(loops[i].LoopType);
                foreach (var s in moved[i]) loop.Polyline.Add(new BulgeVertex(Flat(s.A, u, v), s.IsArc ? Math.Tan(s.Sweep / 4) * Math.Sign(s.N.DotProduct(Normal)) : 0));
                loops[i] = loop;
            }
            if (moved.Count > 0 && moved[0].Count > 0) Elevation = (moved[0][0].A - Point3d.Origin).DotProduct(Normal);
        }

        public Plane GetPlane() => new Plane(Point3d.Origin + Normal.GetNormal() * Elevation, Normal);

        public float GradientShift { get; set; }
        public bool GradientOneColorMode { get; set; }
    }

    /// <summary>The kind of an edge of a hatch loop.</summary>
    public enum HatchEdgeType { Line = 1, CircularArc = 2 }

    public struct GradientColor
    {
        public GradientColor(Color color, float value) { Color = color; Value = value; }
        public Color Color { get; }
        public float Value { get; }
    }

    /// <summary>A flat area bounded by closed curves.</summary>
    public class Region : Entity
    {
        private List<Seg> boundary = new List<Seg>();
        internal override void CopyLists() { boundary = new List<Seg>(boundary); }

        public Vector3d Normal { get; private set; } = Vector3d.ZAxis;

        /// <summary>One region for each closed curve of the collection.</summary>
        public static DBObjectCollection CreateFromCurves(DBObjectCollection curveSegments)
        {
            var result = new DBObjectCollection();
            foreach (DBObject o in curveSegments)
                if (o is Curve c && c.ClosedCurve)
                {
                    var r = new Region { boundary = c.Segs(), Normal = c.PlaneNormal };
                    r.SetPropertiesFrom(c);
                    result.Add(r);
                }
            return result;
        }

        public double Area => Math.Abs(Seg.SignedArea(boundary, Normal));

        /// <summary>Unites, intersects or subtracts the other region into this one; the other is left empty.</summary>
        public void BooleanOperation(BooleanOperationType operation, Region otherRegion)
        {
            boundary = RegionShapes.Combine(boundary, otherRegion.boundary, Normal, operation);
            otherRegion.boundary = new List<Seg>();
        }

        internal override bool HasExtents => boundary.Count > 0;
        public override Extents3d GeometricExtents => Seg.Box(boundary);
        internal override List<Seg> Outline() => new List<Seg>(boundary);
        public override void TransformBy(Matrix3d transform) { boundary = boundary.Select(s => s.Transformed(transform)).ToList(); }

        /// <summary>The region's area measures in the plane of the given origin and axes
        /// (its centroid in that plane's coordinates).</summary>
        public RegionAreaProperties AreaProperties(ref Point3d origin, ref Vector3d xAxis, ref Vector3d yAxis)
        {
            // Moments of the triangles from the origin to each piece's chord, and of each arc's
            // circular segment (its centroid lies on the arc's middle radius).
            Vector3d ux = xAxis.GetNormal(), uy = yAxis.GetNormal();
            double area = 0, mx = 0, my = 0;
            foreach (var s in boundary)
            {
                Vector3d a = s.A - origin, b = s.B - origin;
                double ax = a.DotProduct(ux), ay = a.DotProduct(uy), bx = b.DotProduct(ux), by = b.DotProduct(uy);
                double t = (ax * by - bx * ay) / 2;
                area += t; mx += t * (ax + bx) / 3; my += t * (ay + by) / 3;
                if (!s.IsArc) continue;
                double th = Math.Abs(s.Sweep);
                double seg = Math.Sign(s.Sweep) * Math.Sign(s.N.DotProduct(ux.CrossProduct(uy))) * s.R * s.R / 2 * (th - Math.Sin(th));
                double d = th - Math.Sin(th) < 1e-15 ? 0 : 4 * s.R * Math.Pow(Math.Sin(th / 2), 3) / (3 * (th - Math.Sin(th)));
                var c = s.C + (s.OnCircle(s.A0 + s.Sweep / 2) - s.C).GetNormal() * d - origin;
                area += seg; mx += seg * c.DotProduct(ux); my += seg * c.DotProduct(uy);
            }
            return new RegionAreaProperties(area == 0 ? new Point2d(0, 0) : new Point2d(mx / area, my / area));
        }

        /// <summary>Breaks the region into its boundary's lines and arcs.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            foreach (var s in boundary)
            {
                Curve c;
                if (s.IsFullCircle) c = new Circle(s.C, s.N, s.R);
                else if (s.IsArc) { var a = new Arc(); a.SetFrom(s); c = a; }
                else c = new Line(s.A, s.B);
                c.SetPropertiesFrom(this);
                entitySet.Add(c);
            }
        }
    }

    public struct RegionAreaProperties
    {
        internal RegionAreaProperties(Point2d centroid) { Centroid = centroid; }
        public Point2d Centroid { get; }
    }

    public enum CellAlignment { }

    public class Cell
    {
        public string TextString { get; set; } = string.Empty;
        public object Value { get => TextString; set => TextString = value?.ToString() ?? string.Empty; }
        public double? TextHeight { get; set; }
        public CellAlignment? Alignment { get; set; }
        public Color ContentColor { get; set; }
        public ObjectId BlockTableRecordId { get; set; }
        internal Cell Copy() => (Cell)MemberwiseClone();
    }

    public class Row { public double Height { get; set; } }
    public class Column { public double Width { get; set; } }

    /// <summary>The table's cells by row and column.</summary>
    public class TableCells
    {
        private readonly Table table;
        internal TableCells(Table table) { this.table = table; }
        public Cell this[int row, int column] => table.CellAt(row, column);
    }

    public class TableRows : IEnumerable<Row>
    {
        private readonly Table table;
        internal TableRows(Table table) { this.table = table; }
        public IEnumerator<Row> GetEnumerator() => table.RowList.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TableColumns : IEnumerable<Column>
    {
        private readonly Table table;
        internal TableColumns(Table table) { this.table = table; }
        public Column this[int index] => table.ColumnList[index];
        public IEnumerator<Column> GetEnumerator() => table.ColumnList.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A table of cells; its top left corner at Position, rows downwards.</summary>
    public class Table : Entity
    {
        private List<Row> rows = new List<Row>();
        private List<Column> columns = new List<Column>();
        private List<List<Cell>> cells = new List<List<Cell>>();

        public Table() { Cells = new TableCells(this); Rows = new TableRows(this); Columns = new TableColumns(this); }

        internal override void CopyLists()
        {
            rows = rows.Select(r => new Row { Height = r.Height }).ToList();
            columns = columns.Select(c => new Column { Width = c.Width }).ToList();
            cells = cells.Select(r => r.Select(c => c.Copy()).ToList()).ToList();
            Cells = new TableCells(this); Rows = new TableRows(this); Columns = new TableColumns(this);
        }

        internal List<Row> RowList => rows;
        internal List<Column> ColumnList => columns;
        internal Cell CellAt(int row, int column) => cells[row][column];

        public Point3d Position { get; set; }
        public ObjectId TableStyle { get; set; }
        public TableCells Cells { get; private set; }
        public TableRows Rows { get; private set; }
        public TableColumns Columns { get; private set; }
        public double Width => columns.Sum(c => c.Width);
        public double Height => rows.Sum(r => r.Height);

        public void SetSize(int rows, int columns)
        {
            while (this.rows.Count > rows) DeleteRow(this.rows.Count - 1);
            while (this.columns.Count > columns) { this.columns.RemoveAt(this.columns.Count - 1); foreach (var r in cells) r.RemoveAt(r.Count - 1); }
            if (this.rows.Count < rows) InsertRows(this.rows.Count, this.rows.Count > 0 ? this.rows[this.rows.Count - 1].Height : 1, rows - this.rows.Count);
            if (this.columns.Count < columns) InsertColumns(this.columns.Count, this.columns.Count > 0 ? this.columns[this.columns.Count - 1].Width : 1, columns - this.columns.Count);
        }

        public void InsertRows(int row, double height, int rows)
        {
            for (int k = 0; k < rows; k++)
            {
                this.rows.Insert(row + k, new Row { Height = height });
                cells.Insert(row + k, columns.Select(_ => new Cell()).ToList());
            }
        }

        public void InsertColumns(int col, double width, int columns)
        {
            for (int k = 0; k < columns; k++)
            {
                this.columns.Insert(col + k, new Column { Width = width });
                foreach (var r in cells) r.Insert(col + k, new Cell());
            }
        }

        public void DeleteRow(int row) { rows.RemoveAt(row); cells.RemoveAt(row); }
        public void SetRowHeight(double height) { foreach (var r in rows) r.Height = height; }
        public void SetColumnWidth(double width) { foreach (var c in columns) c.Width = width; }
        public void GenerateLayout() { }

        public override Extents3d GeometricExtents
        {
            get
            {
                var e = new Extents3d(Position, Position);
                e.AddPoint(Position + new Vector3d(Width, -Height, 0));
                return e;
            }
        }

        public override void TransformBy(Matrix3d transform) { Position = Position.TransformBy(transform); }
    }

    public enum ContentType { BlockContent = 1, MTextContent = 2 }
    public enum TextAlignmentType { LeftAlignment = 0 }

    /// <summary>A multileader: leaders (each with lines of vertices) to an MText or a block.</summary>
    public class MLeader : Entity
    {
        private List<List<List<Point3d>>> leaders = new List<List<List<Point3d>>>();
        private Dictionary<int, int> lineLeader = new Dictionary<int, int>();
        private int nextLine;

        internal override void CopyLists()
        {
            leaders = leaders.Select(l => l.Select(x => new List<Point3d>(x)).ToList()).ToList();
            lineLeader = new Dictionary<int, int>(lineLeader);
        }

        public ContentType ContentType { get; set; } = ContentType.MTextContent;
        public MText MText { get; set; }
        public ObjectId TextStyleId { get; set; }
        public TextAlignmentType TextAlignmentType { get; set; }
        public Point3d TextLocation { get; set; }
        public double LandingGap { get; set; }
        public bool EnableLanding { get; set; } = true;
        public bool EnableDogleg { get; set; } = true;
        public double DoglegLength { get; set; }
        public bool EnableFrameText { get; set; }
        public Point3d BlockPosition { get; set; }

        /// <summary>A new leader; returns its index.</summary>
        public int AddLeader() { leaders.Add(new List<List<Point3d>>()); return leaders.Count - 1; }

        /// <summary>A new leader line of the leader; returns the line's index.</summary>
        public int AddLeaderLine(int leaderIndex)
        {
            leaders[leaderIndex].Add(new List<Point3d>());
            lineLeader[nextLine] = leaderIndex;
            return nextLine++;
        }

        private List<Point3d> Line(int leaderLineIndex)
        {
            if (!lineLeader.TryGetValue(leaderLineIndex, out int l)) throw Err.Status("InvalidIndex");
            int k = lineLeader.Where(p => p.Value == l && p.Key < leaderLineIndex).Count();
            return leaders[l][k];
        }

        public void AddFirstVertex(int leaderLineIndex, Point3d point) => Line(leaderLineIndex).Insert(0, point);
        public void AddLastVertex(int leaderLineIndex, Point3d point) => Line(leaderLineIndex).Add(point);
        public void SetLastVertex(int leaderLineIndex, Point3d point) { var l = Line(leaderLineIndex); if (l.Count == 0) l.Add(point); else l[l.Count - 1] = point; }

        /// <summary>The dogleg's direction: from the line's last vertex towards the content.</summary>
        public Vector3d GetDogleg(int leaderIndex)
        {
            var lines = leaders[leaderIndex];
            var last = lines.Count > 0 && lines[0].Count > 0 ? lines[0][lines[0].Count - 1] : Point3d.Origin;
            var content = ContentType == ContentType.BlockContent ? BlockPosition : TextLocation;
            return new Vector3d(content.X >= last.X ? 1 : -1, 0, 0);
        }

        private IEnumerable<Point3d> Points()
        {
            foreach (var l in leaders) foreach (var line in l) foreach (var p in line) yield return p;
            if (ContentType == ContentType.MTextContent) yield return TextLocation;
            if (ContentType == ContentType.BlockContent) yield return BlockPosition;
        }

        public override Extents3d GeometricExtents
        {
            get { var pts = Points().ToList(); var e = new Extents3d(pts[0], pts[0]); foreach (var p in pts) e.AddPoint(p); return e; }
        }

        public override void TransformBy(Matrix3d transform)
        {
            foreach (var l in leaders) foreach (var line in l) for (int i = 0; i < line.Count; i++) line[i] = line[i].TransformBy(transform);
            TextLocation = TextLocation.TransformBy(transform);
            BlockPosition = BlockPosition.TransformBy(transform);
            MText?.TransformBy(transform);
        }
    }

    public abstract class Dimension : Entity
    {
        public Point3d TextPosition { get; set; }

        internal abstract IEnumerable<Point3d> DefiningPoints { get; }

        public override Extents3d GeometricExtents
        {
            get { var pts = DefiningPoints.ToList(); var e = new Extents3d(pts[0], pts[0]); foreach (var p in pts) e.AddPoint(p); return e; }
        }
    }

    public class AlignedDimension : Dimension
    {
        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public Point3d DimLinePoint { get; set; }
        internal override IEnumerable<Point3d> DefiningPoints => new[] { XLine1Point, XLine2Point, DimLinePoint };

        public override void TransformBy(Matrix3d transform)
        {
            XLine1Point = XLine1Point.TransformBy(transform); XLine2Point = XLine2Point.TransformBy(transform);
            DimLinePoint = DimLinePoint.TransformBy(transform); TextPosition = TextPosition.TransformBy(transform);
        }
    }

    public class ArcDimension : Dimension
    {
        public Point3d Center { get; set; }
        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public Point3d ArcPoint { get; set; }

        internal override IEnumerable<Point3d> DefiningPoints => new[] { Center, XLine1Point, XLine2Point, ArcPoint };

        public override void TransformBy(Matrix3d transform)
        {
            Center = Center.TransformBy(transform); XLine1Point = XLine1Point.TransformBy(transform);
            XLine2Point = XLine2Point.TransformBy(transform); ArcPoint = ArcPoint.TransformBy(transform);
        }
    }

    /// <summary>An image file: Load reads its size in pixels and its resolution.</summary>
    public class RasterImageDef : DBObject
    {
        public string SourceFileName { get; set; } = string.Empty;
        public bool IsLoaded { get; private set; }
        public Vector2d Size { get; private set; }
        public Vector2d ResolutionMMPerPixel { get; set; }

        public void Load()
        {
            using (var image = System.Drawing.Image.FromFile(SourceFileName))
            {
                Size = new Vector2d(image.Width, image.Height);
                ResolutionMMPerPixel = new Vector2d(25.4 / image.HorizontalResolution, 25.4 / image.VerticalResolution);
            }
            IsLoaded = true;
        }

        /// <summary>The image dictionary of the named objects dictionary, or null when there is none.</summary>
        public static ObjectId GetImageDictionary(Database database)
        {
            var nod = (DBDictionary)database.NamedObjectsDictionaryId.Obj;
            return nod.Contains("ACAD_IMAGE_DICT") ? nod.GetAt("ACAD_IMAGE_DICT") : ObjectId.Null;
        }

        public static ObjectId CreateImageDictionary(Database database)
        {
            var id = GetImageDictionary(database);
            return id.IsNull ? ((DBDictionary)database.NamedObjectsDictionaryId.Obj).SetAt("ACAD_IMAGE_DICT", new DBDictionary()) : id;
        }
    }

    /// <summary>An image placed by Orientation: origin at the lower left corner, the axes along
    /// its bottom and left sides, as long as the image is wide and high.</summary>
    public class RasterImage : Entity
    {
        public ObjectId ImageDefId { get; set; }
        public CoordinateSystem3d Orientation { get; set; } = new CoordinateSystem3d(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
        public double Rotation { get; set; }
        public bool ShowImage { get; set; } = true;
        public bool ShowRotation { get; set; }
        public bool ImageTransparency { get; set; }
        public double ImageWidth => Orientation.Xaxis.Length;
        public double ImageHeight => Orientation.Yaxis.Length;
        private RasterImageDef Def => ImageDefId.IsNull ? throw Err.Status("NullObjectId") : (RasterImageDef)ImageDefId.Obj;
        public string Path => ImageDefId.IsNull ? string.Empty : Def.SourceFileName;

        /// <summary>The image's size in pixels and its pixels' size, from its definition.</summary>
        public double Width => Def.Size.X;
        public double Height => Def.Size.Y;

        public void AssociateRasterDef(RasterImageDef imageDef) { ImageDefId = imageDef.ObjectId; }

        /// <summary>Lets go of the image file: the image no longer refers to its definition.</summary>
        public void DetachFile() { ImageDefId = ObjectId.Null; }

        public static void EnableReactors(bool enable) { }

        public override Extents3d GeometricExtents
        {
            get
            {
                var o = Orientation;
                var e = new Extents3d(o.Origin, o.Origin);
                e.AddPoint(o.Origin + o.Xaxis); e.AddPoint(o.Origin + o.Yaxis); e.AddPoint(o.Origin + o.Xaxis + o.Yaxis);
                return e;
            }
        }

        public override void TransformBy(Matrix3d transform)
        {
            var o = Orientation;
            Orientation = new CoordinateSystem3d(o.Origin.TransformBy(transform), o.Xaxis.TransformBy(transform), o.Yaxis.TransformBy(transform));
        }

        /// <summary>The scale the image is shown at, kept as set (the size itself is in Orientation).</summary>
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1.0);
    }

    public class OleFrame : RasterImage { }

    /// <summary>An OLE frame (an embedded document shown as a picture); placed at its lower left corner.</summary>
    public class Ole2Frame : OleFrame
    {
        public Point3d Location => Orientation.Origin;
    }

    public enum StdScaleType { StdScale1To1 = 16 }

    /// <summary>A window of a paper layout onto model space.</summary>
    public class Viewport : Entity
    {
        public Point3d CenterPoint { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Point2d ViewCenter { get; set; }
        public Point3d ViewTarget { get; set; }
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public double ViewHeight { get; set; } = 1;
        public double TwistAngle { get; set; }
        public bool On { get; set; }
        public bool Locked { get; set; }
        public bool NonRectClipOn { get; set; }
        public ObjectId NonRectClipEntityId { get; set; }

        /// <summary>Model units shown per paper unit, from the view's height.</summary>
        public double CustomScale
        {
            get => Height / ViewHeight;
            set => ViewHeight = Height / value;
        }

        /// <summary>The viewport's number: its place among the viewports of its layout, from 1.</summary>
        public int Number
        {
            get
            {
                if (OwnerId.IsNull) return -1;
                int n = 0;
                foreach (ObjectId id in (BlockTableRecord)OwnerId.Obj) { if (id.Obj is Viewport) n++; if (id.Obj == this) return n; }
                return -1;
            }
        }

        public void UpdateDisplay() { }

        public override Extents3d GeometricExtents
        {
            get
            {
                var d = new Vector3d(Width / 2, Height / 2, 0);
                return new Extents3d(CenterPoint - d, CenterPoint + d);
            }
        }

        public override void TransformBy(Matrix3d transform)
        {
            var x = Vector3d.XAxis.TransformBy(transform);
            CenterPoint = CenterPoint.TransformBy(transform);
            Width *= x.Length; Height *= x.Length;
        }
    }

    /// <summary>A view: what the editor shows.</summary>
    public abstract class AbstractViewTableRecord : SymbolTableRecord
    {
        public Point2d CenterPoint { get; set; }
        public double Height { get; set; } = 1;
        public double Width { get; set; } = 1;
        public Point3d Target { get; set; }
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public double ViewTwist { get; set; }
    }

    public class ViewTableRecord : AbstractViewTableRecord { }
}
