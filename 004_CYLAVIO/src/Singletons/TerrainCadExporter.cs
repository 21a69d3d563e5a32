/*
 * Reads an image file's pixel size from its header bytes, draws two kinds of legend into the model
 * space of the working drawing, samples a triangulated surface inside a chosen boundary to write a
 * raster file, and turns elevations into red, green and blue values. ReadRasterDimensions runs a
 * chain of header signature tests and uses the small byte-order helpers and ReadTiffDimensions to
 * read the numbers. Both legend methods first create a text style and store its id in the shared
 * static TextStyleIds.XSEC_TS_LineCountId. They then lock the document, add every new entity in
 * one transaction, and group the new ids only after the transaction has committed and been
 * disposed. ExportGeotiff picks a boundary, asks for a file name, samples the grid and writes the
 * file, in that order.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.IO;
using Teigha.Colors;
using Db = Teigha.DatabaseServices.Database;
using CYLAVIO.Models.Raster;
using System.Collections.Generic;
using System;
using CYLAVIO.Settings;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Topography;
using System.Linq;
using LanlaZa.EditorInput;
using CYLAVIO.ViewModels.Export_VMs;

#pragma warning disable
namespace Singletons {
    /// <summary>
    /// Static helpers only; the class holds no state of its own, and the legend methods share state
    /// only through TextStyleIds.XSEC_TS_LineCountId.
    /// </summary>
    internal class TerrainCadExporter {
        /// <summary>
        /// Returns (width, height) for the first header signature that matches, trying the branches
        /// in source order. Each branch seeks to its own position before reading, so a branch that
        /// moves the stream and fails, such as the segment walk, does not upset the later tests.
        /// These tests use only the header array read at the start. If no branch returns, an
        /// exception with a StringTable message is thrown.
        /// </summary>
        public static (int Width, int Height) ReadRasterDimensions(string path) {
            // The file mode and access are cast from stored integers, so the open behaviour
            // depends on those values and not on literals here.
            FileStream stream = new FileStream(path, (FileMode)ResourceConstants.ReadInt32(115152), (FileAccess)ResourceConstants.ReadInt32(115156));
            try {
                BinaryReader reader = new BinaryReader(stream);
                try {
                    // All later signature tests index into this array. If the file is shorter than
                    // the requested count, ReadBytes returns a shorter array, and an index past
                    // its end throws IndexOutOfRangeException before any format is chosen.
                    byte[] header = reader.ReadBytes(ResourceConstants.ReadInt32(115160));
                    // The flag comes from a nested test: when the first header byte matches, the
                    // second byte decides between 1 and 0; otherwise the flag takes a stored
                    // value. The branch below runs only when the flag is nonzero.
                    int isPng = header[ResourceConstants.ReadInt32(115164)] == ResourceConstants.ReadInt32(115168)
                        ? (header[ResourceConstants.ReadInt32(115172)] == ResourceConstants.ReadInt32(115176) ? 1 : 0)
                        : ResourceConstants.ReadInt32(115180);
                    if (isPng != 0) {
                        // After seeking, width and then height are read as two consecutive values
                        // through ReadBigEndianInt32, so their byte order comes from that helper
                        // rather than from BinaryReader.
                        stream.Seek(ResourceConstants.ReadInt32(115184), (SeekOrigin)ResourceConstants.ReadInt32(115188));
                        int width = ReadBigEndianInt32(reader);
                        int height = ReadBigEndianInt32(reader);
                        return (width, height);
                    }
                    // The test is inverted compared with the one above: a mismatch on the first
                    // compared byte yields a stored value, and only a match lets the second byte
                    // decide.
                    int isJpeg = header[ResourceConstants.ReadInt32(115192)] != ResourceConstants.ReadInt32(115196)
                        ? ResourceConstants.ReadInt32(115208)
                        : (header[ResourceConstants.ReadInt32(115200)] == ResourceConstants.ReadInt32(115204) ? 1 : 0);
                    if (isJpeg != 0) {
                        stream.Seek(ResourceConstants.ReadInt32(115212), (SeekOrigin)ResourceConstants.ReadInt32(115216));
                        // Walks header segments while each one starts with the stored lead byte.
                        // When a byte differs, the loop ends without returning, and control falls
                        // through to the later format tests.
                        while (reader.ReadByte() == ResourceConstants.ReadInt32(115244)) {
                            byte marker = reader.ReadByte();
                            // The segment length is read big-endian straight after the marker
                            // byte, and that order must hold for the skip below to land on the
                            // next segment.
                            ushort segmentLength = ReadBigEndianUInt16(reader);
                            // Decides from the marker byte's range whether this segment carries
                            // the frame size. A marker below the stored lower bound takes a stored
                            // value; otherwise the flag comes from comparing the upper-bound test
                            // with a stored value.
                            int isFrameHeader = marker < ResourceConstants.ReadInt32(115220)
                                ? ResourceConstants.ReadInt32(115232)
                                : ((marker > ResourceConstants.ReadInt32(115224) ? 1 : 0) == ResourceConstants.ReadInt32(115228) ? 1 : 0);
                            if (isFrameHeader != 0) {
                                // The precision byte is read only to move past it, because height
                                // and width follow it.
                                byte precision = reader.ReadByte();
                                // Height is read before width here, which is the reverse of the
                                // order used in the other branches.
                                int height = ReadBigEndianUInt16(reader);
                                int width = ReadBigEndianUInt16(reader);
                                return (width, height);
                            }
                            // Skips the rest of a segment that holds no size: the stored amount
                            // already consumed is subtracted from the segment length, and the seek
                            // is relative to the origin held in the stored value.
                            stream.Seek(segmentLength - ResourceConstants.ReadInt32(115236), (SeekOrigin)ResourceConstants.ReadInt32(115240));
                        }
                    }
                    // The same two-byte inverted test pattern as above, with its own stored
                    // offsets and values.
                    int isBmp = header[ResourceConstants.ReadInt32(115248)] != ResourceConstants.ReadInt32(115252)
                        ? ResourceConstants.ReadInt32(115264)
                        : (header[ResourceConstants.ReadInt32(115256)] == ResourceConstants.ReadInt32(115260) ? 1 : 0);
                    if (isBmp != 0) {
                        stream.Seek(ResourceConstants.ReadInt32(115268), (SeekOrigin)ResourceConstants.ReadInt32(115272));
                        // These are BinaryReader.ReadInt32 calls, so both values are read
                        // little-endian.
                        int width = reader.ReadInt32();
                        int height = reader.ReadInt32();
                        // The stored height can be negative, and Math.Abs turns it into a positive
                        // count, so -480 is returned as 480.
                        return (width, Math.Abs(height));
                    }
                    // Both of the first two compared bytes must match before the third byte
                    // decides; if either differs, the flag is a stored value.
                    int isGif = !(header[ResourceConstants.ReadInt32(115276)] == ResourceConstants.ReadInt32(115280) && header[ResourceConstants.ReadInt32(115284)] == ResourceConstants.ReadInt32(115288))
                        ? ResourceConstants.ReadInt32(115300)
                        : (header[ResourceConstants.ReadInt32(115292)] == ResourceConstants.ReadInt32(115296) ? 1 : 0);
                    if (isGif != 0) {
                        // The logical screen size follows the six-byte GIF signature and version,
                        // so the stream is moved there before the two little-endian reads.
                        stream.Seek(6, SeekOrigin.Begin);
                        // ReadUInt16 is little-endian, so the bytes 0x40 0x01 give 0x40 + 0x01 ×
                        // 256 = 320.
                        int width = reader.ReadUInt16();
                        int height = reader.ReadUInt16();
                        return (width, height);
                    }
                    // Four bytes must all match before a fifth decides the flag, which stops a
                    // file that shares only part of this signature from entering the branch.
                    int isWebp = !(header[ResourceConstants.ReadInt32(115304)] == ResourceConstants.ReadInt32(115308)
                                   && header[ResourceConstants.ReadInt32(115312)] == ResourceConstants.ReadInt32(115316)
                                   && header[ResourceConstants.ReadInt32(115320)] == ResourceConstants.ReadInt32(115324)
                                   && header[ResourceConstants.ReadInt32(115328)] == ResourceConstants.ReadInt32(115332))
                        ? ResourceConstants.ReadInt32(115344)
                        : (header[ResourceConstants.ReadInt32(115336)] == ResourceConstants.ReadInt32(115340) ? 1 : 0);
                    if (isWebp != 0) {
                        // Seeks to the stored offset where the size bytes begin; the four bytes
                        // are read in the order h1, h2, w1, w2.
                        stream.Seek(ResourceConstants.ReadInt32(115348), (SeekOrigin)ResourceConstants.ReadInt32(115352));
                        byte h1 = reader.ReadByte();
                        byte h2 = reader.ReadByte();
                        // The first byte is used whole, and the second is masked and shifted above
                        // it. The variables named h1 and h2 feed width, and w1 and w2 feed height.
                        int width = h1 + ((h2 & ResourceConstants.ReadInt32(115356)) << ResourceConstants.ReadInt32(115360));
                        byte w1 = reader.ReadByte();
                        byte w2 = reader.ReadByte();
                        int height = w1 + ((w2 & ResourceConstants.ReadInt32(115364)) << ResourceConstants.ReadInt32(115368));
                        return (width, height);
                    }
                    // A three-level test: when the first two compared bytes both match, a stored
                    // value is used at once. Otherwise a third byte must match before a fourth
                    // byte sets the flag.
                    int isTiff = (header[ResourceConstants.ReadInt32(115372)] == ResourceConstants.ReadInt32(115376) && header[ResourceConstants.ReadInt32(115380)] == ResourceConstants.ReadInt32(115384))
                        ? ResourceConstants.ReadInt32(115408)
                        : (header[ResourceConstants.ReadInt32(115388)] != ResourceConstants.ReadInt32(115392)
                            ? ResourceConstants.ReadInt32(115404)
                            : (header[ResourceConstants.ReadInt32(115396)] == ResourceConstants.ReadInt32(115400) ? 1 : 0));
                    if (isTiff != 0) {
                        // The byte-order flag handed to ReadTiffDimensions comes from one header
                        // byte compared with a stored value; every multi-byte read in that method
                        // depends on it.
                        return ReadTiffDimensions(reader, header[ResourceConstants.ReadInt32(115412)] == ResourceConstants.ReadInt32(115416));
                    }
                    // Reached when no signature test produced a nonzero flag; the message text
                    // comes from StringTable.
                    throw new Exception(StringTable.ReadInternedString(151319));

                } finally {
                    // The reader is disposed before the stream in the outer finally. Disposing a
                    // FileStream that is already closed does not throw, so the second dispose is
                    // harmless.
                    if (reader != null)
                        reader.Dispose();

                }

            } finally {
                if (stream != null)
                    stream.Dispose();
            }
        }

        /// <summary>
        /// Reads a stored number of bytes and joins them with stored shifts, each shifted byte ORed
        /// into the result. The final byte is used unshifted, as the least significant part. A
        /// short read returns fewer bytes, and indexing past them throws.
        /// </summary>
        private static int ReadBigEndianInt32(BinaryReader reader) {
            byte[] bytes = reader.ReadBytes(ResourceConstants.ReadInt32(115420));
            return bytes[ResourceConstants.ReadInt32(115424)] << ResourceConstants.ReadInt32(115428)
                   | bytes[ResourceConstants.ReadInt32(115432)] << ResourceConstants.ReadInt32(115436)
                   | bytes[ResourceConstants.ReadInt32(115440)] << ResourceConstants.ReadInt32(115444)
                   | bytes[ResourceConstants.ReadInt32(115448)];
        }

        /// <summary>
        /// Two-byte form of the helper above: the byte at the first stored index is shifted up, and
        /// the byte at the second index fills the low bits. The cast to ushort keeps only 16 bits.
        /// </summary>
        private static ushort ReadBigEndianUInt16(BinaryReader reader) {
            byte[] bytes = reader.ReadBytes(ResourceConstants.ReadInt32(115452));
            return (ushort)(bytes[ResourceConstants.ReadInt32(115456)] << ResourceConstants.ReadInt32(115460) | bytes[ResourceConstants.ReadInt32(115464)]);
        }

        /// <summary>
        /// Reads the image size from an image file directory. It seeks to a stored position to find
        /// the directory offset, then scans entries until both size tags have been seen. Every
        /// multi-byte value follows the littleEndian flag: BinaryReader for little-endian, and the
        /// local big-endian helpers otherwise.
        /// </summary>
        private static (int, int) ReadTiffDimensions(
            BinaryReader reader, bool littleEndian) {
            reader.BaseStream.Seek(ResourceConstants.ReadInt32(115468), (SeekOrigin)ResourceConstants.ReadInt32(115472));
            // The directory offset is an unsigned 32-bit value, so it can point anywhere in the
            // first 4 GiB of the file.
            uint directoryOffset = littleEndian ? reader.ReadUInt32() : ReadBigEndianUInt32(reader);
            // The seek origin is a stored value, so the offset is taken relative to the origin
            // that value names.
            reader.BaseStream.Seek(directoryOffset, (SeekOrigin)ResourceConstants.ReadInt32(115476));
            // The entry count bounds the loop; a count of zero skips the loop and goes straight to
            // the exception.
            ushort entryCount = littleEndian ? reader.ReadUInt16() : ReadBigEndianUInt16(reader);
            int width = ResourceConstants.ReadInt32(115480);
            int height = ResourceConstants.ReadInt32(115484);
            // Each pass reads exactly 12 bytes (2 + 2 + 4 + 4), so the reader stays aligned on
            // entry boundaries without any extra seeks.
            for (int entry = ResourceConstants.ReadInt32(115488); entry < entryCount; entry += ResourceConstants.ReadInt32(115516)) {
                ushort tag = littleEndian ? reader.ReadUInt16() : ReadBigEndianUInt16(reader);
                ushort fieldType = littleEndian ? reader.ReadUInt16() : ReadBigEndianUInt16(reader);
                uint valueCount = littleEndian ? reader.ReadUInt32() : ReadBigEndianUInt32(reader);
                // The value field is always read as 32 bits, whatever the field type says. A
                // big-endian short value sits in the high half and is shifted down.
                uint value = littleEndian ? reader.ReadUInt32() : ReadBigEndianUInt32(reader);
                if (!littleEndian && fieldType == 3) value >>= 16;
                // A later entry with the same tag overwrites an earlier one, so the last
                // occurrence wins.
                if (tag == ResourceConstants.ReadInt32(115492)) width = (int)value;
                if (tag == ResourceConstants.ReadInt32(115496)) height = (int)value;
                // The found flag is tested after every entry, so the method returns as soon as the
                // stored conditions on width and height hold, without reading the rest of the
                // directory.
                int found = width == ResourceConstants.ReadInt32(115500)
                    ? ResourceConstants.ReadInt32(115512)
                    : ((height == ResourceConstants.ReadInt32(115504) ? 1 : 0) == ResourceConstants.ReadInt32(115508) ? 1 : 0);
                if (found != 0)
                    return (width, height);
            }
            // Reached when the directory runs out of entries before the found test succeeds.
            throw new Exception(StringTable.ReadInternedString(151392));
        }

        /// <summary>
        /// The 32-bit unsigned form of the big-endian helpers. Each byte is cast to uint before
        /// shifting, so a top byte with its high bit set does not turn into a negative intermediate
        /// value.
        /// </summary>
        private static uint ReadBigEndianUInt32(BinaryReader reader) {
            byte[] bytes = reader.ReadBytes(ResourceConstants.ReadInt32(115520));
            return (uint)bytes[ResourceConstants.ReadInt32(115524)] << ResourceConstants.ReadInt32(115528) |
                   (uint)bytes[ResourceConstants.ReadInt32(115532)] << ResourceConstants.ReadInt32(115536) |
                   (uint)bytes[ResourceConstants.ReadInt32(115540)] << ResourceConstants.ReadInt32(115544) |
                   bytes[ResourceConstants.ReadInt32(115548)];
        }

        /// <summary>
        /// Draws a framed legend at insertionPoint on layerName, holding a title, two
        /// gradient-filled bars, and start and end value labels read from the legend. The layer is
        /// created before the document is locked. All entities go in through one transaction, and
        /// they are grouped only after that transaction has committed.
        /// </summary>
        public static void DrawGradientLegend(Point3d insertionPoint, GradientLegend legend, string layerName) {
            // The current UCS matrix is read once, and only text positions are transformed by it;
            // the frame and bars are only displaced by the insertion point.
            Matrix3d ucs = Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;
            List<Entity> entities = new List<Entity>();
            Db database = HostApplicationServices.WorkingDatabase;
            Document document = Application.DocumentManager.MdiActiveDocument;
            ObjectIdCollection ids = new ObjectIdCollection();
            // Frame width and height come from stored values. The frame is drawn down from y = 0,
            // which is why the lower vertices use -height.
            double width = ResourceConstants.ReadDouble(115588);
            double height = ResourceConstants.ReadDouble(115596);
            // Overwrites the shared static style id that every text entity below uses.
            // DrawElevationLegend writes the same field, so whichever method ran last decides its
            // value.
            TextStyleIds.XSEC_TS_LineCountId =
                ObjectIdResolver.GetStyleId(
                    TextStyleDataFactory.CreateTextStyle(TextStyles.tsLineCount, StringTable.ReadInternedString(72096), ResourceConstants.ReadInt32(115604) != 0, ResourceConstants.ReadInt32(115608) != 0,
                        ResourceConstants.ReadDouble(115612), ResourceConstants.ReadDouble(115620)));
            // The layer is created before any entity is assigned to it, because the loop at the
            // end sets entity.Layer to this name.
            DatabaseLayerAdder.CreateLayer(database, layerName, ResourceConstants.ReadInt32(115628) != 0, (short)ResourceConstants.ReadInt32(115632));
            // The document lock is held for the whole transaction and released in the outer
            // finally, even if an exception is thrown inside.
            DocumentLock documentLock = document.LockDocument();
            try {
                Transaction transaction = database.TransactionManager.StartTransaction();
                try {
                    // Both the block table and model space are opened with modes cast from stored
                    // values; appending entities needs model space opened for write.
                    BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, (OpenMode)ResourceConstants.ReadInt32(115636));
                    BlockTableRecord modelSpace = (BlockTableRecord)transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], (OpenMode)ResourceConstants.ReadInt32(115640));
                    // The frame is a four-vertex polyline built at the origin. Its corners are
                    // (stored x, stored y), (width, stored y), (width, -height) and (stored x,
                    // -height), and it is then moved by the insertion offset.
                    Polyline frame = new Polyline();
                    frame.AddVertexAt(ResourceConstants.ReadInt32(115644), new Point2d(ResourceConstants.ReadDouble(115648), ResourceConstants.ReadDouble(115656)), ResourceConstants.ReadDouble(115664), ResourceConstants.ReadDouble(115672), ResourceConstants.ReadDouble(115680));
                    frame.AddVertexAt(ResourceConstants.ReadInt32(115688), new Point2d(width, ResourceConstants.ReadDouble(115692)), ResourceConstants.ReadDouble(115700), ResourceConstants.ReadDouble(115708), ResourceConstants.ReadDouble(115716));
                    frame.AddVertexAt(ResourceConstants.ReadInt32(115724), new Point2d(width, -height), ResourceConstants.ReadDouble(115728), ResourceConstants.ReadDouble(115736), ResourceConstants.ReadDouble(115744));
                    frame.AddVertexAt(ResourceConstants.ReadInt32(115752), new Point2d(ResourceConstants.ReadDouble(115756), -height), ResourceConstants.ReadDouble(115764), ResourceConstants.ReadDouble(115772), ResourceConstants.ReadDouble(115780));
                    frame.Closed = ResourceConstants.ReadInt32(115788) != 0;
                    // Every entity in this method is moved by insertionPoint minus the origin, so
                    // the whole legend is drawn in local coordinates and shifted as one.
                    frame.TransformBy(Matrix3d.Displacement(insertionPoint - Point3d.Origin));
                    modelSpace.AppendEntity(frame);
                    transaction.AddNewlyCreatedDBObject(frame, ResourceConstants.ReadInt32(115792) != 0);
                    entities.Add(frame);

                    // The title is centred horizontally by width divided by a stored value. Its
                    // text comes from GradientLegendTitleReader, and its colour index is a stored
                    // value.
                    DBText title = new DBText();
                    title.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
                    title.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(115796);
                    Point3d position = new Point3d(width / ResourceConstants.ReadDouble(115800), ResourceConstants.ReadDouble(115808), ResourceConstants.ReadDouble(115816));
                    // The UCS transform is applied before the insertion displacement at the next
                    // step, so the title ends up at UCS(position) + (insertionPoint - origin).
                    DbTextPositionSetter.PlaceText(title, position.TransformBy(ucs));
                    title.TextString = GradientLegendTitleReader.GetTitle(legend);
                    title.Height = ResourceConstants.ReadDouble(115824);
                    entities.Add(title);
                    title.TransformBy(Matrix3d.Displacement(insertionPoint - Point3d.Origin));
                    title.ColorIndex = ResourceConstants.ReadInt32(115832);
                    modelSpace.AppendEntity(title);
                    transaction.AddNewlyCreatedDBObject(title, ResourceConstants.ReadInt32(115836) != 0);

                    // The two bars are built by DrawRectangle from stored corners and sizes, then
                    // displaced like the frame.
                    Polyline firstBar = DrawRectangle(new Point2d(ResourceConstants.ReadDouble(115840), ResourceConstants.ReadDouble(115848)), ResourceConstants.ReadDouble(115856), ResourceConstants.ReadDouble(115864));
                    Polyline secondBar = DrawRectangle(new Point2d(ResourceConstants.ReadDouble(115872), ResourceConstants.ReadDouble(115880)), ResourceConstants.ReadDouble(115888), ResourceConstants.ReadDouble(115896));
                    firstBar.TransformBy(Matrix3d.Displacement(insertionPoint - Point3d.Origin));
                    secondBar.TransformBy(Matrix3d.Displacement(insertionPoint - Point3d.Origin));
                    entities.Add(firstBar);
                    entities.Add(secondBar);
                    // The bars must be appended to model space before the hatches are made,
                    // because CreateGradientHatch builds its loop from the bar's ObjectId, which
                    // exists only once the bar is in the database.
                    modelSpace.AppendEntity(firstBar);
                    transaction.AddNewlyCreatedDBObject(firstBar, ResourceConstants.ReadInt32(115904) != 0);
                    modelSpace.AppendEntity(secondBar);
                    transaction.AddNewlyCreatedDBObject(secondBar, ResourceConstants.ReadInt32(115908) != 0);

                    // Each hatch gets its own pair of colour indexes and gradient value, all from
                    // stored values; the colour method is also a stored value cast to ColorMethod.
                    Hatch firstHatch = CreateGradientHatch(firstBar,
                        Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(115912), (short)ResourceConstants.ReadInt32(115916)),
                        Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(115920), (short)ResourceConstants.ReadInt32(115924)),
                        ResourceConstants.ReadDouble(115928));
                    Hatch secondHatch = CreateGradientHatch(secondBar,
                        Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(115936), (short)ResourceConstants.ReadInt32(115940)),
                        Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(115944), (short)ResourceConstants.ReadInt32(115948)),
                        ResourceConstants.ReadDouble(115952));
                    entities.Add(firstHatch);
                    entities.Add(secondHatch);
                    modelSpace.AppendEntity(firstHatch);
                    transaction.AddNewlyCreatedDBObject(firstHatch, ResourceConstants.ReadInt32(115960) != 0);
                    modelSpace.AppendEntity(secondHatch);
                    transaction.AddNewlyCreatedDBObject(secondHatch, ResourceConstants.ReadInt32(115964) != 0);

                    // The start label shows GradientLegendMinValueReader's value, formatted with a
                    // StringTable format string and placed the same way as the title.
                    DBText startLabel = new DBText();
                    startLabel.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
                    startLabel.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(115968);
                    position = new Point3d(ResourceConstants.ReadDouble(115972), ResourceConstants.ReadDouble(115980), ResourceConstants.ReadDouble(115988));
                    DbTextPositionSetter.PlaceText(startLabel, position.TransformBy(ucs));
                    double labelValue = GradientLegendMinValueReader.GetStartValue(legend);
                    // The same format string is used for the end label, so both numbers appear in
                    // the same style.
                    startLabel.TextString = labelValue.ToString(StringTable.ReadInternedString(135565));
                    startLabel.Height = ResourceConstants.ReadDouble(115996);
                    entities.Add(startLabel);
                    startLabel.TransformBy(Matrix3d.Displacement(insertionPoint - Point3d.Origin));
                    startLabel.ColorIndex = ResourceConstants.ReadInt32(116004);
                    modelSpace.AppendEntity(startLabel);
                    transaction.AddNewlyCreatedDBObject(startLabel, ResourceConstants.ReadInt32(116008) != 0);

                    DBText endLabel = new DBText();
                    endLabel.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
                    endLabel.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(116012);
                    position = new Point3d(ResourceConstants.ReadDouble(116016), ResourceConstants.ReadDouble(116024), ResourceConstants.ReadDouble(116032));
                    DbTextPositionSetter.PlaceText(endLabel, position.TransformBy(ucs));
                    // labelValue is reused here for the end value from GradientLegendMaxReader.
                    labelValue = GradientLegendMaxReader.GetEndValue(legend);
                    endLabel.TextString = labelValue.ToString(StringTable.ReadInternedString(135565));
                    endLabel.Height = ResourceConstants.ReadDouble(116040);
                    entities.Add(endLabel);
                    endLabel.TransformBy(Matrix3d.Displacement(insertionPoint - Point3d.Origin));
                    endLabel.ColorIndex = ResourceConstants.ReadInt32(116048);
                    modelSpace.AppendEntity(endLabel);
                    transaction.AddNewlyCreatedDBObject(endLabel, ResourceConstants.ReadInt32(116052) != 0);

                    // Layer names are set and ids collected only after every entity has been
                    // appended, so each ObjectId added to the collection is a database id.
                    foreach (Entity entity in entities) {
                        entity.Layer = layerName;
                        ids.Add(entity.ObjectId);
                    }
                    // Without this commit, disposing the transaction in the finally below would
                    // discard every entity added above.
                    transaction.Commit();
                } finally {
                    if (transaction != null)
                        transaction.Dispose();
                }
            } finally {
                if (documentLock != null)
                    documentLock.Dispose();
            }
            // The group name joins a stored base string with a number that
            // DateTimeMillisecondReader takes from the current time.
            string groupName = StringTable.ReadInternedString(151640);
            DateTime now = DateTime.Now;
            int stamp = DateTimeMillisecondReader.GetMillisecond(ref now);
            // Grouping runs after the lock and transaction are released, and it uses the ids of
            // the committed entities.
            ObjectIdGroupCreator.CreateGroup(ids, groupName + stamp.ToString());
        }

        /// <summary>
        /// Returns a closed rectangle that is not yet in any database. Its corners are corner,
        /// corner + (width, 0), corner + (width, height) and corner + (0, height). For example,
        /// corner (0, 0), width 10 and height 2 give (0,0), (10,0), (10,2) and (0,2).
        /// </summary>
        private static Polyline DrawRectangle(Point2d corner, double width, double height) {
            Polyline rectangle = new Polyline(ResourceConstants.ReadInt32(116056));
            rectangle.AddVertexAt(ResourceConstants.ReadInt32(116060), corner, ResourceConstants.ReadDouble(116064), ResourceConstants.ReadDouble(116072), ResourceConstants.ReadDouble(116080));
            rectangle.AddVertexAt(ResourceConstants.ReadInt32(116088), new Point2d(corner.X + width, corner.Y), ResourceConstants.ReadDouble(116092), ResourceConstants.ReadDouble(116100), ResourceConstants.ReadDouble(116108));
            rectangle.AddVertexAt(ResourceConstants.ReadInt32(116116), new Point2d(corner.X + width, corner.Y + height), ResourceConstants.ReadDouble(116120), ResourceConstants.ReadDouble(116128), ResourceConstants.ReadDouble(116136));
            rectangle.AddVertexAt(ResourceConstants.ReadInt32(116144), new Point2d(corner.X, corner.Y + height), ResourceConstants.ReadDouble(116148), ResourceConstants.ReadDouble(116156), ResourceConstants.ReadDouble(116164));
            rectangle.Closed = ResourceConstants.ReadInt32(116172) != 0;
            return rectangle;
        }

        /// <summary>
        /// Builds a two-colour gradient hatch bounded by outline. The outline must already be in
        /// the database, because its ObjectId forms the only loop. The hatch itself is returned
        /// unattached, and the caller appends it.
        /// </summary>
        private static Hatch CreateGradientHatch(Polyline outline, Color startColor, Color endColor, double gradientValue) {
            Hatch hatch = new Hatch();
            // The object type and gradient pattern type are stored values. The gradient name
            // string is read from StringTable.
            hatch.HatchObjectType = (HatchObjectType)ResourceConstants.ReadInt32(116176);
            hatch.SetGradient((GradientPatternType)ResourceConstants.ReadInt32(116180), StringTable.ReadInternedString(151673));
            HatchGradientShiftSetter.SetGradientValue(hatch, gradientValue);
            HatchOneColorGradientSetter.SetGradientFlag(hatch, ResourceConstants.ReadInt32(116184) != 0);
            // The array is sized from a stored count. It is filled at two stored indexes with
            // startColor and endColor, each at its own stored position.
            GradientColor[] gradientColors = new GradientColor[ResourceConstants.ReadInt32(116188)];
            gradientColors[ResourceConstants.ReadInt32(116192)] = new GradientColor(startColor, ResourceConstants.ReadSingle(116196));
            gradientColors[ResourceConstants.ReadInt32(116200)] = new GradientColor(endColor, ResourceConstants.ReadSingle(116204));
            hatch.SetGradientColors(gradientColors);
            int loopType = ResourceConstants.ReadInt32(116208);
            ObjectIdCollection loopIds = new ObjectIdCollection();
            // The loop refers to the outline by id instead of copying its geometry.
            loopIds.Add(outline.ObjectId);
            hatch.AppendLoop((HatchLoopTypes)loopType, loopIds);
            // The hatch is evaluated here, before it is appended, using a stored flag.
            hatch.EvaluateHatch(ResourceConstants.ReadInt32(116212) != 0);
            return hatch;
        }

        /// <summary>
        /// Draws a table-style legend at insertionPoint on layerName. It holds a frame, header
        /// lines, one row line per item, a column line, a title, two headers, a coloured stroke per
        /// item and an id-value label per item. Unlike DrawGradientLegend, it builds every entity
        /// unattached first, then displaces, layers, appends and registers them all in one loop.
        /// </summary>
        public static void DrawElevationLegend(Point3d insertionPoint, ElevationLegend legend, string layerName) {
            Matrix3d ucs = Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;
            List<Entity> entities = new List<Entity>();
            Db database = HostApplicationServices.WorkingDatabase;
            Document document = Application.DocumentManager.MdiActiveDocument;
            ObjectIdCollection ids = new ObjectIdCollection();
            double width = ResourceConstants.ReadDouble(116216);
            // The frame height grows with the item count. For example, 4 items give height = 4 ×
            // (stored row step) + (stored extra). An empty item list leaves only the stored extra.
            double height = ElevationLegendItemsReader.GetItems(legend).Count * ResourceConstants.ReadDouble(116224) + ResourceConstants.ReadDouble(116232);
            // Like the gradient legend, this overwrites the shared static text style id. This
            // method does not create layerName, so the layer must already exist or be created
            // elsewhere.
            TextStyleIds.XSEC_TS_LineCountId =
                ObjectIdResolver.GetStyleId(
                    TextStyleDataFactory.CreateTextStyle(TextStyles.tsLineCount, StringTable.ReadInternedString(72096), ResourceConstants.ReadInt32(116240) != 0, ResourceConstants.ReadInt32(116244) != 0,
                        ResourceConstants.ReadDouble(116248), ResourceConstants.ReadDouble(116256)));
            // The lock covers the whole transaction and is released in the finally, even when an
            // exception is thrown.
            DocumentLock documentLock = document.LockDocument();
            try {
                Transaction transaction = database.TransactionManager.StartTransaction();
                try {
                    BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, (OpenMode)ResourceConstants.ReadInt32(116264));
                    BlockTableRecord modelSpace = (BlockTableRecord)transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], (OpenMode)ResourceConstants.ReadInt32(116268));
                    // The closed frame has corners at (stored x, stored y), (width, stored y),
                    // (width, -height) and (stored x, -height). The two open lines after it span
                    // the full width at stored heights.
                    Polyline line = new Polyline();
                    line.AddVertexAt(ResourceConstants.ReadInt32(116272), new Point2d(ResourceConstants.ReadDouble(116276), ResourceConstants.ReadDouble(116284)), ResourceConstants.ReadDouble(116292), ResourceConstants.ReadDouble(116300), ResourceConstants.ReadDouble(116308));
                    line.AddVertexAt(ResourceConstants.ReadInt32(116316), new Point2d(width, ResourceConstants.ReadDouble(116320)), ResourceConstants.ReadDouble(116328), ResourceConstants.ReadDouble(116336), ResourceConstants.ReadDouble(116344));
                    line.AddVertexAt(ResourceConstants.ReadInt32(116352), new Point2d(width, -height), ResourceConstants.ReadDouble(116356), ResourceConstants.ReadDouble(116364), ResourceConstants.ReadDouble(116372));
                    line.AddVertexAt(ResourceConstants.ReadInt32(116380), new Point2d(ResourceConstants.ReadDouble(116384), -height), ResourceConstants.ReadDouble(116392), ResourceConstants.ReadDouble(116400), ResourceConstants.ReadDouble(116408));
                    line.Closed = ResourceConstants.ReadInt32(116416) != 0;
                    entities.Add(line);
                    // The line variable is reused for each new polyline. Each one is already in
                    // the entities list, so reassigning the variable does not lose the earlier
                    // polyline.
                    line = new Polyline();
                    line.AddVertexAt(ResourceConstants.ReadInt32(116420), new Point2d(ResourceConstants.ReadDouble(116424), ResourceConstants.ReadDouble(116432)), ResourceConstants.ReadDouble(116440), ResourceConstants.ReadDouble(116448), ResourceConstants.ReadDouble(116456));
                    line.AddVertexAt(ResourceConstants.ReadInt32(116464), new Point2d(width, ResourceConstants.ReadDouble(116468)), ResourceConstants.ReadDouble(116476), ResourceConstants.ReadDouble(116484), ResourceConstants.ReadDouble(116492));
                    entities.Add(line);
                    line = new Polyline();
                    line.AddVertexAt(ResourceConstants.ReadInt32(116500), new Point2d(ResourceConstants.ReadDouble(116504), ResourceConstants.ReadDouble(116512)), ResourceConstants.ReadDouble(116520), ResourceConstants.ReadDouble(116528), ResourceConstants.ReadDouble(116536));
                    line.AddVertexAt(ResourceConstants.ReadInt32(116544), new Point2d(width, ResourceConstants.ReadDouble(116548)), ResourceConstants.ReadDouble(116556), ResourceConstants.ReadDouble(116564), ResourceConstants.ReadDouble(116572));
                    entities.Add(line);
                    // The count is read again from ElevationLegendItemsReader on every pass, and
                    // each pass adds one full-width line.
                    for (int currentIndex = ResourceConstants.ReadInt32(116580);
                         currentIndex < ElevationLegendItemsReader.GetItems(legend).Count;
                         currentIndex += ResourceConstants.ReadInt32(116680)) {
                        line = new Polyline();
                        // Row lines step down from a stored start y by index × stored step. With a
                        // step s, row 2 sits at start - 2s.
                        line.AddVertexAt(ResourceConstants.ReadInt32(116584), new Point2d(ResourceConstants.ReadDouble(116588), ResourceConstants.ReadDouble(116596) - currentIndex * ResourceConstants.ReadDouble(116604)), ResourceConstants.ReadDouble(116612), ResourceConstants.ReadDouble(116620), ResourceConstants.ReadDouble(116628));
                        line.AddVertexAt(ResourceConstants.ReadInt32(116636), new Point2d(width, ResourceConstants.ReadDouble(116640) - currentIndex * ResourceConstants.ReadDouble(116648)), ResourceConstants.ReadDouble(116656), ResourceConstants.ReadDouble(116664), ResourceConstants.ReadDouble(116672));
                        entities.Add(line);
                    }
                    // This two-vertex line runs from a stored top point down to y = -height, so
                    // its length follows the item count.
                    line = new Polyline();
                    line.AddVertexAt(ResourceConstants.ReadInt32(116684), new Point2d(ResourceConstants.ReadDouble(116688), ResourceConstants.ReadDouble(116696)), ResourceConstants.ReadDouble(116704), ResourceConstants.ReadDouble(116712), ResourceConstants.ReadDouble(116720));
                    line.AddVertexAt(ResourceConstants.ReadInt32(116728), new Point2d(ResourceConstants.ReadDouble(116732), -height), ResourceConstants.ReadDouble(116740), ResourceConstants.ReadDouble(116748), ResourceConstants.ReadDouble(116756));
                    entities.Add(line);

                    DBText title = new DBText();
                    title.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
                    title.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(116764);
                    // The title x is width divided by a stored value, matching how
                    // DrawGradientLegend places its title.
                    Point3d position = new Point3d(width / ResourceConstants.ReadDouble(116768), ResourceConstants.ReadDouble(116776), ResourceConstants.ReadDouble(116784));
                    DbTextPositionSetter.PlaceText(title, position.TransformBy(ucs));
                    title.TextString = ElevationLegendTitleGetter.GetTitle(legend);
                    title.Height = ResourceConstants.ReadDouble(116792);
                    entities.Add(title);

                    // Both header texts come from StringTable and are placed at stored points
                    // through the UCS transform.
                    DBText firstHeader = new DBText();
                    firstHeader.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
                    firstHeader.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(116800);
                    position = new Point3d(ResourceConstants.ReadDouble(116804), ResourceConstants.ReadDouble(116812), ResourceConstants.ReadDouble(116820));
                    DbTextPositionSetter.PlaceText(firstHeader, position.TransformBy(ucs));
                    firstHeader.TextString = StringTable.ReadInternedString(109081);
                    firstHeader.Height = ResourceConstants.ReadDouble(116828);
                    entities.Add(firstHeader);

                    DBText secondHeader = new DBText();
                    secondHeader.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
                    secondHeader.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(116836);
                    position = new Point3d(ResourceConstants.ReadDouble(116840), ResourceConstants.ReadDouble(116848), ResourceConstants.ReadDouble(116856));
                    DbTextPositionSetter.PlaceText(secondHeader, position.TransformBy(ucs));
                    secondHeader.TextString = StringTable.ReadInternedString(151686);
                    secondHeader.Height = ResourceConstants.ReadDouble(116864);
                    entities.Add(secondHeader);

                    // Each item's coloured stroke starts at swatchCorner. The stroke is a
                    // two-vertex polyline, not a filled shape.
                    Point2d swatchCorner = new Point2d(ResourceConstants.ReadDouble(116872), ResourceConstants.ReadDouble(116880));
                    foreach (ElevationLegendItem item in ElevationLegendItemsReader.GetItems(legend)) {
                        line = new Polyline();
                        line.AddVertexAt(ResourceConstants.ReadInt32(116888), swatchCorner, ResourceConstants.ReadDouble(116892), ResourceConstants.ReadDouble(116900), ResourceConstants.ReadDouble(116908));
                        line.AddVertexAt(ResourceConstants.ReadInt32(116916), Point2dVectorAdder.Offset(swatchCorner, new Vector2d(ResourceConstants.ReadDouble(116920), ResourceConstants.ReadDouble(116928))), ResourceConstants.ReadDouble(116936), ResourceConstants.ReadDouble(116944), ResourceConstants.ReadDouble(116952));
                        // The stroke takes its colour index from the item, so the legend's colours
                        // follow the item data.
                        line.ColorIndex = LegendItemColorIndexGetter.GetColorIndex(item);
                        entities.Add(line);
                        // Moving the corner after each item places item k at start + k × the
                        // stored offset vector.
                        swatchCorner = Point2dVectorAdder.Offset(swatchCorner, new Vector2d(ResourceConstants.ReadDouble(116960), ResourceConstants.ReadDouble(116968)));
                    }

                    // Labels use the same running-position pattern as the strokes, in the same
                    // item order, so each label lines up with its stroke.
                    Point3d labelPosition = new Point3d(ResourceConstants.ReadDouble(116976), ResourceConstants.ReadDouble(116984), ResourceConstants.ReadDouble(116992));
                    foreach (ElevationLegendItem item in ElevationLegendItemsReader.GetItems(legend)) {
                        // The format string from StringTable gets the item's id as argument 0 and
                        // its value as argument 1.
                        string labelText = string.Format(StringTable.ReadInternedString(151717), (object)ElevationLegendIdReader.GetId(item), (object)LegendItemValueReader.GetValue(item));
                        // The offset is applied before the first label is placed, so even the
                        // first label sits one step away from labelPosition.
                        Point3d nextPosition = Point3dVectorAdder.Offset(labelPosition, new Vector3d(ResourceConstants.ReadDouble(117000), ResourceConstants.ReadDouble(117008), ResourceConstants.ReadDouble(117016)));
                        DBText label = new DBText();
                        label.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
                        label.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(117024);
                        label.TextString = labelText;
                        DbTextPositionSetter.PlaceText(label, nextPosition.TransformBy(ucs));
                        label.Height = ResourceConstants.ReadDouble(117028);
                        entities.Add(label);
                        labelPosition = nextPosition;
                    }

                    // One loop moves each entity by the insertion offset, sets its layer, appends
                    // it and records its id. Text was already UCS-transformed at placement, so it
                    // gets the displacement on top.
                    foreach (Entity entity in entities) {
                        // The displacement happens before AppendEntity, while the entity is still
                        // unattached.
                        entity.TransformBy(Matrix3d.Displacement(insertionPoint - Point3d.Origin));
                        entity.Layer = layerName;
                        modelSpace.AppendEntity(entity);
                        transaction.AddNewlyCreatedDBObject(entity, ResourceConstants.ReadInt32(117036) != 0);
                        ids.Add(entity.ObjectId);
                    }
                    transaction.Commit();
                } finally {
                    if (transaction != null)
                        transaction.Dispose();
                }
            } finally {
                if (documentLock != null)
                    documentLock.Dispose();
            }
            // The group is named and created after commit, in the same way as in
            // DrawGradientLegend.
            string groupName = StringTable.ReadInternedString(151640);
            DateTime now = DateTime.Now;
            int stamp = DateTimeMillisecondReader.GetMillisecond(ref now);
            ObjectIdGroupCreator.CreateGroup(ids, groupName + stamp.ToString());
        }

        /// <summary>
        /// Builds triangle faces from the surface named in the view model, fixes a boundary by one
        /// of three options, asks for an output file, samples elevations on a grid inside the
        /// boundary, and writes them as a TIFF or as an ASCII grid. If none of the three options is
        /// set, the boundary stays the empty polyline created below.
        /// </summary>
        public static void ExportGeotiff(Export_Geotiff_VM viewModel) {
            string surfaceName = GeotiffSurfaceNameGetter.GetSurfaceName(viewModel);
            // The faces are read before any prompt, so they are ready for every sample point
            // later.
            ObjectIdCollection faceIds = TinFaceIdCollector.GetFaceIds(surfaceName);
            // The stored double passed to BuildFaces is a fixed argument; it does not come from
            // the view model.
            List<TriFace> faces = TriFaceListBuilder.BuildFaces(faceIds, ResourceConstants.ReadDouble(117040));
            double cellSize = GeotiffCellSizeReader.GetCellSize(viewModel);
            string fileName = "";
            Document document = Application.DocumentManager.MdiActiveDocument;
            Editor editor = document.Editor;
            List<TiffPoint> points = new List<TiffPoint>();
            Polyline boundary = new Polyline();
            // Surface extents are built by merging each face's extents into one box, which
            // ExtentsRectangleBuilder then turns into the boundary polyline.
            if (GeotiffUseExtentsOptionReader.UsesSurfaceExtents(viewModel)) {
                Extents3d extents = default(Extents3d);
                foreach (TriFace face in faces) {
                    Extents3dMerger.Extend(ref extents, FaceExtentsReader.GetExtents(face));
                }
                if (GeotiffUseExtentsOptionReader.UsesSurfaceExtents(viewModel)) {
                    boundary = ExtentsRectangleBuilder.CreateBoundary(extents);
                }
            } else if (GeotiffBoundaryOptionReader.UsesSelectedBoundary(viewModel)) {
                // The selection prompt accepts Line and Polyline entities. The prompt and reject
                // texts are built from StringTable strings passed through
                // SlotHolder076.FormatValue.
                PromptEntityOptions entityOptions = new PromptEntityOptions(StringTable.ReadInternedString(23821) + SlotHolder076.FormatValue(StringTable.ReadInternedString(151756)));
                entityOptions.SetRejectMessage(StringTable.ReadInternedString(23821) + SlotHolder076.FormatValue(StringTable.ReadInternedString(35417)));
                entityOptions.AddAllowedClass(typeof(Line), ResourceConstants.ReadInt32(117048) != 0);
                entityOptions.AddAllowedClass(typeof(Polyline), ResourceConstants.ReadInt32(117052) != 0);
                EntityPromptOptionSetter.SetOption(entityOptions, ResourceConstants.ReadInt32(117056) != 0);
                PromptEntityResult entityResult = editor.GetEntity(entityOptions);
                // The prompt status is compared with a stored value, and that result with another
                // stored value; when they match, the export ends before any file is asked for.
                if (((int)entityResult.Status == ResourceConstants.ReadInt32(117060) ? 1 : 0) == ResourceConstants.ReadInt32(117064)) return;
                ObjectId boundaryId = entityResult.ObjectId;
                // A null selection id is reported through SlotHolder046, and the export ends.
                if ((NullObjectIdChecker.Check(boundaryId) ? 1 : 0) == ResourceConstants.ReadInt32(117068)) {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(151775)));
                    return;
                }
                // The `as` cast gives a Polyline only when the selected object is one; any other
                // selected type leaves boundary null.
                boundary = DbObjectReadOpener.GetObject(boundaryId) as Polyline;
            } else if (WindowModeReader.UsesWindow(viewModel)) {
                PromptPointOptions pointOptions = new PromptPointOptions(StringTable.ReadInternedString(23821) + SlotHolder076.FormatValue(StringTable.ReadInternedString(33689)));
                PromptPointResult firstResult = editor.GetPoint(pointOptions);
                if (((int)firstResult.Status == ResourceConstants.ReadInt32(117072) ? 1 : 0) == ResourceConstants.ReadInt32(117076)) return;
                Point3d firstCorner = firstResult.Value;
                // The corner prompt is anchored at the first point, so the two points define an
                // axis-aligned window.
                PromptCornerOptions cornerOptions = new PromptCornerOptions(StringTable.ReadInternedString(23821) + SlotHolder076.FormatValue(StringTable.ReadInternedString(33710)), firstCorner);
                PromptPointResult secondResult = editor.GetCorner(cornerOptions);
                if (((int)secondResult.Status == ResourceConstants.ReadInt32(117080) ? 1 : 0) == ResourceConstants.ReadInt32(117084)) return;
                Point3d secondCorner = secondResult.Value;
                // Checks whether the corners share an X or a Y, which is the case of a window with
                // no area. A shared X takes a stored value; otherwise a shared Y sets the flag.
                int isDegenerate = firstCorner.X == secondCorner.X
                    ? ResourceConstants.ReadInt32(117088)
                    : (firstCorner.Y == secondCorner.Y ? 1 : 0);
                if (isDegenerate != 0) {
                    editor.WriteMessage(StringTable.ReadInternedString(23821) + SlotHolder076.FormatValue(StringTable.ReadInternedString(33731)));
                    return;
                }
                // The Extents3d constructor takes the two corners, which the rectangle builder
                // then turns into a closed boundary.
                Extents3d windowExtents = new Extents3d(firstCorner, secondCorner);
                boundary = ExtentsRectangleBuilder.CreateBoundary(windowExtents);
            }
            // The same mode check is used again when writing, so the file type asked for here
            // always matches the writer chosen after sampling.
            if (GeotiffExportModeChecker.ExportsGeotiff(viewModel)) fileName = SaveFilePathPrompter.AskFileName(StringTable.ReadInternedString(151794), StringTable.ReadInternedString(108056)); else fileName = SaveFilePathPrompter.AskFileName(StringTable.ReadInternedString(151803), StringTable.ReadInternedString(151810));
            // An empty name means nothing is sampled or written.
            if (fileName != "") {
                // The boundary polyline is disposed when sampling ends, so it is not used after
                // this block.
                using (boundary) {
                    // The grid is produced from the boundary and the cell size, together with a
                    // stored flag.
                    Point3dCollection samplePoints = BoundaryGridSampler.CreateGrid(boundary, cellSize, ResourceConstants.ReadInt32(117092) != 0);
                    string progressText = SlotHolder076.FormatValue(StringTable.ReadInternedString(132028));
                    int total = samplePoints.Count;
                    int processed = ResourceConstants.ReadInt32(117096);
                    Teigha.Runtime.ProgressMeter progressMeter = new Teigha.Runtime.ProgressMeter();
                    progressMeter.Start(SlotHolder076.FormatValue(StringTable.ReadInternedString(132028)));
                    progressMeter.SetLimit(samplePoints.Count);
                    foreach (Point3d samplePoint in samplePoints) {
                        Point2d location = new Point2d(samplePoint.X, samplePoint.Y);
                        // Sample points with no face underneath are skipped, so the number of
                        // points written can be lower than the number of samples.
                        TriFace face = TriFaceAtPointFinder.FindFace(faces, location);
                        if (face != null) {
                            double elevation = TriFaceElevationInterpolator.GetElevation(face, location);
                            points.Add(TiffPointFactory.Create(location.X, location.Y, elevation));
                        }
                        processed += ResourceConstants.ReadInt32(117100);
                        // For example, 250 of 1000 samples processed gives 0.25 times the stored
                        // scale. The loop runs only when there are samples, so total is never zero
                        // here.
                        double percent = (double)processed / (double)total * ResourceConstants.ReadDouble(117104);
                        StatusBarProgressReporter.ReportProgress(progressText, percent);
                        progressMeter.MeterProgress();
                        // Pending UI events are pumped after every sample, so the progress bar and
                        // status text update during long exports.
                        PendingUiEventsProcessor.Refresh();
                        WinFormsEventPump.Refresh();
                    }
                    progressMeter.Stop();
                }
                if (GeotiffExportModeChecker.ExportsGeotiff(viewModel)) {
                    // The cell size is read from the view model again instead of using the local
                    // cellSize. Each writer also gets a stored double.
                    TiffWriter tiffWriter = TiffWriterFactory.Create(points, fileName, ResourceConstants.ReadDouble(117112), GeotiffCellSizeReader.GetCellSize(viewModel));
                    GeoTiffFileWriter.Write(tiffWriter, GeotiffCellSizeReader.GetCellSize(viewModel));
                } else {
                    // The ASCII grid path passes the points, the cell size, a stored double and
                    // the file name to AsciiGridWriterFactory.
                    AsciiGridWriter gridWriter = AsciiGridWriterFactory.Create(points, GeotiffCellSizeReader.GetCellSize(viewModel), ResourceConstants.ReadDouble(117120), fileName);
                    AsciiGridOutputWriter.Write(gridWriter);
                }
            }
        }

        /// <summary>
        /// Returns one colour per input elevation, duplicates included, in descending elevation
        /// order. An empty list makes Last throw InvalidOperationException.
        /// </summary>
        public static List<ElevationColor> BuildElevationColors(List<double> elevations) {
            List<double> sorted = elevations.OrderByDescending(value => value).ToList();
            // After the descending sort, Last gives the lowest value and First the highest, so the
            // whole range comes from the list itself.
            double minimum = sorted.Last();
            double maximum = sorted.First();
            List<ElevationColor> colors = new List<ElevationColor>();
            foreach (double elevation in sorted) {
                // For minimum 100 and maximum 200, an elevation of 150 gives a ratio of 0.5, 200
                // gives 1, and 100 gives 0.
                double ratio = (elevation - minimum) / (maximum - minimum);
                // Red scales a stored offset minus the ratio. Green depends on how far the ratio
                // lies from a stored centre. Blue scales the ratio directly. Each cast to byte
                // drops the fraction, so 127.5 becomes 127.
                byte red = (byte)(ResourceConstants.ReadDouble(117128) * (ResourceConstants.ReadDouble(117136) - ratio));
                byte green = (byte)(ResourceConstants.ReadDouble(117144) * (ResourceConstants.ReadDouble(117152) - Math.Abs(ResourceConstants.ReadDouble(117160) - ratio) * ResourceConstants.ReadDouble(117168)));
                byte blue = (byte)(ResourceConstants.ReadDouble(117176) * ratio);
                ElevationColor color = ElevationColorFactory.Create();
                ElevationColorLevelSetter.SetElevation(color, elevation);
                ElevationColorRedSetter.SetRed(color, red);
                ElevationColorGreenSetter.SetGreen(color, green);
                ElevationColorBlueSetter.SetBlue(color, blue);
                colors.Add(color);
            }
            return colors;
        }

        /// <summary>
        /// Same colour formula as BuildElevationColors, but for a single elevation, with the caller
        /// supplying the range. An elevation outside minimum to maximum gives a ratio outside 0 to
        /// 1.
        /// </summary>
        public static ElevationColor CreateElevationColor(double minimum, double maximum, double elevation) {
            double ratio = (elevation - minimum) / (maximum - minimum);
            byte red = (byte)(ResourceConstants.ReadDouble(117184) * (ResourceConstants.ReadDouble(117192) - ratio));
            byte green = (byte)(ResourceConstants.ReadDouble(117200) * (ResourceConstants.ReadDouble(117208) - Math.Abs(ResourceConstants.ReadDouble(117216) - ratio) * ResourceConstants.ReadDouble(117224)));
            byte blue = (byte)(ResourceConstants.ReadDouble(117232) * ratio);
            ElevationColor color = ElevationColorFactory.Create();
            ElevationColorLevelSetter.SetElevation(color, elevation);
            ElevationColorRedSetter.SetRed(color, red);
            ElevationColorGreenSetter.SetGreen(color, green);
            ElevationColorBlueSetter.SetBlue(color, blue);
            return color;
        }
    }
}
