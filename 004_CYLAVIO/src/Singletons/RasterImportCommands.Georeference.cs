/*
 * Defines two editor commands that open coordinate dialogs for drawing content. Each command first
 * fetches the active document, its database and its editor, then passes a license check that can
 * end it with a message. CTRANS_SP lets the user select objects, copies their ids into an
 * ObjectIdCollection and gives that to the transform view. GRF_SP needs at least one raster image
 * path from the document and a picked RasterImage. It reads the image's source file name and
 * extents inside a transaction, then opens the georeference view with those two values after the
 * transaction has closed.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace Singletons
{
    internal partial class RasterImportCommands
    {
        /// <summary>
        /// Registers CTRANS_SP in the CYLAVIO group as a modal command with a help link.
        /// </summary>
        [CommandMethod("CYLAVIO", "CTRANS_SP", null, CommandFlags.Modal, null, "https://help.docs-portal.example/cylavio/docs/spcadhelp/coordinate-systems/ctrans/", "Import Raster Image")]
        public static void ImportRasterImage()
        {
            LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);
            LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(document);
            // The license result is turned into 1 or 0 and compared with a stored integer; on a
            // match the command writes a formatted message and returns before any prompt.
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(214540))
            {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                return;
            }
            LanlaZa.EditorInput.PromptSelectionResult selectionResult = UnfilteredSelectionPrompter.GetSelection(editor);
            // The selection status is compared with a stored code, and that result, as 1 or 0,
            // with a second stored integer; on a match the command ends without showing the view.
            if (((int)SelectionStatusReader.GetSelectionStatus(selectionResult) == ResourceConstants.ReadInt32(214556) ? 1 : 0) == ResourceConstants.ReadInt32(214560))
                return;
            LanlaZa.EditorInput.SelectionSet selectionSet = PromptSelectionSetGetter.GetSelectionSet(selectionResult);
            // A null selection set also ends the command quietly.
            if (selectionSet == null)
                return;
            Teigha.DatabaseServices.ObjectId[] objectIds = SelectionIdExtractor.GetObjectIds(selectionSet);
            Teigha.DatabaseServices.ObjectIdCollection idCollection = ObjectIdCollectionFactory.CreateObjectIdCollection();
            // The start index and step both come from stored integers; each id the loop visits is
            // added to the collection that the transform view receives.
            for (int i = ResourceConstants.ReadInt32(214564); i < objectIds.Length; i += ResourceConstants.ReadInt32(214568))
            {
                Teigha.DatabaseServices.ObjectId objectId = objectIds[i];
                ObjectIdCollectionAdder.AddObjectId(idCollection, objectId);
            }
            CYLAVIO.Views.CRS_Views.CTRANS_New_View view = CoordinateTransformViewFactory.CreateTransformView(idCollection);
            System.Nullable<bool> dialogResult = SingletonHolder01611.ShowDialog(view);
        }

        /// <summary>
        /// Registers GRF_SP in the CYLAVIO group as a modal command with a help link.
        /// </summary>
        [CommandMethod("CYLAVIO", "GRF_SP", null, CommandFlags.Modal, null, "https://help.docs-portal.example/cylavio/docs/spcadhelp/coordinate-systems/grf_sp/", "Georeference Image")]
        public static void GeoreferenceImage()
        {
            LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);
            LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(document);
            // This uses the same license gate as CTRANS_SP, but the message comes straight from
            // the string table.
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(214572))
            {
                Holder020.WriteMessage(editor, StringTable.ReadInternedString(176315));
            }
            else
            {
                System.Collections.Generic.List<string> values = RasterImagePathCollector.GetDocumentValues(document);
                // When the number of collected raster paths equals a stored integer, an error is
                // reported and no entity prompt appears.
                if (GenericListCounter.GetCount(values) == ResourceConstants.ReadInt32(214576))
                {
                    SlotHolder046.ReportError(StringTable.ReadInternedString(182821));
                }
                else
                {
                    LanlaZa.EditorInput.PromptEntityOptions entityOptions = EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(182880))));
                    PromptMessageSetter.SetRejectMessage(entityOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(182901))));
                    // The prompt only accepts RasterImage entities; the second argument of
                    // AddAllowedClass comes from a stored integer tested against zero.
                    AllowedEntityClassAdder.AddAllowedClass(entityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Teigha.DatabaseServices.RasterImage).TypeHandle), ResourceConstants.ReadInt32(214580) != 0);
                    LanlaZa.EditorInput.PromptEntityResult entityResult = EditorEntityPrompter.GetEntity(editor, entityOptions);
                    if (entityResult == null)
                        return;
                    // The pick status is compared with a stored code in the same two-step way as
                    // the selection status; a match ends the command before any transaction
                    // starts.
                    if (((int)PromptResultStatusReader.GetDoubleStatus(entityResult) == ResourceConstants.ReadInt32(214588) ? 1 : 0) == ResourceConstants.ReadInt32(214592))
                        return;
                    Teigha.DatabaseServices.ObjectId imageId = PickedEntityIdGetter.GetObjectId(entityResult);
                    Teigha.DatabaseServices.RasterImage image = RasterImageFactory.CreateRasterImage();
                    Teigha.DatabaseServices.Extents3d extents;
                    // fileName starts as an empty string so it has a value after the using block;
                    // extents gets its value only inside that block.
                    string fileName = "";
                    using (Teigha.DatabaseServices.Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
                    {
                        // The open mode for the image, and for its definition on the next line,
                        // comes from a stored integer cast to OpenMode.
                        image = (Teigha.DatabaseServices.RasterImage)TransactionObjectOpener.GetObject(transaction, imageId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(214596));
                        // The definition is found through the image's ImageDefId and cast with
                        // "as", so a different object type produces null rather than an exception.
                        Teigha.DatabaseServices.RasterImageDef imageDef = TransactionObjectOpener.GetObject(transaction, RasterImageDefIdReader.GetImageDefId(image), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(214600)) as Teigha.DatabaseServices.RasterImageDef;
                        fileName = RasterImageSourceFileReader.GetSourceFileName(imageDef);
                        // DetachFile is called on the image before its extents are read, and both
                        // happen before Commit.
                        DbObjectModificationAccess.DetachFile(image);
                        extents = EntityExtentsReader.GetExtents(image);
                        transaction.Commit();
                    }
                    // The view receives only the captured file name and extents, not the image or
                    // its transaction, which has already been disposed here.
                    CYLAVIO.Views.CRS_Views.ImageGeoref_View georefView = ImageGeorefViewFactory.CreateGeorefView(fileName, extents);
                    System.Nullable<bool> dialogResult = SingletonHolder01611.ShowDialog(georefView);
                }
            }
        }
    }
}
