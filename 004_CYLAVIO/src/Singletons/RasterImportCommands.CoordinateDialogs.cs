/*
 * Defines three modal commands in the CYLAVIO group that open a coordinate dialog seeded from data
 * stored in the current drawing. Each command resolves the active document, its database and
 * editor, then runs a license check and stops with an editor message if it fails. It then reads a
 * record from the document's named dictionary, splits its first two values into an X and a Y text,
 * and builds a unit from a name and a factor. The ASF command also passes the drawing's insertion
 * base to its view. The CDU and TCD commands first check a database status and load a lookup
 * table.
 */
using System;
using System.Data;
using Teigha.Geometry;
using Teigha.Runtime;
namespace Singletons
{
    
    
    internal partial class RasterImportCommands
    {
        /// <summary>
        /// Opens the grid-to-ground dialog. Unlike the other two commands, it has no database
        /// status check and loads no lookup table before reading the stored record.
        /// </summary>
        [CommandMethod("CYLAVIO", "ASF_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/coordinate-systems/asf/", "Import Raster Image")]
        public static void ImportAsfRaster()
        {
            // The document comes from the application object, and the database and editor are both
            // taken from that document. All later reads in this command therefore refer to the
            // document that is active when the command starts.
            LanlaZa.ApplicationServices.Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(doc);
            LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(doc);
            Teigha.DatabaseServices.ResultBuffer result;
            Teigha.DatabaseServices.TypedValue[] values;
            string[] stuff;
            string x;
            string y;
            // Starts as the default value of the unit type and is filled in through a ref call in
            // one of the two branches further down. It is complete before the view is built.
            CYLAVIO.Models.UnitLANNODEX unit = default(CYLAVIO.Models.UnitLANNODEX);
            // The boolean license result is turned into 0 or 1 and compared with a stored integer.
            // When they match, the command writes a message to the editor and does nothing else.
            if (((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(214244)))
            {
                // The editor message is built from two interned strings, one of which is formatted
                // first. No dictionary read or dialog follows on this path.
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // Reads the stored data using a dictionary name and an entry key. The CDU and TCD
                // commands read the same pair, so all three commands use one shared record.
                result = DocumentXrecordReader.ReadDictionaryData(doc, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
                // When the reader returns a non-null buffer, the record exists and the dialog path
                // runs. Otherwise the command falls through to the error report and the command
                // call in the else branch.
                if (ResultBufferInequalityChecker.AreDifferent(result, null))
                {
                    // The typed values are read by fixed index. The record must hold at least as
                    // many entries as the highest index used here.
                    values = ResultBufferArrayConverter.GetTypedValues(result);
                    // Each stored value is turned into text, split on a one-character separator
                    // array, and a single piece is kept. For example, a value whose text splits
                    // into two pieces, with index 1 chosen, keeps only the second piece.
                    string firstText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214248)]));
                    char[] firstSeparators = new char[ResourceConstants.ReadInt32(214252)];
                    firstSeparators[ResourceConstants.ReadInt32(214256)] = ((char)(ResourceConstants.ReadInt32(214260)));
                    // The text must contain enough separator-delimited pieces for the index read
                    // on the next line. Otherwise the element access throws.
                    stuff = StringSplitter.Split(firstText, firstSeparators);
                    x = SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214264)]);
                    // The Y text is taken from a second record entry using the same split-and-pick
                    // steps as X, with its own separator and piece index.
                    string secondText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214268)]));
                    char[] secondSeparators = new char[ResourceConstants.ReadInt32(214272)];
                    secondSeparators[ResourceConstants.ReadInt32(214276)] = ((char)(ResourceConstants.ReadInt32(214280)));
                    stuff = StringSplitter.Split(secondText, secondSeparators);
                    y = SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214284)]);
                    Point3d source;
                    CYLAVIO.Views.CRS_Views.Grid2Ground_View view;
                    System.Nullable<bool> o;
                    // The unit name and factor are read from the record only when it has more
                    // entries than this threshold. Shorter records fall back to a built-in name
                    // and factor.
                    if ((values.Length > ResourceConstants.ReadInt32(214288)))
                    {
                        // The unit name goes through the same split-and-pick steps as the
                        // coordinates.
                        string unitText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214292)]));
                        char[] unitSeparators = new char[ResourceConstants.ReadInt32(214296)];
                        unitSeparators[ResourceConstants.ReadInt32(214300)] = ((char)(ResourceConstants.ReadInt32(214304)));
                        stuff = StringSplitter.Split(unitText, unitSeparators);
                        string unitName = SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214308)]);
                        string factorText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214312)]));
                        char[] factorSeparators = new char[ResourceConstants.ReadInt32(214316)];
                        factorSeparators[ResourceConstants.ReadInt32(214320)] = ((char)(ResourceConstants.ReadInt32(214324)));
                        stuff = StringSplitter.Split(factorText, factorSeparators);
                        // The factor text is parsed as a double after splitting. Its result and
                        // the unit name then fill the unit through the ref call below.
                        double factor = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214328)]));
                        DrawingUnitInitializer.SetUnit(ref unit, unitName, factor);
                    }
                    else
                    {
                        // Fallback unit taken from an interned name and a stored double factor,
                        // used when the record has no unit entries.
                        DrawingUnitInitializer.SetUnit(ref unit, StringTable.ReadInternedString(76348), ResourceConstants.ReadDouble(214332));
                    }
                    // The drawing's insertion base is read once. Its X, Y and Z components are
                    // then passed separately to the view factory.
                    source = DrawingInsBaseReader.GetInsertionPoint(doc);
                    // The grid-to-ground view receives the X and Y texts, the unit and the three
                    // insertion-base components, in that order.
                    view = Grid2GroundViewFactory.CreateView(x, y, unit, Point3dPlanarCoordinateReader.GetX(ref source), Point3dYReader.GetY(ref source), Point3dZReader.GetZ(ref source));
                    // Shows the view as a dialog and stores its nullable bool result in o.
                    o = SingletonHolder01611.ShowDialog(view);
                }
                else
                {
                    // Reached when no stored record was found. An error is reported, and then
                    // RunAcsCommand is called.
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(23966)));
                    RunAcsCommand();
                }
            }
        }


        /// <summary>
        /// Opens the change-units dialog. Before reading the stored record, it checks a database
        /// status and loads the lookup table.
        /// </summary>
        [CommandMethod("CYLAVIO", "CDU_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/coordinate-systems/cdu/", "Import Raster Image")]
        public static void ImportCduRaster()
        {
            LanlaZa.ApplicationServices.Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(doc);
            LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(doc);
            long status;
            System.Data.DataTable table;
            Teigha.DatabaseServices.ResultBuffer result;
            Teigha.DatabaseServices.TypedValue[] values;
            string[] stuff;
            string x;
            string y;
            CYLAVIO.Models.UnitLANNODEX unit = default(CYLAVIO.Models.UnitLANNODEX);
            // The same license gate as the other commands, compared against its own stored
            // integer.
            if (((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(214340)))
            {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // A status value is read from the database. When it equals a stored constant, the
                // command reports an error and stops before any record is read.
                status = SlotHolder114.GetEntityId(database);
                if ((status == ResourceConstants.ReadInt32(214344)))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    // The lookup table is loaded after the status check passes and before the
                    // stored record is read.
                    table = BlockExporter.LoadLookupTable();
                    // Uses the same dictionary name and key as the ASF command, so all three
                    // commands read one record.
                    result = DocumentXrecordReader.ReadDictionaryData(doc, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
                    if (ResultBufferInequalityChecker.AreDifferent(result, null))
                    {
                        values = ResultBufferArrayConverter.GetTypedValues(result);
                        // The X and Y texts are taken with the same split-and-pick steps as in
                        // ImportAsfRaster. Each value needs enough pieces for its chosen index.
                        string firstText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214348)]));
                        char[] firstSeparators = new char[ResourceConstants.ReadInt32(214352)];
                        firstSeparators[ResourceConstants.ReadInt32(214356)] = ((char)(ResourceConstants.ReadInt32(214360)));
                        stuff = StringSplitter.Split(firstText, firstSeparators);
                        x = SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214364)]);
                        string secondText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214368)]));
                        char[] secondSeparators = new char[ResourceConstants.ReadInt32(214372)];
                        secondSeparators[ResourceConstants.ReadInt32(214376)] = ((char)(ResourceConstants.ReadInt32(214380)));
                        stuff = StringSplitter.Split(secondText, secondSeparators);
                        y = SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214384)]);
                        CYLAVIO.Views.CRS_Views.Change_Units_View view;
                        System.Nullable<bool> o;
                        // The unit is read from the record when it has more entries than the
                        // threshold, and the built-in fallback is used otherwise, as in the ASF
                        // command.
                        if ((values.Length > ResourceConstants.ReadInt32(214388)))
                        {
                            string unitText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214392)]));
                            char[] unitSeparators = new char[ResourceConstants.ReadInt32(214396)];
                            unitSeparators[ResourceConstants.ReadInt32(214400)] = ((char)(ResourceConstants.ReadInt32(214404)));
                            stuff = StringSplitter.Split(unitText, unitSeparators);
                            string unitName = SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214408)]);
                            string factorText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214412)]));
                            char[] factorSeparators = new char[ResourceConstants.ReadInt32(214416)];
                            factorSeparators[ResourceConstants.ReadInt32(214420)] = ((char)(ResourceConstants.ReadInt32(214424)));
                            stuff = StringSplitter.Split(factorText, factorSeparators);
                            double factor = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214428)]));
                            DrawingUnitInitializer.SetUnit(ref unit, unitName, factor);
                        }
                        else
                        {
                            DrawingUnitInitializer.SetUnit(ref unit, StringTable.ReadInternedString(76348), ResourceConstants.ReadDouble(214432));
                        }
                        // The change-units view gets only the X and Y texts and the unit. Unlike
                        // the ASF view, it gets no insertion-base point.
                        view = ChangeUnitsViewFactory.CreateView(x, y, unit);
                        o = SingletonHolder01611.ShowDialog(view);
                    }
                    else
                    {
                        // Reached only after the status check passed but no record was found. An
                        // error is reported, and then RunAcsCommand is called.
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(23966)));
                        RunAcsCommand();
                    }
                }
            }
        }


        /// <summary>
        /// Opens the drawing-transform dialog. It uses the same status check, lookup table load and
        /// record read as ImportCduRaster.
        /// </summary>
        [CommandMethod("CYLAVIO", "TCD_SP", null, CommandFlags.Modal, null, "https://help.vendor.example/cylavio/docs/spcadhelp/coordinate-systems/tcd/", "Import Raster Image")]
        public static void ImportTcdRaster()
        {
            LanlaZa.ApplicationServices.Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(doc);
            LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(doc);
            long status;
            System.Data.DataTable table;
            Teigha.DatabaseServices.ResultBuffer result;
            Teigha.DatabaseServices.TypedValue[] values;
            string[] stuff;
            string x;
            string y;
            CYLAVIO.Models.UnitLANNODEX unit = default(CYLAVIO.Models.UnitLANNODEX);
            if (((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(214440)))
            {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // The same database status gate as in ImportCduRaster. A matching status reports
                // an error and ends the command.
                status = SlotHolder114.GetEntityId(database);
                if ((status == ResourceConstants.ReadInt32(214444)))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    table = BlockExporter.LoadLookupTable();
                    result = DocumentXrecordReader.ReadDictionaryData(doc, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
                    if (ResultBufferInequalityChecker.AreDifferent(result, null))
                    {
                        values = ResultBufferArrayConverter.GetTypedValues(result);
                        string firstText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214448)]));
                        char[] firstSeparators = new char[ResourceConstants.ReadInt32(214452)];
                        firstSeparators[ResourceConstants.ReadInt32(214456)] = ((char)(ResourceConstants.ReadInt32(214460)));
                        stuff = StringSplitter.Split(firstText, firstSeparators);
                        // Unlike the Y text and the X text of the other two commands, this X piece
                        // also passes through TextTrimmer.Normalize after formatting.
                        x = TextTrimmer.Normalize(SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214464)]));
                        string secondText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214468)]));
                        char[] secondSeparators = new char[ResourceConstants.ReadInt32(214472)];
                        secondSeparators[ResourceConstants.ReadInt32(214476)] = ((char)(ResourceConstants.ReadInt32(214480)));
                        stuff = StringSplitter.Split(secondText, secondSeparators);
                        y = SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214484)]);
                        CYLAVIO.Views.CRS_Views.DWG_Trans_View view;
                        System.Nullable<bool> o;
                        // The same threshold decides between unit entries from the record and the
                        // built-in fallback unit.
                        if ((values.Length > ResourceConstants.ReadInt32(214488)))
                        {
                            string unitText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214492)]));
                            char[] unitSeparators = new char[ResourceConstants.ReadInt32(214496)];
                            unitSeparators[ResourceConstants.ReadInt32(214500)] = ((char)(ResourceConstants.ReadInt32(214504)));
                            stuff = StringSplitter.Split(unitText, unitSeparators);
                            string unitName = SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214508)]);
                            string factorText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(214512)]));
                            char[] factorSeparators = new char[ResourceConstants.ReadInt32(214516)];
                            factorSeparators[ResourceConstants.ReadInt32(214520)] = ((char)(ResourceConstants.ReadInt32(214524)));
                            stuff = StringSplitter.Split(factorText, factorSeparators);
                            double factor = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(stuff[ResourceConstants.ReadInt32(214528)]));
                            DrawingUnitInitializer.SetUnit(ref unit, unitName, factor);
                        }
                        else
                        {
                            DrawingUnitInitializer.SetUnit(ref unit, StringTable.ReadInternedString(76348), ResourceConstants.ReadDouble(214532));
                        }
                        // The drawing-transform view is built from the normalized X text, the Y
                        // text and the unit, then shown as a dialog below.
                        view = DwgTransformViewFactory.CreateView(x, y, unit);
                        o = SingletonHolder01611.ShowDialog(view);
                    }
                    else
                    {
                        // Reached when no stored record was found. The same error is reported as
                        // in the other commands, and then RunAcsCommand is called.
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(23966)));
                        RunAcsCommand();
                    }
                }
            }
        }
    }
}
