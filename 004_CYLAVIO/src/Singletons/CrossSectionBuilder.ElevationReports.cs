/*
 * Builds a drawing block definition and writes cross-section points out to text reports.
 * InsertPageBlock works on the database of the current document. It creates four layers outside
 * any transaction. It then adds a block named by the caller, holding three attribute definitions
 * and a marker point, but only if no block of that name already exists. The three report writers
 * share one pattern: open a writer on the path, optionally write a header, then write one line per
 * point of every section in list order. IOException is reported through the error slot rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Geometry;

/// <summary>
/// Handles exporting topographic cross-section data to CAD block and various text file formats.
/// </summary>
namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        /// <summary>
        /// Calling this again with the same name is harmless: the layers are requested again, and
        /// the block table is left unchanged when the name is present.
        /// </summary>
        public static void InsertPageBlock(string blockName)
        {
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);

            string offsetAttName = "偏角";
            string zhText = "0+000.000";
            string elevText = "000.000";
            string scaleAttName = "测量比例";
            string zhAttName = "桩号";
            string heightAttName = "图纸高度字高";
            string zhInfoAttName = "桩号占位数";

            // These layers are created before the transaction starts, so they are requested even
            // when the block itself already exists.
            DatabaseLayerAdder.CreateLayer(db, scaleAttName, true, 0);
            DatabaseLayerAdder.CreateLayer(db, zhAttName, true, 0);
            DatabaseLayerAdder.CreateLayer(db, zhInfoAttName, true, 0);
            DatabaseLayerAdder.CreateLayer(db, heightAttName, true, 0);

            Transaction trans = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(db));
            try
            {
                BlockTable bt = TransactionObjectOpener.GetObject(trans, BlockTableIdGetter.GetBlockTableId(db), OpenMode.ForRead) as BlockTable;

                // The whole definition is skipped when the name is present, so an existing block
                // keeps its old contents and is never rebuilt.
                if (SymbolTableNameChecker.Has(bt, blockName) == false)
                {
                    BlockTableRecord record = BlockTableRecordFactory.CreateBlockRecord();
                    try
                    {
                        SymbolRecordNameSetter.SetName(record, blockName);
                        BlockRecordOriginSetter.SetOrigin(record, new Point3d(0, 0, 0));

                        // Each attribute goes on a layer named by a different variable: the offset
                        // attribute on zhAttName's layer, the station on zhInfoAttName's, and the
                        // elevation on heightAttName's.
                        AttributeDefinition offsetAttDef = CreateAttributeDefinition(new Point3d(0, 24, 0), offsetAttName, offsetAttName, 2, 2.5);
                        EntityLayerSetter.SetLayer(offsetAttDef, zhAttName);
                        BlockRecordEntityAppender.AppendEntity(record, offsetAttDef);

                        // The station and elevation attributes share x 295 and sit 6.3 units apart
                        // vertically (7.5 and 13.8). The offset attribute sits at the left edge,
                        // 24 units up.
                        AttributeDefinition zhAttDef = CreateAttributeDefinition(new Point3d(295, 7.5, 0), zhText, zhText, 1, 2.5);
                        EntityLayerSetter.SetLayer(zhAttDef, zhInfoAttName);
                        BlockRecordEntityAppender.AppendEntity(record, zhAttDef);

                        AttributeDefinition elevAttDef = CreateAttributeDefinition(new Point3d(295, 13.8, 0), elevText, elevText, 1, 2.5);
                        EntityLayerSetter.SetLayer(elevAttDef, heightAttName);
                        BlockRecordEntityAppender.AppendEntity(record, elevAttDef);

                        // The point sits at the block origin on the layer named by scaleAttName,
                        // so it is anchored where the block is inserted.
                        Point3d f = new Point3d(0, 0, 0);
                        DBPoint dBPoint = new DBPoint(f);
                        EntityLayerSetter.SetLayer(dBPoint, scaleAttName);
                        EntityColorIndexSetter.SetColorIndex(dBPoint, 2);
                        BlockRecordEntityAppender.AppendEntity(record, dBPoint);

                        // The block table was opened ForRead above, so it must be upgraded to
                        // write before a new record can be added to it.
                        DbObjectModificationAccess.UpgradeOpen(bt);
                        BlockRecordIdGetter.Add(bt, record);
                        // The record is added to the block table and registered with the
                        // transaction before the finally block disposes the local reference.
                        EntityAdder.AddToTransaction(trans, record, true);
                    }
                    finally
                    {
                        if (record != null)
                            ResourceDisposeInvoker.Dispose2(record);
                    }
                }

                // The commit runs even when the block already existed, so the transaction always
                // ends committed unless an exception escapes.
                TransactionCommitter.Commit(trans);
            }
            finally
            {
                if (trans != null)
                    ResourceDisposeInvoker.Dispose2(trans);
            }
        }

        /// <summary>
        /// Writes a headerless pipe-separated file. The station is read from the section for each
        /// point, so every point of one section repeats the same station. An empty list produces an
        /// empty file.
        /// </summary>
        public static void WriteElevationReport(string filePath, List<XSection> list)
        {
            try
            {
                // Only IOException is caught below. Any other exception, such as one from a
                // reader, propagates to the caller after the writer is disposed.
                StreamWriter streamWriter = PathStreamWriterFactory.CreateWriter(filePath);
                try
                {
                    foreach (XSection xSection in list)
                    {
                        foreach (CYLAVIO.Models.Topography.offElv offElev in SectionOffsetElevationReader.GetPoints(xSection))
                        {
                            double station = SectionStationReader.GetStation(xSection);
                            double offset = OffElvOffsetReader.GetOffset(offElev);
                            double elevation = OffElvElevationReader.GetElevation(offElev);
                            double easting = OffElvEastingReader.GetEasting(offElev);
                            double northing = OffsetElevationNorthingGetter.GetNorthing(offElev);
                            // With station 12, offset 5 and elevation 7.25 the line reads
                            // "12|5|7.25".
                            string value = CompositeStringFormatter.Format("{0}|{1}|{2}", station, offset, elevation);
                            StreamLineWriter.WriteLine(streamWriter, value);
                        }
                    }
                    // The writer is closed explicitly on the success path, and it is disposed in
                    // finally on every path.
                    StreamWriterCloser.Close(streamWriter);
                }
                finally
                {
                    if (streamWriter != null)
                        ResourceDisposeInvoker.Dispose2(streamWriter);
                }
            }
            catch (IOException ex)
            {
                SlotHolder046.ReportError(SingletonHolder11812.CreateString("ob_error" + ": ", ExceptionMessageReader.GetExceptionMessage(ex)));
            }
        }

        /// <summary>
        /// Writes a comma-separated file with a fixed header row, followed by one row per point.
        /// </summary>
        public static void WriteDetailedReport(string filePath, List<XSection> list)
        {
            try
            {
                StreamWriter streamWriter = PathStreamWriterFactory.CreateWriter(filePath);
                try
                {
                    string value = string.Format("点号,0+000.000,X,Y,Z,左宽,右宽,左坡,右坡", Array.Empty<object>());
                    StreamLineWriter.WriteLine(streamWriter, value);

                    foreach (XSection xSection in list)
                    {
                        foreach (CYLAVIO.Models.Topography.offElv offElev in SectionOffsetElevationReader.GetPoints(xSection))
                        {
                            double station = SectionStationReader.GetStation(xSection);
                            double offset = OffElvOffsetReader.GetOffset(offElev);
                            double elevation = OffElvElevationReader.GetElevation(offElev);
                            double easting = OffElvEastingReader.GetEasting(offElev);
                            double northing = OffsetElevationNorthingGetter.GetNorthing(offElev);
                            string code = OffsetElevationCodeReader.GetCode(offElev);
                            string pid = OffElvPidReader.GetPid(offElev);
                            string elevationText = OffElvElevationTextReader.GetElevationText(offElev);
                            // The {1}+000.000 slot appends a literal suffix, so an offset of 5
                            // prints as "5+000.000". The :0.000 slots force three decimals, so an
                            // elevation of 7.25 prints as "7.250".
                            string format = "{0},{1}+000.000,{2:0.000},{3:0.000},{4:0.000},{5},{6},{7},{8}";
                            // The array has nine slots, but only indexes 0 to 7 are assigned.
                            // Index 8 stays null, and string.Format renders a null argument as an
                            // empty string, so the last column comes out empty.
                            object[] formatArgs = new object[9];
                            formatArgs[0] = station;
                            formatArgs[1] = offset;
                            formatArgs[2] = elevation;
                            formatArgs[3] = easting;
                            formatArgs[4] = northing;
                            formatArgs[5] = code;
                            formatArgs[6] = elevationText;
                            formatArgs[7] = pid;
                            string value2 = string.Format(format, formatArgs);
                            StreamLineWriter.WriteLine(streamWriter, value2);
                        }
                    }
                    StreamWriterCloser.Close(streamWriter);
                }
                finally
                {
                    if (streamWriter != null)
                        ResourceDisposeInvoker.Dispose2(streamWriter);
                }
            }
            catch (IOException ex)
            {
                SlotHolder046.ReportError(SingletonHolder11812.CreateString("ob_error" + ": ", ExceptionMessageReader.GetExceptionMessage(ex)));
            }
        }

        /// <summary>
        /// hasSoil chooses both the header text and the data-line layout. With hasSoil false, the
        /// data lines match WriteElevationReport, but a comma header is still written above them.
        /// </summary>
        public static void WriteElevationReportWithOption(string filePath, List<XSection> list, bool hasSoil)
        {
            try
            {
                StreamWriter streamWriter = PathStreamWriterFactory.CreateWriter(filePath);
                try
                {
                    string value;
                    if (hasSoil)
                        value = string.Format("点,里程,松土,石方,Z,MMH,DFH,MMHDFH,CBH,DFH", Array.Empty<object>());
                    else
                        value = string.Format("点,里程,X,Y,Z,MMH,DFH,MMHDFH,CBH,DFH", Array.Empty<object>());

                    StreamLineWriter.WriteLine(streamWriter, value);

                    foreach (XSection xSection in list)
                    {
                        foreach (CYLAVIO.Models.Topography.offElv offElev in SectionOffsetElevationReader.GetPoints(xSection))
                        {
                            double station = SectionStationReader.GetStation(xSection);
                            double offset = OffElvOffsetReader.GetOffset(offElev);
                            double elevation = OffElvElevationReader.GetElevation(offElev);
                            double easting = OffElvEastingReader.GetEasting(offElev);
                            double northing = OffsetElevationNorthingGetter.GetNorthing(offElev);
                            string value2 = "";
                            if (hasSoil)
                            {
                                // Only slots 0 to 4 are filled, and the null slots 5 to 9 print as
                                // empty strings. For example, station 12, offset 5, elevation
                                // 7.25, easting 100 and northing 200 give
                                // "12,5+000.000,7.25,100,200,,,,,".
                                object[] values = new object[10];
                                values[0] = station;
                                values[1] = offset;
                                values[2] = elevation;
                                values[3] = easting;
                                values[4] = northing;
                                value2 = string.Format("{0},{1}+000.000,{2},{3},{4},{5},{6},{7},{8},{9}", values);
                            }
                            else
                            {
                                // This branch writes pipe-separated lines under a comma-separated
                                // header.
                                value2 = CompositeStringFormatter.Format("{0}|{1}|{2}", station, offset, elevation);
                            }
                            StreamLineWriter.WriteLine(streamWriter, value2);
                        }
                    }
                    StreamWriterCloser.Close(streamWriter);
                }
                finally
                {
                    if (streamWriter != null)
                        ResourceDisposeInvoker.Dispose2(streamWriter);
                }
            }
            catch (IOException ex)
            {
                // The message is the "ob_error: " prefix joined with the exception message. After
                // that the method returns normally, so the caller cannot tell the write failed.
                SlotHolder046.ReportError(SingletonHolder11812.CreateString("ob_error" + ": ", ExceptionMessageReader.GetExceptionMessage(ex)));
            }
        }
    }
}
