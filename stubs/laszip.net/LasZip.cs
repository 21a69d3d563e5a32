// Stand-in for the outside library laszip.net (LAS point cloud reader), which NuGet doesn't serve
// here: reads uncompressed LAS files (versions 1.0-1.4, point formats 0-10), their header and point
// records as the callers use them. Compressed (LAZ) files are not decoded: opening one fails.
using System;
using System.IO;

namespace laszip.net
{
    public class laszip_header
    {
        public uint number_of_point_records;
    }

    public class laszip_point
    {
        /// <summary>Red, green, blue (and near infrared), 0 where the point format has no colour.</summary>
        public ushort[] rgb = new ushort[4];
    }

    public class laszip_dll
    {
        public laszip_header header = new laszip_header();
        public laszip_point point = new laszip_point();

        private BinaryReader reader;
        private long pointsLeft;
        private int format, recordLength;
        private double[] scale = new double[3], offset = new double[3];
        private readonly int[] raw = new int[3];

        public static laszip_dll laszip_create() => new laszip_dll();

        /// <summary>Opens the file and reads its header; 0 when it can be read, 1 otherwise.</summary>
        public int laszip_open_reader(string file_name, ref bool is_compressed)
        {
            var r = new BinaryReader(File.OpenRead(file_name));
            if (new string(r.ReadChars(4)) != "LASF") { r.Dispose(); return 1; }
            r.BaseStream.Position = 24;
            byte major = r.ReadByte(), minor = r.ReadByte();
            r.BaseStream.Position = 96;
            uint pointOffset = r.ReadUInt32();
            r.ReadUInt32();
            byte pointFormat = r.ReadByte();
            recordLength = r.ReadUInt16();
            long count = r.ReadUInt32();
            r.BaseStream.Position = 131;
            for (int i = 0; i < 3; i++) scale[i] = r.ReadDouble();
            for (int i = 0; i < 3; i++) offset[i] = r.ReadDouble();
            if (major == 1 && minor >= 4 && count == 0) { r.BaseStream.Position = 247; count = (long)r.ReadUInt64(); }
            // A compressed file marks its point format with the two high bits.
            is_compressed = (pointFormat & 0x80) != 0;
            if (is_compressed) { r.Dispose(); return 1; }
            format = pointFormat & 0x3F;
            header.number_of_point_records = (uint)Math.Min(count, uint.MaxValue);
            pointsLeft = count;
            r.BaseStream.Position = pointOffset;
            reader = r;
            return 0;
        }

        /// <summary>Reads the next point record; 0 when read, 1 past the last one.</summary>
        public int laszip_read_point()
        {
            if (reader == null || pointsLeft <= 0) return 1;
            byte[] rec = reader.ReadBytes(recordLength);
            if (rec.Length < recordLength) return 1;
            pointsLeft--;
            for (int i = 0; i < 3; i++) raw[i] = BitConverter.ToInt32(rec, 4 * i);
            // Formats 2, 3, 5 and 7, 8, 10 carry a colour, after the core record (20 bytes, 28 with
            // a GPS time in formats 3 and 5; 30 in formats 6-10).
            int at = format == 2 ? 20 : format == 3 || format == 5 ? 28 : format == 7 || format == 8 || format == 10 ? 30 : -1;
            for (int i = 0; i < 4; i++) point.rgb[i] = 0;
            if (at >= 0) for (int i = 0; i < 3; i++) point.rgb[i] = BitConverter.ToUInt16(rec, at + 2 * i);
            if (format == 8 || format == 10) point.rgb[3] = BitConverter.ToUInt16(rec, at + 6);
            return 0;
        }

        /// <summary>The last point's x, y, z: its stored integers scaled and offset as the header says.</summary>
        public int laszip_get_coordinates(double[] coordinates)
        {
            for (int i = 0; i < 3; i++) coordinates[i] = raw[i] * scale[i] + offset[i];
            return 0;
        }

        public int laszip_close_reader()
        {
            reader?.Dispose();
            reader = null;
            return 0;
        }
    }
}
