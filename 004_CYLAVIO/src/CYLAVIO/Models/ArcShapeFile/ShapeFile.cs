/*
 * Writes a shapefile's geometry and index headers, rewrites its attribute (dbf) table after field
 * edits, and offers small public entry points for loading and creating files. WriteShapeAndIndex
 * opens the shape and index streams, writes byte-reversed integers at fixed seek positions, closes
 * both and resets shapeFileLength. WriteDbfFile reads the marker strings in each field's
 * DeleteMark to decide what changed. It then returns early, rewrites field names in place, or
 * rebuilds every record from a temporary copy of the old dbf, converting each value to its new
 * field type. Every stream is opened with OpenFile and released with CloseFile within the same
 * call.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using NetTopologySuite.Geometries;
using Singletons;

namespace CYLAVIO.Models.ArcShapeFile
{
    public partial class ShapeFile : IDisposable
    {
        /// <summary>
        /// save the shape file
        /// </summary>
        private void WriteShapeAndIndex()
        {
            byte[] tmpBuffer = new byte[ResourceConstants.ReadInt32(169188)];
            // we need to open the file for read/write/create new 
            OpenFile(shapeFilePath, ref shapeStream);
            OpenFile(indexFilePath, ref indexStream);

            // The branch depends only on hasExtendedHeader; both branches end by writing the same
            // length-style value into the shape and index streams.
            if ((hasExtendedHeader ? 1 : 0) == ResourceConstants.ReadInt32(169192))
            {
                int tmpLength = ResourceConstants.ReadInt32(169196);
                indexStream.Seek(ResourceConstants.ReadInt32(169200), (SeekOrigin)ResourceConstants.ReadInt32(169204));
                tmpBuffer = BitConverter.GetBytes(tmpLength + ResourceConstants.ReadInt32(169208));
                // BitConverter yields bytes in machine order, which is little-endian on common
                // hardware; reversing them stores the integer big-endian, as shapefile headers
                // require for lengths and offsets.
                Array.Reverse(tmpBuffer);
                indexStream.Write(tmpBuffer, ResourceConstants.ReadInt32(169212), ResourceConstants.ReadInt32(169216));

                byte[] recordBuffer = new byte[ResourceConstants.ReadInt32(169220)];
                tmpBuffer = BitConverter.GetBytes(ResourceConstants.ReadInt32(169224));
                Array.Reverse(tmpBuffer);
                indexStream.Write(tmpBuffer, ResourceConstants.ReadInt32(169228), ResourceConstants.ReadInt32(169232));
                // Part of the same reversed bytes just written to the index is copied into
                // recordBuffer, so the shape record written below carries the same value as the
                // index entry.
                Array.Copy(tmpBuffer, ResourceConstants.ReadInt32(169236), recordBuffer, ResourceConstants.ReadInt32(169240), ResourceConstants.ReadInt32(169244));

                tmpBuffer = BitConverter.GetBytes(ResourceConstants.ReadInt32(169248));
                Array.Reverse(tmpBuffer);
                indexStream.Write(tmpBuffer, ResourceConstants.ReadInt32(169252), ResourceConstants.ReadInt32(169256));

                tmpBuffer = BitConverter.GetBytes(ResourceConstants.ReadInt32(169260));
                // Unlike the other values, these bytes are not reversed, so they land in
                // recordBuffer in BitConverter's native order.
                Array.Copy(tmpBuffer, ResourceConstants.ReadInt32(169264), recordBuffer, ResourceConstants.ReadInt32(169268), ResourceConstants.ReadInt32(169272));

                shapeStream.Seek(ResourceConstants.ReadInt32(169276), (SeekOrigin)ResourceConstants.ReadInt32(169280));
                // recordBuffer, assembled from the two Array.Copy calls, is written in one piece
                // at the seek position.
                shapeStream.Write(recordBuffer, ResourceConstants.ReadInt32(169284), ResourceConstants.ReadInt32(169288));

                // Save the file length
                tmpBuffer = BitConverter.GetBytes(ResourceConstants.ReadInt32(169292));
                Array.Reverse(tmpBuffer);
                shapeStream.Seek(ResourceConstants.ReadInt32(169296), (SeekOrigin)ResourceConstants.ReadInt32(169300));
                indexStream.Seek(ResourceConstants.ReadInt32(169304), (SeekOrigin)ResourceConstants.ReadInt32(169308));
                // One buffer feeds both writes, so the shape and index headers always receive the
                // identical value.
                shapeStream.Write(tmpBuffer, ResourceConstants.ReadInt32(169312), ResourceConstants.ReadInt32(169316));
                indexStream.Write(tmpBuffer, ResourceConstants.ReadInt32(169320), ResourceConstants.ReadInt32(169324));
            }
            else
            {
                tmpBuffer = BitConverter.GetBytes(ResourceConstants.ReadInt32(169328));
                Array.Reverse(tmpBuffer);
                shapeStream.Seek(ResourceConstants.ReadInt32(169332), (SeekOrigin)ResourceConstants.ReadInt32(169336));
                indexStream.Seek(ResourceConstants.ReadInt32(169340), (SeekOrigin)ResourceConstants.ReadInt32(169344));
                shapeStream.Write(tmpBuffer, ResourceConstants.ReadInt32(169348), ResourceConstants.ReadInt32(169352));
                indexStream.Write(tmpBuffer, ResourceConstants.ReadInt32(169356), ResourceConstants.ReadInt32(169360));
            }
            CloseFile(ref shapeStream);
            CloseFile(ref indexStream);
            // shapeFileLength is reset only after both streams are closed.
            shapeFileLength = ResourceConstants.ReadInt32(169364);
        }

        /// <summary>
        /// save the dbf file
        /// </summary>
        private void WriteDbfFile()
        {
            // Each flag starts from a constant and is changed only when a field's DeleteMark
            // carries the matching marker; together they choose the save path below.
            bool bFieldAdded = ResourceConstants.ReadInt32(169368) != 0;
            bool bFieldTypeEdited = ResourceConstants.ReadInt32(169372) != 0;
            bool bFieldSizeEdited = ResourceConstants.ReadInt32(169376) != 0;
            bool bFieldNameEdited = ResourceConstants.ReadInt32(169380) != 0;
            bool bFieldPncEdited = ResourceConstants.ReadInt32(169384) != 0;
            int position = ResourceConstants.ReadInt32(169388);
            string szField = null;
            // Indices of added fields are wrapped in this separator on both sides. With a
            // non-empty separator S, index 1 is stored as S1S, so the later Contains check for S1S
            // does not match index 12 stored as S12S.
            string separator = StringTable.ReadInternedString(124199);

            // get the added fields (from 1 to n) if the number of field changed
            for (int count = ResourceConstants.ReadInt32(169392); count < fieldDefinitions.Count; count += ResourceConstants.ReadInt32(169420))
            {
                Field fieldNew = fieldDefinitions[count];
                if (fieldNew.DeleteMark != null)
                {
                    // An exact match marks an added field and records its index in szField. The
                    // checks that follow use Contains, so a single DeleteMark can carry several
                    // edit markers at once.
                    if (string.Equals(fieldNew.DeleteMark, StringTable.ReadInternedString(71564)))
                    {
                        bFieldAdded = ResourceConstants.ReadInt32(169396) != 0;
                        szField = szField + separator + count.ToString() + separator;
                    }

                    if (fieldNew.DeleteMark.Contains(StringTable.ReadInternedString(76399)))
                    {
                        bFieldPncEdited = ResourceConstants.ReadInt32(169400) != 0;
                    }

                    if (fieldNew.DeleteMark.Contains(StringTable.ReadInternedString(126914)))
                    {
                        bFieldNameEdited = ResourceConstants.ReadInt32(169404) != 0;
                    }

                    if (fieldNew.DeleteMark.Contains(StringTable.ReadInternedString(31028)))
                    {
                        bFieldTypeEdited = ResourceConstants.ReadInt32(169408) != 0;
                    }

                    if (fieldNew.DeleteMark.Contains(StringTable.ReadInternedString(169544)))
                    {
                        bFieldSizeEdited = ResourceConstants.ReadInt32(169412) != 0;
                    }

                    // This second marker also sets bFieldSizeEdited, so either marker counts as a
                    // size edit.
                    if (fieldNew.DeleteMark.Contains(StringTable.ReadInternedString(28315)))
                    {
                        bFieldSizeEdited = ResourceConstants.ReadInt32(169416) != 0;
                    }
                }
            }

            // When the combined flags match this constant, nothing is opened or written.
            if ((bFieldAdded | bFieldTypeEdited | bFieldSizeEdited | bFieldNameEdited | bFieldPncEdited ? 1 : 0) == ResourceConstants.ReadInt32(169424))
            {
                return;
            }

            // we need to open the file for read/write/create new 
            OpenFile(dbfFilePath, ref dbfStream);

            if ((bFieldAdded | bFieldTypeEdited | bFieldSizeEdited | bFieldPncEdited ? 1 : 0) == ResourceConstants.ReadInt32(169428))
            {
                // only the field names changed: rewrite them in the header
                position = ResourceConstants.ReadInt32(169432);
                for (int i = ResourceConstants.ReadInt32(169436); i < fieldDefinitions.Count; i += ResourceConstants.ReadInt32(169456))
                {
                    dbfStream.Seek(position, (SeekOrigin)ResourceConstants.ReadInt32(169440));
                    byte[] buffer = new byte[ResourceConstants.ReadInt32(169444)];
                    // BconvertFrom's result replaces the buffer, and the write length comes from
                    // buffer.Length, not from a fixed size.
                    buffer = BconvertFrom(fieldDefinitions[i].Name);
                    dbfStream.Write(buffer, ResourceConstants.ReadInt32(169448), buffer.Length);
                    // position advances by a fixed step per field, so names are written into
                    // successive field descriptor slots.
                    position += ResourceConstants.ReadInt32(169452);
                }
                CloseFile(ref dbfStream);
                return;
            }

            // create the new dbf file
            string bakFilePath = Path.GetTempFileName();
            // Path.GetTempFileName has already created the file, so File.Copy succeeds here only
            // when its overwrite argument is true.
            File.Copy(dbfFilePath, bakFilePath, ResourceConstants.ReadInt32(169460) != 0);
            FileStream tempDbfFile = new FileStream(bakFilePath,
                (FileMode)ResourceConstants.ReadInt32(169464),
                (FileAccess)ResourceConstants.ReadInt32(169468),
                (FileShare)ResourceConstants.ReadInt32(169472));

            // The current dbf headers are reloaded into fieldDefinitions, which then describe the
            // new layout. The dbf stream is closed before any record is rewritten.
            LoadFieldHeaders(ref fieldDefinitions, dbfStream);
            fieldDefinitions = ReadFieldsFile(dbfStream);
            CloseFile(ref dbfStream);

            Fields tempFields = new Fields();
            // tempFields is read from the backup copy and so describes the old layout; oldIndex
            // walks these fields.
            tempFields = ReadFieldsFile(tempDbfFile);
            // Records are visited while the comparison of record against tempFields.RecordCount
            // equals this constant; each record is read from the backup, converted and written
            // back.
            for (int record = ResourceConstants.ReadInt32(169476); (record > tempFields.RecordCount ? 1 : 0) == ResourceConstants.ReadInt32(169540); record += ResourceConstants.ReadInt32(169536))
            {
                ReadRecord(record, tempDbfFile, ref tempFields);
                int newIndex = ResourceConstants.ReadInt32(169480);
                for (int oldIndex = ResourceConstants.ReadInt32(169484); oldIndex < tempFields.Count; oldIndex += ResourceConstants.ReadInt32(169532))
                {
                    bool bCopy = ResourceConstants.ReadInt32(169488) != 0;
                    if (szField != null)
                    {
                        // szField holds positions from fieldDefinitions collected earlier; an old
                        // index found there changes bCopy for that field.
                        if (szField.Contains(separator + oldIndex.ToString() + separator))
                        {
                            bCopy = ResourceConstants.ReadInt32(169492) != 0;
                        }
                    }

                    if (!bCopy)
                    {
                        continue;
                    }

                    // newIndex advances only for fields that are copied, so a skipped old field
                    // does not use up a position in the new layout.
                    newIndex += ResourceConstants.ReadInt32(169496);
                    Field fieldNew = fieldDefinitions[newIndex];
                    Field fieldOld = tempFields[oldIndex];
                    string value = "";
                    if ((int)fieldOld.Type == ResourceConstants.ReadInt32(169500))
                    {
                        DateTime date = Convert.ToDateTime(fieldOld.Value);
                        // Dates are turned into text with a fixed format before the conversion
                        // switch, so every source value reaches the switch as a string.
                        value = date.ToString(StringTable.ReadInternedString(170605));
                    }
                    else
                    {
                        value = Convert.ToString(fieldOld.Value);
                    }

                    if (value == null)
                    {
                        continue;
                    }

                    // A value that cannot be converted leaves the new field's value empty, and
                    // the row is still written.
                    try
                    {
                        eFieldType fieldType = fieldNew.Type;
                        // Subtracting a base constant makes the case labels relative, so case 0 is
                        // the field type equal to that base.
                        switch ((int)fieldType - ResourceConstants.ReadInt32(169504))
                        {
                            case 0:
                                string logicalTrue = StringTable.ReadInternedString(171567);
                                if (logicalTrue.Contains(value.ToUpper()))
                                {
                                    fieldNew.Value = ResourceConstants.ReadInt32(169516) != 0;
                                }
                                if (Convert.ToDouble(value) > ResourceConstants.ReadDouble(169520))
                                {
                                    fieldNew.Value = ResourceConstants.ReadInt32(169528) != 0;
                                }
                                break;
                            case 1:
                            case 4:
                                fieldNew.Value = value;
                                break;
                            case 2:
                                fieldNew.Value = Convert.ToSingle(value);
                                break;
                            case 3:
                                fieldNew.Value = Convert.ToInt64(value);
                                break;
                            case 5:
                                fieldNew.Value = Convert.ToInt32(value);
                                break;
                            case 6:
                                fieldNew.Value = Convert.ToDouble(value);
                                break;
                            case 7:
                                fieldNew.Value = Convert.ToDecimal(value);
                                break;
                            default:
                                // The unsigned compare checks both ends of a range in one test. If
                                // the base is b and the limit 2, type b+1 gives 1, which is not
                                // above 2, so it becomes a double; type b-1 wraps to 0xFFFFFFFF
                                // and is stored as text.
                                if ((uint)((int)fieldType - ResourceConstants.ReadInt32(169508)) > (uint)ResourceConstants.ReadInt32(169512))
                                {
                                    fieldNew.Value = value;
                                }
                                else
                                {
                                    fieldNew.Value = Convert.ToDouble(value);
                                }
                                break;
                        }
                    }
                    catch
                    {
                        // Any conversion failure leaves this field null while the rest of the
                        // record is still converted.
                        fieldNew.Value = null;
                    }
                }
                /// <summary>
                /// The record is written from the values just placed in fieldDefinitions, so it
                /// must be called after the inner loop.
                /// </summary>
                WriteDbfFile(record);
            }

            tempDbfFile.Close();
            // The backup stream must be released before File.Delete below, or the delete can fail
            // on an open handle.
            tempDbfFile.Dispose();

            //delete the temp file
            File.Delete(bakFilePath);
            for (int count = ResourceConstants.ReadInt32(169544); count < fieldDefinitions.Count; count += ResourceConstants.ReadInt32(169548))
            {
                // Clearing every DeleteMark means the next call finds no markers and returns at
                // the early exit unless new edits are made.
                fieldDefinitions[count].DeleteMark = null;
            }
        }


        // load the shp file data
        public void LoadShapeData()
        {
            LoadShpData();
        }

        // load the dbf file data
        public void LoadDBFData()
        {
            // The stored recordCount is passed through, so the load covers the number of records
            // currently held.
            LoadDBFData(recordCount);
        }

        /// <summary>
        /// Opens a new, empty shapefile at path: a shapefile already there is replaced, not read.
        /// </summary>
        public void CreateShapeFile(string path, eShapeType type)
        {
            // Only the .shp file is removed here; File.Delete does not throw when that file does
            // not exist.
            File.Delete(Path.ChangeExtension(path, ".shp"));
            Open(path, type);
        }
    }
}
