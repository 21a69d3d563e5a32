/*
 * Gathers lots from polylines the user selects in the drawing, and writes string rows to a text
 * file. Both loaders follow the same order. They resolve the active document, database and editor,
 * start a stopwatch, and prompt for a selection. Then they lock the document and open a
 * transaction before reading polyline xdata, and dispose the lock and transaction in nested
 * finally blocks. LoadLotCollection only reads. LoadLotList opens polylines for write, turns
 * subdivision xdata into parcel xdata and reports progress. ExportRowsToCsv joins each row's cells
 * and writes one line per row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Teigha.DatabaseServices;
using CYLAVIO.Models.Cadaster;

namespace Singletons {
    internal partial class PolylineCutter {
        /// <summary>
        /// Builds an observable collection of lots from the selected polylines without changing the
        /// drawing.
        /// </summary>
        public static ObservableCollection<Lot> LoadLotCollection() {
            var lots = LotCollectionFactory.CreateCollection();
            var document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            var database = DocumentDatabaseGetter.GetDatabase(document);
            var editor = SingletonHolder1052.GetEditor(document);
            var stopwatch = StopwatchFactory.CreateStopwatch();
            StopwatchStarter.Start(stopwatch);
            // The selection prompt runs before the document is locked, so the user picks objects
            // while the document is still unlocked.
            var selection = EditorSelectionPrompter.GetSelection(editor);
            var documentLock = DocumentLocker.LockDocument(document);
            try {
                var transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
                try {
                    var filter = new PolylineFilterForLots();
                    filter.TargetClass = RuntimeClassResolver.GetClass(RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline).TypeHandle));
                    // When the selection status matches this constant, the method returns the
                    // still-empty collection. The finally blocks still dispose the transaction and
                    // the lock, but no commit happens.
                    if ((int)SelectionStatusReader.GetSelectionStatus(selection) == ResourceConstants.ReadInt32(67856)) return lots;
                    // Keeps only ids whose runtime class matches Polyline, opens each one for
                    // read, and pairs its xdata buffer with its id. Entries without lot xdata are
                    // dropped. ToList runs the whole pipeline here, inside the open transaction.
                    var entries = SelectionIdExtractor.GetObjectIds(PromptSelectionSetGetter.GetSelectionSet(selection)).Where(filter.IsTargetClass).Select(Callbacks.Instance.OpenPolylineForRead2).Select(Callbacks.Instance.GetPolylineXData2).Where(Callbacks.Instance.HasLotXData).ToList();
                    foreach (var entry in entries) {
                        var xdata = entry.Item1;
                        var polylineId = entry.Item2;
                        var values = ResultBufferArrayConverter.GetTypedValues(xdata);
                        // Only buffers longer than the configured length produce a lot. The
                        // formatted value at the configured index becomes the text passed to
                        // LotFactory.CreateLot together with the polyline id.
                        if (values.Length > ResourceConstants.ReadInt32(67860)) {
                            var lot = LotFactory.CreateLot(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(67864)])), polylineId);
                            LotCollectionAdder.Add(lots, lot);
                        }
                    }
                    TransactionCommitter.Commit(transaction);
                } finally {
                    if (transaction != null) ResourceDisposeInvoker.Dispose2(transaction);
                }
            } finally {
                if (documentLock != null) ResourceDisposeInvoker.Dispose2(documentLock);
            }
            StopwatchStopper.Stop(stopwatch);
            return lots;
        }
        /// <summary>
        /// Builds a plain list of lots like LoadLotCollection does. It also converts subdivision
        /// xdata into parcel xdata and attaches each polyline's third tuple value through
        /// LotAreaSetter.
        /// </summary>
        public static List<Lot> LoadLotList() {
            var lots = LotListFactory.CreateList();
            var document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            var database = DocumentDatabaseGetter.GetDatabase(document);
            var editor = SingletonHolder1052.GetEditor(document);
            var stopwatch = StopwatchFactory.CreateStopwatch();
            StopwatchStarter.Start(stopwatch);
            // The units read here are used later when the parcel xdata string is built.
            var (projection, units) = DocumentProjectionReader.GetProjectionAndUnits(document);
            var selection = EditorSelectionPrompter.GetSelection(editor);
            var documentLock = DocumentLocker.LockDocument(document);
            try {
                var transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
                try {
                    var filter = new PolylineFilterForLotList();
                    filter.TargetClass = RuntimeClassResolver.GetClass(RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline).TypeHandle));
                    if ((int)SelectionStatusReader.GetSelectionStatus(selection) == ResourceConstants.ReadInt32(67868)) return lots;
                    // Opens polylines for write, because the loop below erases and rewrites their
                    // xdata. Each entry carries the xdata, the id and a third value taken from the
                    // polyline.
                    var entries = SelectionIdExtractor.GetObjectIds(PromptSelectionSetGetter.GetSelectionSet(selection)).Where(filter.IsTargetClass).Select(Callbacks.Instance.OpenPolylineForWrite).Select(Callbacks.Instance.GetPolylineXDataWithLength).Where(Callbacks.Instance.HasLotXDataWithLength2).ToList();
                    var progressMessage = StringTable.ReadInternedString(29224);
                    // The entry count is the divisor of the progress percentage and also, read
                    // again, the progress meter's limit.
                    var count = LotEntryCounter.GetCount(entries);
                    var processed = ResourceConstants.ReadInt32(67872);
                    var progressMeter = ProgressMeterFactory.CreateProgressMeter();
                    ProgressMeterLimitSetter.SetLimit(progressMeter, LotEntryCounter.GetCount(entries));
                    ProgressMeterStarter.Start(progressMeter, StringTable.ReadInternedString(127318));
                    foreach (var entry in entries) {
                        var xdata = entry.Item1;
                        var polylineId = entry.Item2;
                        var length = entry.Item3;
                        // A polyline that has LOT_SD_INFO xdata takes the subdivision branch.
                        // Otherwise the lot is built from its regular lot xdata, as in
                        // LoadLotCollection.
                        var subdivisionXdata = XdataReader.Read(polylineId, CYLAVIO.Settings.XdataApps.LOT_SD_INFO);
                        if (ResultBufferInequalityChecker.AreDifferent(subdivisionXdata, null)) {
                            // This string-table entry is the fallback description, kept when the
                            // subdivision text is too short or splits into too few parts.
                            string description = StringTable.ReadInternedString(67844);
                            var subdivisionValues = ResultBufferArrayConverter.GetTypedValues(subdivisionXdata);
                            if (subdivisionValues.Length > ResourceConstants.ReadInt32(67876)) {
                                var text = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref subdivisionValues[ResourceConstants.ReadInt32(67880)]));
                                // The separator array's size, the slot that is set and the
                                // character placed there all come from resource constants. Parts
                                // beyond the configured count supply the description.
                                var separators = new char[ResourceConstants.ReadInt32(67884)];
                                separators[ResourceConstants.ReadInt32(67888)] = (char)ResourceConstants.ReadInt32(67892);
                                var parts = StringSplitter.Split(text, separators);
                                if (parts.Count() > ResourceConstants.ReadInt32(67896)) {
                                    description = SingletonHolder06815.FormatMessage(parts[ResourceConstants.ReadInt32(67900)]);
                                }
                            }
                            // The subdivision xdata is erased before the parcel xdata is written.
                            // ParcelLotFactory still gets the buffer read earlier, because that
                            // buffer is held in a local variable.
                            XdataEraser.Remove(polylineId, CYLAVIO.Settings.XdataApps.LOT_SD_INFO);
                            // The parcel xdata string joins a string-table entry with the
                            // document's unit name, and the description is written alongside it.
                            ParcelXDataWriter.WriteXData(polylineId, SingletonHolder11812.CreateString(StringTable.ReadInternedString(67880), MeasureUnitNameReader.ToText(ref units)), description);
                            var lot = ParcelLotFactory.CreateLot(subdivisionXdata, polylineId);
                            LotAreaSetter.SetArea(lot, length);
                            LotCollectionAppender.Add(lots, lot);
                        } else {
                            var values = ResultBufferArrayConverter.GetTypedValues(xdata);
                            if (values.Length > ResourceConstants.ReadInt32(67904)) {
                                var lot = LotFactory.CreateLot(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(67908)])), polylineId);
                                LotAreaSetter.SetArea(lot, length);
                                LotCollectionAppender.Add(lots, lot);
                            }
                        }
                        // The percentage is processed divided by count, scaled by a resource
                        // constant. For example, 3 of 4 entries gives a ratio of 0.75 before
                        // scaling. With no entries the loop never runs, so count is never used as
                        // a zero divisor.
                        processed += ResourceConstants.ReadInt32(67912);
                        var percent = (double)processed / (double)count * ResourceConstants.ReadDouble(67916);
                        StatusBarProgressReporter.ReportProgress(progressMessage, percent);
                        ProgressMeterStepper.Step(progressMeter);
                    }
                    ProgressMeterStopper.Stop(progressMeter);
                    // After the loop, and before the commit, a host system variable named by a
                    // string-table entry is set to an empty string.
                    HostSystemVariableWriter.SetSystemVariable(StringTable.ReadInternedString(30741), "");
                    TransactionCommitter.Commit(transaction);
                } finally {
                    if (transaction != null) ResourceDisposeInvoker.Dispose2(transaction);
                }
            } finally {
                if (documentLock != null) ResourceDisposeInvoker.Dispose2(documentLock);
            }
            StopwatchStopper.Stop(stopwatch);
            return lots;
        }
        /// <summary>
        /// Writes each row as one line, with cells passed through FormatMessage. The format
        /// argument is not read.
        /// </summary>
        public static void ExportRowsToCsv(string path, List<List<string>> rows, string format) {
            try {
                using (StreamWriter writer = PathStreamWriterFactory.CreateWriter(path)) {
                    for (int rowIndex = ResourceConstants.ReadInt32(67924); rowIndex < StringRowListCounter.GetCount(rows); rowIndex += ResourceConstants.ReadInt32(67936)) {
                        var line = "";
                        for (var columnIndex = ResourceConstants.ReadInt32(67928); columnIndex < GenericListCounter.GetCount(CsvRowGetter.GetItem(rows, rowIndex)); columnIndex += ResourceConstants.ReadInt32(67932)) {
                            // The separator string goes before every cell except the one at index
                            // 0, so a line never begins with a separator.
                            line += (columnIndex != 0 ? StringTable.ReadInternedString(29358) : "") + SingletonHolder06815.FormatMessage(IndexedListItemReader.GetItem(CsvRowGetter.GetItem(rows, rowIndex), columnIndex));
                        }
                        StreamLineWriter.WriteLine(writer, line);
                    }
                }
            } catch (IOException ioException) {
                // IO failures, and any other exception, are reported through
                // SlotHolder046.ReportError with their message and are not rethrown. The using
                // block has already disposed the writer by the time a catch runs.
                SlotHolder046.ReportError(SingletonHolder06815.FormatMessage(ExceptionMessageReader.GetExceptionMessage(ioException)));
            } catch (Exception exception) {
                SlotHolder046.ReportError(SingletonHolder06815.FormatMessage(ExceptionMessageReader.GetExceptionMessage(exception)));
            }
        }
    }
}
