/*
 * Finds model-space block references tagged with a point group, lists them, and reads or flips
 * their visibility. A block is tagged when its extension dictionary has an Xrecord under the key
 * PointGroupSettings.PointGroupEntryName whose Text values name one or more groups. Each public
 * method locks the active document, opens one transaction, walks every model-space object, keeps
 * only BlockReferences that have that entry, compares the Text values with the requested group,
 * and commits. The two visibility methods regenerate the editor after the lock is released so the
 * screen shows the resulting state. Calls share no state other than the drawing itself.
 */
using CYLAVIO.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.Geometry;
using Teigha.DatabaseServices;
using System.Windows.Forms.VisualStyles;
using CYLAVIO.Models.PointGroup;
using LanlaZa.Publishing;

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        /// <summary>
        /// Reports whether the point blocks are shown. Only model-space blocks whose point-group
        /// entry in the extension dictionary names pointGroupName are checked. If several such
        /// blocks differ, the last one visited decides the result.
        /// </summary>
        public static bool checkVisibility(string pointGroupName)
        {
            // Initial status
            bool status = true;

            // Get the current document and database
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;

            string pointGroupEntryName = PointGroupSettings.PointGroupEntryName;
            List<CogoPoint> cogoPointList = new List<CogoPoint>();

            // Lock the drawing
            using (DocumentLock docLock = acDoc.LockDocument())
            {
                // Every tagged block is read in this single transaction, and an exception before
                // Commit leaves the using block without committing, so the transaction is aborted.
                using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                {
                    // Open the Block table record Model space for write
                    BlockTable acBlkTbl;
                    acBlkTbl = acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead) as BlockTable;

                    BlockTableRecord acBlkTblRec;
                    acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                                    OpenMode.ForWrite) as BlockTableRecord;

                    // Step through each object in Model space
                    foreach (ObjectId acObjId in acBlkTblRec)
                    {
                        // List all blocks
                        Entity entity = acTrans.GetObject(acObjId, OpenMode.ForWrite) as Entity;
                        // Non-block entities become null here and are skipped, so lines, text and
                        // other objects in model space never affect the result.
                        BlockReference br = entity as BlockReference;

                        //check if br is not null
                        if (br != null)
                        {
                            // Retrieve Layer info for entity
                            LayerTableRecord entityLayer = (LayerTableRecord)acTrans.GetObject(entity.LayerId, OpenMode.ForWrite);

                            // Check entity layer
                            if (entityLayer.Name.Equals("0"))
                                continue;

                            if ((entity.Visible ? 1 : 0) == 1) //make visible
                                entity.Visible = true;

                            // By checking if the ExtensionDictionary exists.
                            ObjectId edId = br.ExtensionDictionary;   //Retrieve the Extension Dictionary 
                            // A block reference without an extension dictionary has an invalid id
                            // here and is passed over.
                            if (edId.IsValid)
                            {
                                DBDictionary extDictionary = (DBDictionary)acTrans.GetObject(br.ExtensionDictionary,
                                                                                     OpenMode.ForWrite);

                                // The Contains guard means GetAt is only called for dictionaries
                                // that actually hold the point-group entry.
                                if (extDictionary.Contains(pointGroupEntryName))
                                {
                                    Xrecord entry_eed = (Xrecord)acTrans.GetObject(extDictionary.GetAt(pointGroupEntryName), OpenMode.ForRead);
                                    // Only DxfCode.Text values are compared, and the comparison is
                                    // exact and case-sensitive. Example: a visible, a hidden and a
                                    // visible matching block, visited in that order, return true.
                                    // With no matching block at all, status keeps its initial
                                    // true.
                                    if (entry_eed.Data != null && entry_eed.Data.AsArray().Any(tv => tv.TypeCode == (int)DxfCode.Text && pointGroupName.Equals(tv.Value as string)))
                                        status = entity.Visible;
                                }
                            }
                        }
                    }

                    acTrans.Commit();
                }
            }

            Editor ed = acDoc.Editor;
            // Regen runs after the lock and transaction are released, so the redraw sees the
            // committed drawing.
            ed.Regen();

            // The caller gets true for an empty model space or an unknown group name, the same as
            // for a group whose blocks are shown.
            return status;
        }
        /// <summary>
        /// Returns the ids of model-space block references whose point-group Xrecord holds a Text
        /// value equal to pointGroupName. Unlike checkVisibility, blocks on layer "0" are included
        /// and no visibility is read.
        /// </summary>
        public static ObjectIdCollection GetAllPointBlocksIdsUnderPointGroup(string pointGroupName)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;

            Editor ed = acDoc.Editor;

            ObjectIdCollection blockIdCol = new ObjectIdCollection();

            string pointGroupEntryName = PointGroupSettings.PointGroupEntryName;
            List<BlockReference> allBlocks = new List<BlockReference>();

            using (DocumentLock docLock = acDoc.LockDocument())
            {
                using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                {
                    // Open the Block table record Model space for write
                    BlockTable acBlkTbl;
                    acBlkTbl = acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead) as BlockTable;

                    BlockTableRecord acBlkTblRec;
                    acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                                    OpenMode.ForWrite) as BlockTableRecord;

                    // Step through each object in Model space
                    foreach (ObjectId acObjId in acBlkTblRec)
                    {
                        // List all blocks
                        Entity entity = acTrans.GetObject(acObjId, OpenMode.ForRead) as Entity;
                        BlockReference br = entity as BlockReference;

                        //check if br is not null
                        if (br != null)
                        {
                            // By checking if the ExtensionDictionary exists.
                            ObjectId edId = br.ExtensionDictionary;   //Retrieve the Extension Dictionary 
                            // Blocks with no extension dictionary cannot carry the point-group
                            // entry and are passed over.
                            if (edId.IsValid)
                            {
                                DBDictionary extDictionary = (DBDictionary)acTrans.GetObject(br.ExtensionDictionary,
                                                                                     OpenMode.ForWrite);

                                if (extDictionary.Contains(pointGroupEntryName))
                                {
                                    ObjectId eed_id = extDictionary.GetAt(pointGroupEntryName);
                                    Xrecord entry_eed = (Xrecord)acTrans.GetObject(eed_id, OpenMode.ForWrite);
                                    if (entry_eed.Data != null)
                                    {
                                        // Every value in the record is visited, with no break
                                        // after a match. A record that lists the same group twice
                                        // therefore calls Add twice for one block.
                                        ResultBufferEnumerator resultEnum = entry_eed.Data.GetEnumerator();
                                        while (resultEnum.MoveNext())
                                        {
                                            TypedValue rb = resultEnum.Current;
                                            // Only Text values take part in the
                                            // match. Other type codes in the same record are
                                            // treated as null and skipped.
                                            string value = rb.TypeCode == (int)DxfCode.Text ? rb.Value as string : null;
                                            if (value != null)
                                            {
                                                // value is non-null here, so a null pointGroupName
                                                // gives false rather than an exception and the
                                                // result is simply empty.
                                                if (value.Equals(pointGroupName))
                                                {
                                                    allBlocks.Add(br);
                                                    blockIdCol.Add(entity.ObjectId);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Nothing is written by this walk; Commit just closes the transaction
                    // normally.
                    acTrans.Commit();
                }
            }

            return blockIdCol;
        }
        /// <summary>
        /// Applies the same filter as GetAllPointBlocksIdsUnderPointGroup but returns the
        /// BlockReference objects themselves, in model-space order. Each matching Text value adds
        /// one list entry, so a record holding ["A", "A"] puts its block in the list twice for
        /// group "A".
        /// </summary>
        public static List<BlockReference> GetAllPointBlocksUnderPointGroup(string pointGroupName)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;

            Editor ed = acDoc.Editor;

            string pointGroupEntryName = PointGroupSettings.PointGroupEntryName;
            List<BlockReference> allBlocks = new List<BlockReference>();

            using (DocumentLock docLock = acDoc.LockDocument())
            {
                using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                {
                    // Open the Block table record Model space for write
                    BlockTable acBlkTbl;
                    acBlkTbl = acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead) as BlockTable;

                    BlockTableRecord acBlkTblRec;
                    acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                                    OpenMode.ForWrite) as BlockTableRecord;

                    // Step through each object in Model space
                    foreach (ObjectId acObjId in acBlkTblRec)
                    {
                        // List all blocks
                        Entity entity = acTrans.GetObject(acObjId, OpenMode.ForRead) as Entity;
                        BlockReference br = entity as BlockReference;

                        //check if br is not null
                        if (br != null)
                        {
                            // By checking if the ExtensionDictionary exists.
                            ObjectId edId = br.ExtensionDictionary;   //Retrieve the Extension Dictionary 
                            if (edId.IsValid)
                            {
                                DBDictionary extDictionary = (DBDictionary)acTrans.GetObject(br.ExtensionDictionary,
                                                                                     OpenMode.ForWrite);

                                if (extDictionary.Contains(pointGroupEntryName))
                                {
                                    ObjectId eed_id = extDictionary.GetAt(pointGroupEntryName);
                                    Xrecord entry_eed = (Xrecord)acTrans.GetObject(eed_id, OpenMode.ForWrite);
                                    // An Xrecord with no data is treated as naming no group.
                                    if (entry_eed.Data != null)
                                    {
                                        ResultBufferEnumerator resultEnum = entry_eed.Data.GetEnumerator();
                                        while (resultEnum.MoveNext())
                                        {
                                            TypedValue rb = resultEnum.Current;
                                            string value = rb.TypeCode == (int)DxfCode.Text ? rb.Value as string : null;
                                            if (value != null)
                                            {
                                                // The match is case-sensitive, so "Pg1" and "PG1"
                                                // are different groups here.
                                                if (value.Equals(pointGroupName))
                                                {
                                                    allBlocks.Add(br);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    acTrans.Commit();
                }
            }

            // An empty list means no model-space block carries a Text value equal to
            // pointGroupName.
            return allBlocks;
        }
        /// <summary>
        /// Extension test on a block reference that returns true when
        /// CheckAssociatedPointGroupHandle yields null. Otherwise it returns whether any listed
        /// name contains, as a substring, the string from GetXDataForApplication("PointGroup").
        /// </summary>
        private static bool MatchesAnyBlockName(this BlockReference br, List<string> pointGroupNames)
        {
            // Blocks for which the handle check gives null pass without looking at
            // pointGroupNames. They pass even when that list is empty.
            if (br.CheckAssociatedPointGroupHandle() is null)
                return true;
            else
            return pointGroupNames.Any(e => e.Contains(br.GetXDataForApplication("PointGroup")));

        }
        /// <summary>
        /// Flips the visibility of every model-space block whose point-group entry names pg (its
        /// ID); the blocks of other groups are left as they are. Blocks that start out mixed
        /// stay mixed, because each one is inverted on its own.
        /// </summary>
        public static void ChangePointGroupVisibilty(PointGroup pg)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;

            string pointGroupEntryName = PointGroupSettings.PointGroupEntryName;
            List<CogoPoint> cogoPointList = new List<CogoPoint>();

            // Lock the drawing
            using (DocumentLock docLock = acDoc.LockDocument())
            {
                // Entities are opened ForWrite inside this one transaction so Visible can be
                // assigned. No toggle is kept until Commit, and an exception before it aborts all
                // of them together.
                using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                {
                    // Open the Block table record Model space for write
                    BlockTable acBlkTbl;
                    acBlkTbl = acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead) as BlockTable;

                    BlockTableRecord acBlkTblRec;
                    acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                                    OpenMode.ForWrite) as BlockTableRecord;

                    // Step through each object in Model space
                    foreach (ObjectId acObjId in acBlkTblRec)
                    {
                        // List all blocks
                        Entity entity = acTrans.GetObject(acObjId, OpenMode.ForWrite) as Entity;
                        BlockReference br = entity as BlockReference;

                        //check if br is not null
                        if (br != null)
                        {
                            // By checking if the ExtensionDictionary exists.
                            ObjectId edId = br.ExtensionDictionary;   //Retrieve the Extension Dictionary 
                            // Blocks without an extension dictionary belong to no point group and
                            // keep their visibility.
                            if (edId.IsValid)
                            {
                                DBDictionary extDictionary = (DBDictionary)acTrans.GetObject(br.ExtensionDictionary,
                                                                                     OpenMode.ForWrite);

                                // Unlike checkVisibility, this walk does not skip layer "0", so
                                // tagged blocks on that layer are flipped too.
                                if (extDictionary.Contains(pointGroupEntryName))
                                {
                                    // The Xrecord is only read, so ForRead is enough; only the
                                    // entity itself is changed.
                                    Xrecord entry_eed = (Xrecord)acTrans.GetObject(extDictionary.GetAt(pointGroupEntryName), OpenMode.ForRead);
                                    // The group is identified by pg.ID, compared through its
                                    // Equals with each Text value. A record that names the group
                                    // several times still flips its block only once, because Any
                                    // stops at the first match.
                                    if (entry_eed.Data != null && entry_eed.Data.AsArray().Any(tv => tv.TypeCode == (int)DxfCode.Text && pg.ID.Equals(tv.Value as string)))
                                        entity.Visible = entity.Visible ? false : true;
                                }
                            }
                        }
                    }

                    // Committing is what keeps the flipped Visible values. Leaving the using block
                    // without Commit would drop them all.
                    acTrans.Commit();
                }
            }
            Editor ed = acDoc.Editor;
            // Regen redraws the view after the lock is released, so hidden blocks disappear and
            // shown ones reappear on screen.
            ed.Regen();
        }
    }
}
