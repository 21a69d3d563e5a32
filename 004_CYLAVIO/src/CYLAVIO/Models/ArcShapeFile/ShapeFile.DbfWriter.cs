/*
 * Formats one attribute record from the values in a Fields collection and writes it into an open
 * dBASE-style table stream, together with the table header updates that go with it. Each field's
 * value becomes fixed-width text according to its type, and the text is copied into one record
 * buffer at a running offset. After the loop the header date is stamped, and the stored record
 * count is raised if this record lies beyond it. The record is then written at its computed
 * position, and a terminating marker follows when the record number equals shapeFileLength. The
 * method reads and sets the shared dbfDecimalSeparator and reads cultureDecimalSeparator,
 * includeTimestamp and shapeFileLength.
 */
using System;
using System.IO;
using Singletons;

namespace CYLAVIO.Models.ArcShapeFile
{
    // object to represent a single shapefile, interface to client API
    public partial class ShapeFile : ShapeFileBase, IDisposable
    {

        #region private methods

        private void WriteDbfFile(Int32 RecordNumber, Fields layerFields, System.IO.FileStream f)
        {
            Int32 pos = ResourceConstants.ReadInt32(174424);
            byte[] header = new byte[32];
            byte[] endMarker = new byte[ResourceConstants.ReadInt32(174432)];
            Int32 count = 0;
            string fieldData = null;
            Int32 fieldWidth = 0;
            string test = null;
            // The record buffer starts as the encoded form of one repeated character, RecordLength
            // long, so any bytes no field covers keep that filler.
            byte[] first32 = make32ByteHeader(new string((char)ResourceConstants.ReadInt32(174444), layerFields.RecordLength));
            // This assignment replaces the value set at the declaration, so fields are placed
            // starting from this offset.
            pos = ResourceConstants.ReadInt32(174448);
            // dbfDecimalSeparator is a field shared with the rest of the class, and it is reset
            // here on every call before any number is formatted.
            dbfDecimalSeparator = StringTable.ReadInternedString(28315);
            Int32 exponent;
            Int32 intValue;
            long longValue;
            byte[] recordData;
            for (count = 0; count < layerFields.Count; count++)
            {
                Field fld = layerFields[count];
                // A null value is written as the fill character repeated to the field's Width,
                // except for one type, which gets the same fixed text that the first switch case
                // uses for unrecognised values.
                if (fld.Value == null)
                {
                    fieldData = new string((char)ResourceConstants.ReadInt32(174456), fld.Width);
                    if ((int)fld.Type == ResourceConstants.ReadInt32(174460))
                    {
                        fieldData = StringTable.ReadInternedString(171850);
                    }
                }
                else
                {
                    eFieldType type = fld.Type;
                    bool numeric = false;
                    bool scientific = false;
                    // The switch uses the type code minus a base constant, so case labels are
                    // offsets from that base; codes outside the listed offsets are handled in
                    // default.
                    switch ((int)type - ResourceConstants.ReadInt32(174464))
                    {
                        case 0:
                            // Only two exact textual forms of the value are recognised, and each
                            // maps to its own fixed code; anything else gets the fallback text.
                            if (fld.Value.ToString() == StringTable.ReadInternedString(109242))
                            {
                                fieldData = StringTable.ReadInternedString(169544);
                            }
                            else if (fld.Value.ToString() == StringTable.ReadInternedString(86288))
                            {
                                fieldData = StringTable.ReadInternedString(130339);
                            }
                            else
                            {
                                fieldData = StringTable.ReadInternedString(171850);
                            }
                            break;
                        case 7:
                            // The cast throws InvalidCastException when the value is not a
                            // DateTime; includeTimestamp chooses between a date-and-time layout
                            // and an eight-digit date.
                            System.DateTime myDate = (System.DateTime)fld.Value;
                            if (includeTimestamp)
                                fieldData = myDate.ToString("yyyy-MM-dd HH:mm:ss");
                            else
                                fieldData = myDate.ToString("yyyyMMdd");
                            break;
                        case 9:
                            // PadRight only lengthens the text; a longer value is cut to Width
                            // later, because the copy into the buffer is limited to Width bytes.
                            fieldData = fld.Value.ToString().PadRight(fld.Width);
                            break;
                        case 2:
                        case 3:
                        case 5:
                        case 6:
                            numeric = true;
                            break;
                        case 1:
                        case 4:
                        case 8:
                            fieldData = fld.Value.ToString().PadRight(fld.Width, (char)ResourceConstants.ReadInt32(174592));
                            break;
                        default:
                            if ((int)type == ResourceConstants.ReadInt32(174468))
                            {
                                numeric = true;
                            }
                            else if ((int)type == ResourceConstants.ReadInt32(174472))
                            {
                                scientific = true;
                            }
                            else
                            {
                                fieldData = fld.Value.ToString().PadRight(fld.Width, (char)ResourceConstants.ReadInt32(174592));
                            }
                            break;
                    }
                    // Numbers are right-aligned, and a value whose text is longer than Width
                    // throws instead of being cut.
                    if (numeric)
                    {
                        if (fld.Decimals > ResourceConstants.ReadInt32(174476))
                        {
                            fieldData = fld.Value.ToString().Trim();
                            if (dbfDecimalSeparator != cultureDecimalSeparator)
                            {
                                fieldData = fieldData.Replace(cultureDecimalSeparator, dbfDecimalSeparator);
                            }
                            if (fieldData.Contains(dbfDecimalSeparator))
                            {
                                // This counts the characters after the separator; fieldWidth then
                                // becomes the number of decimals wanted minus those present.
                                fieldWidth = fieldData.Length - fieldData.IndexOf(dbfDecimalSeparator) - dbfDecimalSeparator.Length;
                            }
                            else
                            {
                                fieldWidth = fld.Decimals;
                            }
                            fieldWidth = fld.Decimals - fieldWidth;
                            // A negative difference means surplus digits. For 2 decimals and 5
                            // digits present it is -3, and the Substring length of Length +
                            // fieldWidth removes the last three characters, so surplus digits are
                            // cut rather than rounded.
                            if (fieldWidth < ResourceConstants.ReadInt32(174480))
                            {
                                fieldData = fieldData.Substring(ResourceConstants.ReadInt32(174484), fieldData.Length + fieldWidth);
                            }
                            if (cultureDecimalSeparator != StringTable.ReadInternedString(28315))
                            {
                                fieldData = fieldData.Replace(cultureDecimalSeparator, StringTable.ReadInternedString(28315));
                            }
                            // When ToString produced exponent notation, the text after the marker
                            // is parsed as the exponent and the mantissa loses its separator
                            // before it is rewritten in positional form.
                            if (fieldData.Contains(StringTable.ReadInternedString(31025)))
                            {
                                test = fieldData.Substring(fieldData.IndexOf(StringTable.ReadInternedString(31025)) + ResourceConstants.ReadInt32(174488));
                                fieldData = fieldData.Substring(ResourceConstants.ReadInt32(174492), fieldData.IndexOf(StringTable.ReadInternedString(31025)));
                                fieldData = fieldData.Replace(dbfDecimalSeparator, "");
                                exponent = Convert.ToInt32(test);
                                // A negative exponent puts a fixed prefix, the separator and a run
                                // of fill characters ahead of the digits; otherwise the digits are
                                // padded on the right up to the exponent as a length.
                                if (exponent < ResourceConstants.ReadInt32(174496))
                                {
                                    fieldData = String.Concat(StringTable.ReadInternedString(24620), dbfDecimalSeparator,
                                        new string((char)ResourceConstants.ReadInt32(174500), Math.Abs(exponent) - ResourceConstants.ReadInt32(174504)), fieldData);
                                }
                                else
                                {
                                    fieldData = fieldData.PadRight(exponent, (char)ResourceConstants.ReadInt32(174508));
                                }
                            }
                        }
                        else
                        {
                            // Fields with no decimals convert to Int32 below a width threshold and
                            // to Int64 above it; Convert rounds fractional values to the nearest
                            // even and throws OverflowException when the value does not fit.
                            if (fld.Width < ResourceConstants.ReadInt32(174512))
                            {
                                intValue = Convert.ToInt32(fld.Value);
                                fieldData = intValue.ToString();
                            }
                            else
                            {
                                longValue = Convert.ToInt64(fld.Value);
                                fieldData = longValue.ToString();
                            }
                        }
                        if (fieldData.Length > fld.Width)
                        {
                            throw new Exception(String.Concat(StringTable.ReadInternedString(171853), fld.Description, StringTable.ReadInternedString(171882)));
                        }
                        fieldData = fieldData.PadLeft(fld.Width);
                    }
                    else if (scientific)
                    {
                        fieldData = fld.Value.ToString().Trim();
                        if (cultureDecimalSeparator != StringTable.ReadInternedString(28315))
                        {
                            fieldData = fieldData.Replace(cultureDecimalSeparator, StringTable.ReadInternedString(28315));
                        }
                        if (fieldData.Contains(dbfDecimalSeparator))
                        {
                            // fieldWidth holds the digit count before the separator, offset by a
                            // constant; it becomes the exponent adjustment for moving the
                            // separator.
                            fieldWidth = fieldData.IndexOf(dbfDecimalSeparator) - ResourceConstants.ReadInt32(174516);
                        }
                        else
                        {
                            fieldWidth = fieldData.Length - ResourceConstants.ReadInt32(174520);
                        }
                        // The unsigned cast makes a negative fieldWidth compare as a very large
                        // number, so negative shifts also take the repositioning branch.
                        if ((uint)fieldWidth > (uint)ResourceConstants.ReadInt32(174524))
                        {
                            fieldData = fieldData.Replace(dbfDecimalSeparator, StringTable.ReadInternedString(28315));
                            // Text that starts with the tested prefix is split at different
                            // offsets, so that prefix stays ahead of the repositioned separator.
                            if (fieldData.StartsWith(StringTable.ReadInternedString(83220)))
                            {
                                fieldData = String.Concat(fieldData.Substring(ResourceConstants.ReadInt32(174528), ResourceConstants.ReadInt32(174532)),
                                    dbfDecimalSeparator, fieldData.Substring(ResourceConstants.ReadInt32(174536)));
                            }
                            else
                            {
                                fieldData = String.Concat(fieldData.Substring(ResourceConstants.ReadInt32(174540), ResourceConstants.ReadInt32(174544)),
                                    dbfDecimalSeparator, fieldData.Substring(ResourceConstants.ReadInt32(174548)));
                            }
                        }
                        if (fieldData.Contains(StringTable.ReadInternedString(31025)))
                        {
                            test = fieldData.Substring(fieldData.IndexOf(StringTable.ReadInternedString(31025)) + ResourceConstants.ReadInt32(174552));
                            fieldData = fieldData.Substring(ResourceConstants.ReadInt32(174556), fieldData.IndexOf(StringTable.ReadInternedString(31025)));
                            // An exponent already present in the text is added to the shift
                            // computed above, and only the mantissa is kept.
                            fieldWidth = Convert.ToInt32(test) + fieldWidth;
                        }
                        // The mantissa is padded or cut to a fixed length below Width and wrapped
                        // in two fixed strings, leaving room for the exponent sign and digits.
                        if (fieldData.Length < fld.Width - ResourceConstants.ReadInt32(174560))
                        {
                            fieldData = String.Concat(StringTable.ReadInternedString(27551),
                                fieldData.PadRight(fld.Width - ResourceConstants.ReadInt32(174564), (char)ResourceConstants.ReadInt32(174568)),
                                StringTable.ReadInternedString(31025));
                        }
                        else
                        {
                            fieldData = String.Concat(StringTable.ReadInternedString(27551),
                                fieldData.Substring(ResourceConstants.ReadInt32(174572), fld.Width - ResourceConstants.ReadInt32(174576)),
                                StringTable.ReadInternedString(31025));
                        }
                        // The exponent sign text depends on Math.Sign(fieldWidth), and its
                        // magnitude is formatted with a format string read from the string table.
                        if (Math.Sign(fieldWidth) == ResourceConstants.ReadInt32(174580))
                            fieldData = fieldData + StringTable.ReadInternedString(29417);
                        else
                            fieldData = fieldData + StringTable.ReadInternedString(83220);
                        intValue = Math.Abs(fieldWidth);
                        fieldData = fieldData + intValue.ToString(StringTable.ReadInternedString(171977));
                        fieldData = fieldData.PadLeft(fld.Width, (char)ResourceConstants.ReadInt32(174584));
                    }
                }
                recordData = make32ByteHeader(fieldData);
                // At most Width bytes are copied at pos, so each field stays inside its own slot
                // in the record buffer.
                Array.Copy(recordData, ResourceConstants.ReadInt32(174596), first32, pos, Math.Min(recordData.Length, fld.Width));
                pos = pos + fld.Width;
                // fieldData is cleared so that a later field cannot reuse this field's text by
                // accident.
                fieldData = null;
                fld.DeleteMark = null;
            }
            f.Seek(ResourceConstants.ReadInt32(174604), (SeekOrigin)ResourceConstants.ReadInt32(174608));
            header[ResourceConstants.ReadInt32(174612)] = (byte)ResourceConstants.ReadInt32(174616);
            // Convert.ToByte throws OverflowException if the year minus the offset falls outside 0
            // to 255.
            header[ResourceConstants.ReadInt32(174620)] = Convert.ToByte(System.DateTime.Now.Year - ResourceConstants.ReadInt32(174624));
            header[ResourceConstants.ReadInt32(174628)] = Convert.ToByte(System.DateTime.Now.Month);
            header[ResourceConstants.ReadInt32(174632)] = Convert.ToByte(System.DateTime.Now.Day);
            f.Write(header, ResourceConstants.ReadInt32(174636), ResourceConstants.ReadInt32(174640));
            f.Seek(ResourceConstants.ReadInt32(174644), (SeekOrigin)ResourceConstants.ReadInt32(174648));
            // The stored record count is read back into the same buffer, and a smaller value means
            // this record lies past the current end of the table.
            f.Read(header, ResourceConstants.ReadInt32(174652), ResourceConstants.ReadInt32(174656));
            pos = BitConverter.ToInt32(header, ResourceConstants.ReadInt32(174660));
            // The count only ever grows: rewriting an earlier record leaves it unchanged.
            // BitConverter writes it in the machine's byte order.
            if (pos < RecordNumber)
            {
                f.Seek(ResourceConstants.ReadInt32(174664), (SeekOrigin)ResourceConstants.ReadInt32(174668));
                header = BitConverter.GetBytes(RecordNumber);
                f.Write(header, ResourceConstants.ReadInt32(174672), ResourceConstants.ReadInt32(174676));
            }
            // Records are fixed-length, so the offset is HeaderLength plus RecordLength times the
            // record number minus a base constant.
            long recordStart = layerFields.HeaderLength + layerFields.RecordLength * (RecordNumber - ResourceConstants.ReadInt32(174680));
            f.Seek(recordStart, (SeekOrigin)ResourceConstants.ReadInt32(174684));
            f.Write(first32, ResourceConstants.ReadInt32(174688), layerFields.RecordLength);
            // The terminating marker is written directly after the record only when it is the
            // record numbered shapeFileLength.
            if (RecordNumber == shapeFileLength)
            {
                endMarker[ResourceConstants.ReadInt32(174692)] = (byte)ResourceConstants.ReadInt32(174696);
                f.Write(endMarker, ResourceConstants.ReadInt32(174700), ResourceConstants.ReadInt32(174704));
            }
        }

        #endregion
    }
}
