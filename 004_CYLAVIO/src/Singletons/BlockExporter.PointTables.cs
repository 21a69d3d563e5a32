/*
 * Builds point tables from text resources embedded in the executing assembly, reads a projection
 * definition from a file, and reads a projection with its unit from data stored in the active
 * drawing. All three lean on StringTable for names and text and on ResourceConstants for counts,
 * indexes and separator characters. The table loaders split the resource text into lines and then
 * columns, and parse numbers with the invariant culture. The two projection methods both end by
 * handing the definition text to ParseProjection.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Singletons
{
    internal partial class BlockExporter
    {
        /// <summary>
        /// Builds the columns first, so a missing resource still returns a table with its columns
        /// but no rows. Any line the loop visits must split into enough columns and hold a number
        /// in the parsed column, or the exception escapes and no table is returned. A visited empty
        /// line always fails this way.
        /// </summary>
        public static DataTable LoadPointTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add(StringTable.ReadInternedString(132213), Type.GetType(StringTable.ReadInternedString(129114)));
            table.Columns.Add(StringTable.ReadInternedString(120271), Type.GetType(StringTable.ReadInternedString(132222)));
            Stream stream = null;
            stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringTable.ReadInternedString(132249));
            // The null check is needed because GetManifestResourceStream returns null when no
            // resource has that name; the using still accepts a null stream.
            using (Stream resource = stream)
            {
                if (resource != null)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string projdef = reader.ReadToEnd();
                        // The array length, the slot filled and the character code all come from
                        // ResourceConstants, and the slot must fall inside the length. Slots left
                        // unfilled hold '\0', which Split also treats as a separator.
                        char[] lineSeparators = new char[ResourceConstants.ReadInt32(83032)];
                        lineSeparators[ResourceConstants.ReadInt32(83036)] = (char)ResourceConstants.ReadInt32(83040);
                        string[] lines = projdef.Split(lineSeparators);
                        // The start index and the step come from ResourceConstants, and the step
                        // must be positive or the loop never ends.
                        for (int index = ResourceConstants.ReadInt32(83044); index < lines.Length; index += ResourceConstants.ReadInt32(83076))
                        {
                            string line = lines[index];
                            char[] columnSeparators = new char[ResourceConstants.ReadInt32(83048)];
                            columnSeparators[ResourceConstants.ReadInt32(83052)] = (char)ResourceConstants.ReadInt32(83056);
                            string[] cols = line.Split(columnSeparators);
                            DataRow newRow = table.NewRow();
                            newRow[ResourceConstants.ReadInt32(83060)] = cols[ResourceConstants.ReadInt32(83064)];
                            // The invariant culture makes '.' the decimal separator on any
                            // machine, so "1.5" gives 1.5 rather than failing or becoming 15 under
                            // a comma-decimal locale.
                            newRow[ResourceConstants.ReadInt32(83068)] = double.Parse(cols[ResourceConstants.ReadInt32(83072)], CultureInfo.InvariantCulture);
                            table.Rows.Add(newRow);
                        }
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Reads a different resource into three columns. Each line's work sits inside a try, so a
        /// bad line is dropped and the lines before and after it still become rows.
        /// </summary>
        public static DataTable LoadPointTableLenient()
        {
            DataTable table = new DataTable();
            table.Columns.Add(StringTable.ReadInternedString(132213), Type.GetType(StringTable.ReadInternedString(129114)));
            // The first column shares its name and type name with LoadPointTable, but the second
            // and third columns use their own names.
            table.Columns.Add(StringTable.ReadInternedString(132296), Type.GetType(StringTable.ReadInternedString(132222)));
            table.Columns.Add(StringTable.ReadInternedString(132303), Type.GetType(StringTable.ReadInternedString(129114)));
            Stream stream = null;
            stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringTable.ReadInternedString(132316));
            using (Stream resource = stream)
            {
                if (resource != null)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string projdef = reader.ReadToEnd();
                        char[] lineSeparators = new char[ResourceConstants.ReadInt32(83080)];
                        lineSeparators[ResourceConstants.ReadInt32(83084)] = (char)ResourceConstants.ReadInt32(83088);
                        string[] lines = projdef.Split(lineSeparators);
                        for (int index = ResourceConstants.ReadInt32(83092); index < lines.Length; index += ResourceConstants.ReadInt32(83132))
                        {
                            string line = lines[index];
                            try
                            {
                                char[] columnSeparators = new char[ResourceConstants.ReadInt32(83096)];
                                columnSeparators[ResourceConstants.ReadInt32(83100)] = (char)ResourceConstants.ReadInt32(83104);
                                string[] cols = line.Split(columnSeparators);
                                DataRow newRow = table.NewRow();
                                newRow[ResourceConstants.ReadInt32(83108)] = cols[ResourceConstants.ReadInt32(83112)];
                                newRow[ResourceConstants.ReadInt32(83116)] = double.Parse(cols[ResourceConstants.ReadInt32(83120)], CultureInfo.InvariantCulture);
                                // The third column goes through CultureDoubleParser.ParseValue, and any
                                // exception it raises only skips this row.
                                newRow[ResourceConstants.ReadInt32(83124)] = CultureDoubleParser.ParseValue(cols[ResourceConstants.ReadInt32(83128)], CultureInfo.InvariantCulture);
                                // The row is added only after all three fields are set, so a
                                // failure on any field leaves no partial row.
                                table.Rows.Add(newRow);
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// definition is read as a file path, and a missing or unreadable file throws out of this
        /// method. Each Replace acts on every occurrence, and the three removals run before the
        /// single substitution.
        /// </summary>
        public static CYLAVIO.Models.Projection ParseProjection2(string definition)
        {
            string projdef = File.ReadAllText(definition);
            projdef = projdef.Replace(StringTable.ReadInternedString(132363), "");
            projdef = projdef.Replace(StringTable.ReadInternedString(23821), "");
            projdef = projdef.Replace(StringTable.ReadInternedString(132366), "");
            projdef = projdef.Replace(StringTable.ReadInternedString(132369), StringTable.ReadInternedString(29358));
            return ParseProjection(projdef);
        }

        /// <summary>
        /// Returns (null, default) when the drawing holds no such data. Otherwise the first stored
        /// value yields the projection text. When more values exist, two of them give the unit name
        /// and its conversion factor; if not, a fixed fallback unit is used.
        /// </summary>
        public static (CYLAVIO.Models.Projection, CYLAVIO.Models.UnitLANNODEX) PickProjectionWithUnit()
        {
            LanlaZa.ApplicationServices.Document dwg = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            CYLAVIO.Models.Projection proj1 = null;
            CYLAVIO.Models.UnitLANNODEX unit1 = default;
            Teigha.DatabaseServices.ResultBuffer rbProj = DocumentXrecordReader.ReadData(dwg, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
            if (rbProj == null) return (null, default);

            Teigha.DatabaseServices.TypedValue[] values = rbProj.AsArray();
            // Each stored value is turned into text by FormatMessage and split, and only one
            // column of the result is kept.
            string name1 = SingletonHolder06815.FormatMessage(values[ResourceConstants.ReadInt32(83136)].Value);
            char[] separators1 = new char[ResourceConstants.ReadInt32(83140)];
            separators1[ResourceConstants.ReadInt32(83144)] = (char)ResourceConstants.ReadInt32(83148);
            string[] cols1 = name1.Split(separators1);
            string projdef = SingletonHolder06815.FormatMessage(cols1[ResourceConstants.ReadInt32(83152)]);
            if (values.Length > ResourceConstants.ReadInt32(83156))
            {
                string name2 = SingletonHolder06815.FormatMessage(values[ResourceConstants.ReadInt32(83160)].Value);
                char[] separators2 = new char[ResourceConstants.ReadInt32(83164)];
                separators2[ResourceConstants.ReadInt32(83168)] = (char)ResourceConstants.ReadInt32(83172);
                cols1 = name2.Split(separators2);
                string unitName = SingletonHolder06815.FormatMessage(cols1[ResourceConstants.ReadInt32(83176)]);
                string name3 = SingletonHolder06815.FormatMessage(values[ResourceConstants.ReadInt32(83180)].Value);
                char[] separators3 = new char[ResourceConstants.ReadInt32(83184)];
                separators3[ResourceConstants.ReadInt32(83188)] = (char)ResourceConstants.ReadInt32(83192);
                cols1 = name3.Split(separators3);
                // The factor is parsed with the invariant culture, so "0.3048" gives 0.3048. A
                // non-numeric entry throws before ParseProjection runs.
                double conversion = double.Parse(SingletonHolder06815.FormatMessage(cols1[ResourceConstants.ReadInt32(83196)]), CultureInfo.InvariantCulture);
                unit1 = new CYLAVIO.Models.UnitLANNODEX(unitName, conversion);
            }
            else
            {
                // The fallback name comes from StringTable and its factor from ResourceConstants.
                unit1 = new CYLAVIO.Models.UnitLANNODEX(StringTable.ReadInternedString(76348), ResourceConstants.ReadDouble(83200));
            }
            // The projection is parsed only after the unit has been resolved.
            proj1 = ParseProjection(projdef);
            return (proj1, unit1);
        }
    }
}
