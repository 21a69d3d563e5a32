/*
 * Places and updates symbol blocks in the active drawing. The two InsertBlock overloads each
 * create a reference to a named block definition, let the user drag it into place, and append it
 * to the current space, using one transaction per placement. They repeat while the repeat flag
 * holds and the drag is not cancelled, and the second overload also sets a dynamic scale, a
 * visibility value and an xdata string. ReplaceSymbolBlocks first collects the matching references
 * and only then passes each one to InsertBlockReference. LoadSymbolTable reads an embedded
 * semicolon-separated resource into a three-column table, and SetActiveSymbol stores the chosen
 * symbol in the shared ActiveSymbol before starting a command.
 */
using LanlaZa.EditorInput;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using DataTable = System.Data.DataTable;

namespace Singletons
{
    internal partial class SymbolPlacer
    {
        /// <summary>
        /// Works on the working database. When dychoAgain is false the body runs once; when true it
        /// repeats until a drag returns false.
        /// </summary>
        public static void InsertBlock(string blockName, double scale, bool dychoAgain)
        {
            var editor = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            var db = HostApplicationServices.WorkingDatabase;
            bool loopAgain = dychoAgain;
            do
            {
                // Because each placement has its own transaction, a committed insertion stays in
                // the drawing even if a later drag is cancelled.
                using (Transaction transaction = db.TransactionManager.StartTransaction())
                {
                    var blockTable = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    var blockTableRecord = transaction.GetObject(blockTable[blockName], OpenMode.ForWrite) as BlockTableRecord;

                    if (blockTableRecord != null)
                    {
                        // The reference is created at the origin with a uniform scale, and its
                        // final position comes from the drag.
                        var blockReference = new BlockReference(new Point3d(0, 0, 0), blockTableRecord.ObjectId)
                        {
                            ScaleFactors = new Scale3d(scale)
                        };

                        // Zero is passed as the visibility argument here. On a false result
                        // nothing is added and the loop stops.
                        if (blockReference.DragToPlace(0))
                        {
                            // Recupération du block en cours et des valeurs sur le block
                            BlockTableRecord currentSpace = transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                            // The reference is appended to the current space before
                            // AddNewlyCreatedDBObject registers it with the transaction.
                            currentSpace.AppendEntity(blockReference);
                            transaction.AddNewlyCreatedDBObject(blockReference, true);
                            transaction.Commit();
                        }
                        else
                        {
                            loopAgain = false;
                            transaction.Abort();
                        }
                    }
                }
            } while (loopAgain);
        }

        /// <summary>
        /// Runs the same loop as the overload above, but on the given database, and applies dynamic
        /// scale, visibility and xdata to each placed reference.
        /// </summary>
        public static void InsertBlock(Database db, string blockName, double scale, bool dychoAgain, double width, bool visible)
        {
            var editor = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            bool loopAgain = dychoAgain;
            do
            {
                using (Transaction transaction = db.TransactionManager.StartTransaction())
                {
                    var blockTable = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    var blockTableRecord = transaction.GetObject(blockTable[blockName], OpenMode.ForWrite) as BlockTableRecord;

                    if (blockTableRecord != null)
                    {
                        var blockReference = new BlockReference(new Point3d(0, 0, 0), blockTableRecord.ObjectId)
                        {
                            ScaleFactors = new Scale3d(scale)
                        };
                        // Width is mapped linearly to the dynamic scale: a width of 50000 gives
                        // 4510, and a width of 1000 gives 90.2.
                        blockReference.SetDynBlockScale(width * 4510 / 50000);
                        ResultBuffer rb;
                        int visibility;
                        // The enum value is cast to its integer and passed to DragToPlace.
                        if (visible)
                        {
                            visibility = (int)BlockVisibility.prgFontéVidéHachuré;
                        }
                        else
                        {
                            visibility = (int)BlockVisibility.Noir;
                        }

                        if (blockReference.DragToPlace(visibility))
                        {
                            // Recupération du block en cours et des valeurs sur le block
                            BlockTableRecord currentSpace = transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                            currentSpace.AppendEntity(blockReference);
                            // The xdata holds the registered application name and one string that
                            // joins the block name, the scale and the dynamic scale read back from
                            // the reference, each followed by "0". For block "S", scale 2 and
                            // dynamic scale 90.2 it reads "S02090.20", with the numbers in the
                            // current culture's format.
                            rb = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.carto_SYM_XDataAppName),
                                                               new TypedValue((int)DxfCode.ExtendedDataAsciiString, string.Concat(blockName, "0", scale.ToString(), "0", blockReference.GetDynBlockScale().ToString(), "0")));
                            transaction.AddNewlyCreatedDBObject(blockReference, true);
                            // XData is assigned after the object has been added to the transaction
                            // and before the commit.
                            blockReference.XData = rb;
                            transaction.Commit();
                        }
                        else
                        {
                            loopAgain = false;
                            transaction.Abort();
                        }
                    }
                }
            } while (loopAgain);
        }

        /// <summary>
        /// Méthode mettant à jour les éléments du fichier DWG à partir DWG des symboles
        /// </summary>
        public static void ReplaceSymbolBlocks(PointSymbol pointSymbolCible, PointSymbol pointSymbolSourceFileOld, double scale, double width)
        {
            var db = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            var editor = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;

            // Matches are collected first and processed only after the scanning transaction has
            // ended, so InsertBlockReference runs outside it.
            ObjectIdCollection symbolIdsToUpdate = new ObjectIdCollection();

            using (Transaction transaction = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = (BlockTable)transaction.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord currentSpace = (BlockTableRecord)transaction.GetObject(db.CurrentSpaceId, OpenMode.ForRead);

                // Only entities that sit directly in the current space are scanned, so references
                // nested inside other blocks are not visited.
                using (BlockTableRecordEnumerator eBlock = currentSpace.GetEnumerator())
                {
                    while (eBlock.MoveNext())
                    {
                        ObjectId eId = eBlock.Current;
                        Entity eEntity = (Entity)transaction.GetObject(eId, OpenMode.ForRead);

                        if (eEntity is BlockReference)
                        {
                            BlockReference eBlockReference = eEntity as BlockReference;
                            if (eBlockReference != null)
                            {
                                // Comparing the DynamicBlockTableRecord name lets references to
                                // anonymous copies of a dynamic block match by the name of the
                                // block they came from.
                                if (((BlockTableRecord)transaction.GetObject(eBlockReference.DynamicBlockTableRecord, OpenMode.ForRead)).Name == pointSymbolSourceFileOld.symbolName)
                                {
                                    symbolIdsToUpdate.Add(eId);
                                }
                            }
                        }
                    }
                }
                // The pass only reads, so the commit just ends the transaction.
                transaction.Commit();
            }

            // One buffer is shared by all matches. It uses the passed width directly rather than a
            // computed dynamic scale, in the same name, scale, value layout with "0" after each
            // part as the second InsertBlock.
            ResultBuffer rb = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.carto_SYM_XDataAppName),
                                                           new TypedValue((int)DxfCode.ExtendedDataAsciiString, string.Concat(pointSymbolCible.symbolName, "0", scale.ToString(), "0", width.ToString(), "0")));
            foreach (ObjectId id in symbolIdsToUpdate)
            {
                // Each matched reference is passed with the symbols DWG path and the target symbol
                // name.
                InsertBlockReference(id, Paths.symbolsDwgFilePath, pointSymbolCible.symbolName, scale, width, rb);
            }
        }

        /// <summary>
        /// Mise à jour les datas
        /// </summary>
        public static DataTable LoadSymbolTable()
        {
            // The three columns are added before reading, so a missing resource still yields an
            // empty table with the same schema.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Nom", typeof(string));
            dataTable.Columns.Add("Base64", typeof(string));
            dataTable.Columns.Add("Date", typeof(string));

            var assembly = Assembly.GetExecutingAssembly();
            Stream resFilestream = null;
            var names = assembly.GetManifestResourceNames();
            // The resource is looked up by its full manifest name, and a null stream is handled
            // below.
            resFilestream = assembly.GetManifestResourceStream("CYLAVIO.Data.plan_symbols.csv");

            using (var stream = resFilestream)
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        string data = reader.ReadToEnd();
                        // Rows are split on the line feed character only.
                        string[] rows = data.Split('\n');
                        foreach (string row in rows)
                        {
                            string[] columns = row.Split(new char[] { ';' });
                            // Lines with fewer than three fields, such as an empty last line, are
                            // skipped, and fields after the third are ignored: "a;b;c;d" keeps a,
                            // b and c.
                            if (columns.Length < 3)
                            {
                                continue;
                            }
                            DataRow newRow = dataTable.NewRow();
                            newRow["Nom"] = columns[0];
                            newRow["Base64"] = columns[1];
                            newRow["Date"] = columns[2];
                            dataTable.Rows.Add(newRow);
                        }
                    }
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Lancement d'un dycho à partir d'un monoblock
        /// </summary>
        public static void SetActiveSymbol(PointSymbol pointSymbol)
        {
            var document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var editor = document.Editor;
            // ActiveSymbol is shared state of the class. It is set before the command is sent with
            // the symbol name as its argument.
            ActiveSymbol = pointSymbol;
            editor.Command("SP_Symbole_Changement", pointSymbol.symbolName);
        }
    }
}
