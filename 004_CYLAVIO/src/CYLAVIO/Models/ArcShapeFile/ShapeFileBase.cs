using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;

namespace CYLAVIO.Models.ArcShapeFile
{
    /// <summary>
    /// The shapefile's geometry types, numbered as the file stores them.
    /// </summary>
    public enum eShapeType
    {
        NullShape = 0,
        Point = 1,
        PolyLine = 3,
        Polygon = 5,
        MultiPoint = 8,
        PointZ = 11,
        PolyLineZ = 13,
        PolygonZ = 15,
        MultiPointZ = 18,
        PointM = 21,
        PolyLineM = 23,
        PolygonM = 25,
        MultiPointM = 28,
        MultiPatch = 31
    }

    /// <summary>
    /// Edit flags of the open shapefile: a field value changed, a record was written.
    /// </summary>
    internal static class Vessel
    {
        internal static bool PrimaryToggle { get; set; }
        internal static bool SecondaryToggle { get; set; }
    }

    /// <summary>
    /// What a dbf column is beyond its name and type: its width in the row, its decimals and the
    /// text naming it in messages.
    /// </summary>
    public abstract class DbfFieldBase
    {
        public short Width => ((Field)this).Size;
        public short Decimals => ((Field)this).Decimal;
        public string Description => ((Field)this).Name;
    }

    /// <summary>
    /// One point of the current shape; Z and M are null where the shape type has none.
    /// </summary>
    public class Vertice
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double? Z { get; set; }
        public double? M { get; set; }
    }

    /// <summary>
    /// The points of the current shape and their extent.
    /// </summary>
    public class Vertices : CollectionBase
    {
        public Vertice this[int index] => (Vertice)InnerList[index];
        public int VertexCount => Count;
        public Vertice GetVertex(int index) => this[index];

        public void AddVertex(double x, double y, double z) => InnerList.Add(new Vertice { X = x, Y = y, Z = z });
        public void AddVertex(double x, double y, double? z, double? m) => InnerList.Add(new Vertice { X = x, Y = y, Z = z, M = m });

        private IEnumerable<Vertice> All => InnerList.Cast<Vertice>();
        public double XMin => Count == 0 ? 0 : All.Min(v => v.X);
        public double XMax => Count == 0 ? 0 : All.Max(v => v.X);
        public double YMin => Count == 0 ? 0 : All.Min(v => v.Y);
        public double YMax => Count == 0 ? 0 : All.Max(v => v.Y);
        public double? ZMin => All.Min(v => v.Z);
        public double? ZMax => All.Max(v => v.Z);
        public double? MMin => All.Min(v => v.M);
        public double? MMax => All.Max(v => v.M);
    }

    /// <summary>
    /// One ring or line of the current shape: the index of its first and last point.
    /// </summary>
    public class Part
    {
        public int Index { get; set; }
        public int Begins { get; set; }
        public int EndPoint { get; set; }
        public bool IsHole { get; set; }
        public int PartType { get; set; }
    }

    /// <summary>
    /// The attribute columns of the shapefile, with the current record's values.
    /// </summary>
    public class Fields : CollectionBase
    {
        public Field this[int index] => (Field)InnerList[index];
        public Field this[string name] => InnerList.Cast<Field>().FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));

        public void Add(string name, eFieldType type)
        {
            Field field = new Field { Name = name, Type = type };
            field.Size = DefaultSize(type);
            field.Decimal = (short)(type == eFieldType.shpDouble || type == eFieldType.shpNumeric || type == eFieldType.shpFloat || type == eFieldType.shpSingle ? 8 : 0);
            InnerList.Add(field);
        }

        internal void Add(Field field) => InnerList.Add(field);

        internal static short DefaultSize(eFieldType type)
        {
            switch (type)
            {
                case eFieldType.shpBoolean: return 1;
                case eFieldType.shpDate: return 8;
                case eFieldType.shpInteger: return 9;
                case eFieldType.shpLong: return 18;
                case eFieldType.shpDouble:
                case eFieldType.shpNumeric:
                case eFieldType.shpFloat:
                case eFieldType.shpSingle: return 19;
                default: return 254;
            }
        }

        /// <summary>Records in the dbf file these columns were read from.</summary>
        public int RecordCount { get; internal set; }
        /// <summary>Bytes of one row: the delete flag and every column's width.</summary>
        public int RecordLength => 1 + InnerList.Cast<Field>().Sum(f => (int)f.Size);
        /// <summary>Bytes before the first row: 32 of file header, 32 a column, the end mark.</summary>
        public int HeaderLength => 32 + 32 * Count + 1;
    }

    /// <summary>
    /// What a shapefile holds open: its three files, the current record's shape, parts and values,
    /// the file extent. Reading and writing the files goes through NetTopologySuite's shapefile
    /// reader and writer; the record writers of ShapeFile work on the streams and state kept here.
    /// </summary>
    public abstract class ShapeFileBase : IDisposable
    {
        protected string shapeFilePath;
        protected string indexFilePath;
        protected string dbfFilePath;
        protected FileStream shapeStream;
        protected FileStream indexStream;
        protected FileStream dbfStream;
        protected Vertices currentShape = new Vertices();
        protected Parts parts = new Parts();
        protected Fields fieldDefinitions = new Fields();
        protected double xMin, xMax, yMin, yMax, zMin, zMax;
        protected double? mMin, mMax;
        protected int shapeType;
        protected int shapeFileLength;
        protected int recordCount;
        protected bool hasExtendedHeader;
        protected bool includeTimestamp;
        protected string dbfDecimalSeparator = ".";
        protected string cultureDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        private ShapefileWriter writer;
        private List<NetTopologySuite.Features.Feature> records;
        private int currentRecord;

        public Vertices Vertices => currentShape;
        public Parts Parts => parts;
        public Fields Fields => fieldDefinitions;
        public int RecordCount => recordCount;
        /// <summary>True while records are being added rather than edited.</summary>
        public bool RecordMode { get; set; }

        /// <summary>
        /// Opens the shapefile at path: an existing file is read (its columns and record count), a
        /// new one is created with the given shape type once its columns are written.
        /// </summary>
        public void Open(string path, eShapeType type)
        {
            shapeFilePath = Path.ChangeExtension(path, ".shp");
            indexFilePath = Path.ChangeExtension(path, ".shx");
            dbfFilePath = Path.ChangeExtension(path, ".dbf");
            shapeType = (int)type;
            records = null;
            currentRecord = 0;
            fieldDefinitions = new Fields();
            ClearShape();
            if (File.Exists(shapeFilePath))
            {
                records = Shapefile.ReadAllFeatures(shapeFilePath).ToList();
                recordCount = records.Count;
                shapeFileLength = recordCount;
                using (ShapefileReader reader = Shapefile.OpenRead(shapeFilePath))
                {
                    shapeType = (int)reader.ShapeType;
                    for (int i = 0; i < reader.Fields.Count; i++) fieldDefinitions.Add(FromDbf(reader.Fields[i]));
                }
                fieldDefinitions.RecordCount = recordCount;
            }
            else
            {
                recordCount = 0;
                shapeFileLength = 0;
            }
        }

        /// <summary>
        /// Creates the files with the columns added so far; records can be written after this.
        /// </summary>
        public void WriteFieldDefinitions()
        {
            writer?.Dispose();
            ShapefileWriterOptions options = new ShapefileWriterOptions((ShapeType)shapeType);
            foreach (Field field in fieldDefinitions)
            {
                switch (field.Type)
                {
                    case eFieldType.shpBoolean: options.AddLogicalField(field.Name); break;
                    case eFieldType.shpDate: options.AddDateField(field.Name); break;
                    case eFieldType.shpInteger: options.AddNumericInt32Field(field.Name); break;
                    case eFieldType.shpLong: options.AddNumericInt64Field(field.Name); break;
                    case eFieldType.shpDouble:
                    case eFieldType.shpNumeric:
                    case eFieldType.shpFloat:
                    case eFieldType.shpSingle: options.AddNumericDoubleField(field.Name); break;
                    default: options.AddCharacterField(field.Name, field.Size); break;
                }
            }
            writer = Shapefile.OpenWrite(shapeFilePath, options);
            recordCount = 0;
        }

        /// <summary>
        /// Writes the current shape and values as the next record, then clears them for the next.
        /// </summary>
        public void WriteRecord()
        {
            if (writer == null) WriteFieldDefinitions();
            writer.Geometry = BuildGeometry();
            for (int i = 0; i < fieldDefinitions.Count; i++)
            {
                DbfField dbf = writer.Fields[fieldDefinitions[i].Name];
                dbf.Value = ToDbfValue(dbf, fieldDefinitions[i].Value);
            }
            writer.Write();
            recordCount++;
            shapeFileLength = recordCount;
            Vessel.SecondaryToggle = false;
            ClearShape();
            foreach (Field field in fieldDefinitions) field.Value = null;
        }

        /// <summary>
        /// Makes record number record (counted from 1) the current one: its points, parts and values.
        /// </summary>
        public void GoTo(int record)
        {
            currentRecord = record;
            LoadShpData();
            LoadDBFData(record);
        }

        /// <summary>
        /// Writes the coordinate system beside the shapefile (.prj).
        /// </summary>
        public void WriteProjection(string projectionText)
        {
            File.WriteAllText(Path.ChangeExtension(shapeFilePath, ".prj"), projectionText ?? "");
        }

        public void Dispose()
        {
            writer?.Dispose();
            writer = null;
            CloseFile(ref shapeStream);
            CloseFile(ref indexStream);
            CloseFile(ref dbfStream);
        }

        private void ClearShape()
        {
            currentShape = new Vertices();
            parts = new Parts();
        }

        private static Field FromDbf(DbfField dbf)
        {
            Field field = new Field { Name = dbf.Name };
            switch (dbf.FieldType)
            {
                case DbfType.Logical: field.Type = eFieldType.shpBoolean; break;
                case DbfType.Date: field.Type = eFieldType.shpDate; break;
                case DbfType.Float: field.Type = eFieldType.shpFloat; break;
                case DbfType.Numeric: field.Type = dbf.NumericScale > 0 ? eFieldType.shpDouble : eFieldType.shpLong; break;
                default: field.Type = eFieldType.shpText; break;
            }
            field.Size = (short)dbf.Length;
            field.Decimal = (short)dbf.NumericScale;
            return field;
        }

        private static object ToDbfValue(DbfField dbf, object value)
        {
            if (value == null) return null;
            switch (dbf)
            {
                case DbfCharacterField _: return Convert.ToString(value, CultureInfo.InvariantCulture);
                case DbfLogicalField _: return Convert.ToBoolean(value);
                case DbfDateField _: return Convert.ToDateTime(value);
                case DbfNumericInt32Field _: return Convert.ToInt32(value);
                case DbfNumericInt64Field _: return Convert.ToInt64(value);
                default: return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
        }

        // The parts of the current shape: those inserted, else one part of every point.
        private List<Coordinate[]> PartCoordinates()
        {
            List<int> starts = parts.Count == 0 ? new List<int> { 0 } : Enumerable.Range(0, parts.Count).Select(i => parts[i].Begins).ToList();
            List<Coordinate[]> result = new List<Coordinate[]>();
            for (int p = 0; p < starts.Count; p++)
            {
                int end = p + 1 < starts.Count ? starts[p + 1] : currentShape.Count;
                result.Add(Enumerable.Range(starts[p], end - starts[p]).Select(i => ToCoordinate(currentShape[i])).ToArray());
            }
            return result;
        }

        private static Coordinate ToCoordinate(Vertice v) => new CoordinateZM(v.X, v.Y, v.Z ?? 0, v.M ?? double.NaN);

        private Geometry BuildGeometry()
        {
            GeometryFactory factory = NetTopologySuite.NtsGeometryServices.Instance.CreateGeometryFactory();
            ShapeType type = (ShapeType)shapeType;
            if (type.IsPoint()) return factory.CreatePoint(ToCoordinate(currentShape[0]));
            if (type == ShapeType.MultiPoint || type == ShapeType.MultiPointM || type == ShapeType.MultiPointZM)
                return factory.CreateMultiPointFromCoords(currentShape.Cast<Vertice>().Select(ToCoordinate).ToArray());
            List<Coordinate[]> lines = PartCoordinates();
            if (type == ShapeType.PolyLine || type == ShapeType.PolyLineM || type == ShapeType.PolyLineZM)
                return factory.CreateMultiLineString(lines.Select(l => factory.CreateLineString(l)).ToArray());
            // Rings: a part marked as a hole belongs to the shell before it; an open ring is closed.
            List<Polygon> polygons = new List<Polygon>();
            LinearRing shell = null;
            List<LinearRing> holes = new List<LinearRing>();
            for (int p = 0; p < lines.Count; p++)
            {
                Coordinate[] ring = lines[p];
                if (!ring[0].Equals2D(ring[ring.Length - 1])) ring = ring.Concat(new[] { ring[0].Copy() }).ToArray();
                LinearRing linearRing = factory.CreateLinearRing(ring);
                if (shell != null && parts.Count > p && parts[p].IsHole) { holes.Add(linearRing); continue; }
                if (shell != null) polygons.Add(factory.CreatePolygon(shell, holes.ToArray()));
                shell = linearRing;
                holes = new List<LinearRing>();
            }
            polygons.Add(factory.CreatePolygon(shell, holes.ToArray()));
            return factory.CreateMultiPolygon(polygons.ToArray());
        }

        // Fills the points and parts of the current record from the file.
        protected void LoadShpData()
        {
            ClearShape();
            if (records == null || currentRecord < 1 || currentRecord > records.Count) return;
            Geometry geometry = records[currentRecord - 1].Geometry;
            if (geometry == null) return;
            List<(Coordinate[] points, bool hole)> rings = new List<(Coordinate[], bool)>();
            for (int g = 0; g < geometry.NumGeometries; g++)
            {
                Geometry item = geometry.GetGeometryN(g);
                if (item is Polygon polygon)
                {
                    rings.Add((polygon.ExteriorRing.Coordinates, false));
                    foreach (LineString hole in polygon.InteriorRings) rings.Add((hole.Coordinates, true));
                }
                else if (item is LineString line) rings.Add((line.Coordinates, false));
                else foreach (Coordinate c in item.Coordinates) AddPoint(c);
            }
            foreach ((Coordinate[] points, bool hole) in rings)
            {
                parts.InsertPart(parts.Count);
                Part part = parts[parts.Count - 1];
                part.Begins = currentShape.Count;
                part.IsHole = hole;
                foreach (Coordinate c in points) AddPoint(c);
                part.EndPoint = currentShape.Count - 1;
            }
        }

        private void AddPoint(Coordinate c)
        {
            currentShape.AddVertex(c.X, c.Y, double.IsNaN(c.Z) ? (double?)null : c.Z, double.IsNaN(c.M) ? (double?)null : c.M);
        }

        // Fills the columns' values with those of the given record.
        protected void LoadDBFData(int record)
        {
            if (records == null || record < 1 || record > records.Count) return;
            NetTopologySuite.Features.IAttributesTable attributes = records[record - 1].Attributes;
            foreach (Field field in fieldDefinitions)
                field.Value = attributes != null && attributes.Exists(field.Name) ? attributes[field.Name] : null;
        }

        protected void OpenFile(string path, ref FileStream stream)
        {
            if (stream == null) stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
        }

        protected void CloseFile(ref FileStream stream)
        {
            stream?.Dispose();
            stream = null;
        }

        protected void OpenStream(string path, ref FileStream stream) => OpenFile(path, ref stream);
        protected void CloseStream(ref FileStream stream) => CloseFile(ref stream);

        /// <summary>
        /// Length in 16-bit words of the current shape's record content, as its shape type lays it out.
        /// </summary>
        protected int GetContentLength()
        {
            int n = currentShape.Count, p = Math.Max(parts.Count, 1), bytes;
            switch ((eShapeType)shapeType)
            {
                case eShapeType.Point: bytes = 20; break;
                case eShapeType.PointM: bytes = 28; break;
                case eShapeType.PointZ: bytes = 36; break;
                case eShapeType.MultiPoint: bytes = 40 + 16 * n; break;
                case eShapeType.MultiPointM: bytes = 56 + 24 * n; break;
                case eShapeType.MultiPointZ: bytes = 72 + 32 * n; break;
                case eShapeType.PolyLine:
                case eShapeType.Polygon: bytes = 44 + 4 * p + 16 * n; break;
                case eShapeType.PolyLineM:
                case eShapeType.PolygonM: bytes = 60 + 4 * p + 24 * n; break;
                case eShapeType.PolyLineZ:
                case eShapeType.PolygonZ: bytes = 76 + 4 * p + 32 * n; break;
                case eShapeType.MultiPatch: bytes = 76 + 8 * p + 32 * n; break;
                default: bytes = 4; break;
            }
            return bytes / 2;
        }

        /// <summary>The text as single bytes, the way dbf rows and headers hold it.</summary>
        protected byte[] make32ByteHeader(string text) => Encoding.Default.GetBytes(text ?? "");

        /// <summary>A column name as the 11 bytes of its dbf descriptor, zero-padded.</summary>
        protected byte[] BconvertFrom(string name)
        {
            byte[] buffer = new byte[11];
            byte[] bytes = Encoding.ASCII.GetBytes(name ?? "");
            Array.Copy(bytes, buffer, Math.Min(bytes.Length, 10));
            return buffer;
        }

        /// <summary>The columns and record count a dbf stream's header describes.</summary>
        protected Fields ReadFieldsFile(FileStream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            Fields fields = new Fields();
            using (DbfReader reader = new DbfReader(new NonClosing(stream), Encoding.Default))
            {
                foreach (DbfField dbf in reader.Fields) fields.Add(FromDbf(dbf));
                fields.RecordCount = reader.RecordCount;
            }
            return fields;
        }

        /// <summary>Writes a dbf header for the columns to the stream, replacing what it held.</summary>
        protected void LoadFieldHeaders(ref Fields fields, FileStream stream)
        {
            ShapefileWriterOptions options = new ShapefileWriterOptions(ShapeType.Point);
            foreach (Field field in fields) options.AddCharacterField(field.Name, field.Size);
            stream.SetLength(0);
            using (new DbfWriter(new NonClosing(stream), options.Fields, Encoding.Default)) { }
        }

        /// <summary>Reads row number record (from 1) of a dbf stream into the columns' values.</summary>
        protected void ReadRecord(int record, FileStream stream, ref Fields fields)
        {
            stream.Seek(0, SeekOrigin.Begin);
            using (DbfReader reader = new DbfReader(new NonClosing(stream), Encoding.Default))
            {
                NetTopologySuite.Features.IAttributesTable row = reader.ReadEntry(record - 1);
                foreach (Field field in fields) field.Value = row.Exists(field.Name) ? row[field.Name] : null;
            }
        }

        /// <summary>Writes the current values as row number record of the dbf file.</summary>
        protected void WriteDbfFile(int record)
        {
            OpenFile(dbfFilePath, ref dbfStream);
            Fields fields = ReadFieldsFile(dbfStream);
            long start = fields.HeaderLength + (long)fields.RecordLength * (record - 1);
            byte[] row = Enumerable.Repeat((byte)' ', fields.RecordLength).ToArray();
            int position = 1;
            for (int i = 0; i < fields.Count && i < fieldDefinitions.Count; i++)
            {
                byte[] text = make32ByteHeader(Convert.ToString(fieldDefinitions[i].Value, CultureInfo.InvariantCulture));
                Array.Copy(text, 0, row, position, Math.Min(text.Length, fields[i].Size));
                position += fields[i].Size;
            }
            dbfStream.Seek(start, SeekOrigin.Begin);
            dbfStream.Write(row, 0, row.Length);
            CloseFile(ref dbfStream);
        }

        // Lets the dbf reader and writer work on a stream the shapefile keeps open.
        private class NonClosing : Stream
        {
            private readonly Stream inner;
            public NonClosing(Stream inner) { this.inner = inner; }
            public override bool CanRead => inner.CanRead;
            public override bool CanSeek => inner.CanSeek;
            public override bool CanWrite => inner.CanWrite;
            public override long Length => inner.Length;
            public override long Position { get => inner.Position; set => inner.Position = value; }
            public override void Flush() => inner.Flush();
            public override int Read(byte[] buffer, int offset, int count) => inner.Read(buffer, offset, count);
            public override long Seek(long offset, SeekOrigin origin) => inner.Seek(offset, origin);
            public override void SetLength(long value) => inner.SetLength(value);
            public override void Write(byte[] buffer, int offset, int count) => inner.Write(buffer, offset, count);
            protected override void Dispose(bool disposing) => inner.Flush();
        }
    }
}
