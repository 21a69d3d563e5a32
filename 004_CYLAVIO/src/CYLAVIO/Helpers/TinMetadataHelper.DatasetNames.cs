/*
 * Collects one string per TIN dataset stored under the XRECORD_ROOT dictionary of the active
 * drawing's named objects dictionary. It locks the active document, opens a single transaction and
 * walks that dictionary, adding the fourth value of each qualifying Xrecord to the result. Entries
 * that are not Xrecords, hold too few values or throw while being read are skipped, so the list
 * can be shorter than the dictionary.
 */
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using static CYLAVIO.Helpers.TinManageHelper;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// Helper class for managing TIN dataset metadata.
    /// </summary>
    public static partial class TinMetadataHelper
    {
        public static List<string> getAllTinDatasetNames()
        {
            List<string> tinDatasetNames = new List<string>();
            Database acCurDb = Active.Database;
            LanlaZa.ApplicationServices.Document doc = Active.DocumentManager.MdiActiveDocument;
            using (DocumentLock docLock = doc.LockDocument())
            {
                using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                {
                    DBDictionary nod = acTrans.GetObject(acCurDb.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                    // A drawing without the root dictionary yields an empty list, not null, and
                    // the transaction is disposed without a commit.
                    if (!nod.Contains(XRECORD_ROOT)) return tinDatasetNames;
                    // get the root dictionary
                    DBDictionary root = acTrans.GetObject(nod.GetAt(XRECORD_ROOT), OpenMode.ForRead) as DBDictionary;
                    // read the metadata
                    using (DbDictionaryEnumerator dictEnumerator = root.GetEnumerator())
                    {
                        while (dictEnumerator.MoveNext())
                        {
                            // get dict for each dataset
                            DBDictionaryEntry current = dictEnumerator.Current;
                            Xrecord dictPerDataset = acTrans.GetObject(current.Value, OpenMode.ForRead) as Xrecord;
                            if (dictPerDataset == null) continue;

                            TypedValue[] values = dictPerDataset.Data.AsArray();
                            // Requiring ten values keeps indexes 2 to 4 below in range.
                            if (values.Length < 10) continue;

                            try
                            {
                                // Get the dataset metadata from the record
                                string fileName = values[2].Value?.ToString() ?? "";
                                // Unlike its neighbours this line has no null check, so a null
                                // value throws and the catch drops the whole entry.
                                string createdTime = values[3].Value.ToString() ?? "";
                                string anAlias = values[4].Value?.ToString() ?? "";

                                // Only the value at index 3 is collected; the other two strings
                                // are read but not added.
                                tinDatasetNames.Add(createdTime);
                            }
                            catch
                            {
                                // Skip invalid metadata entries
                                continue;
                            }
                        }
                    }
                    acTrans.Commit();
                }
            }
            return tinDatasetNames;
        }

    }
}
