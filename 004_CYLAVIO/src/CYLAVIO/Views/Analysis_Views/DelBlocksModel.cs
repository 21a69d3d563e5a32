using System;
using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Carto;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace CYLAVIO.Views.Analysis_Views
{
    public class DelBlocksModel
    {
        public DelBlocksModel(List<BlockInfo> blocks, bool deleteBlocks)
        {
            Blocks = blocks;
            DeleteBlocks = deleteBlocks;
        }
        public List<BlockInfo> Blocks { get; set; }
        public bool DeleteBlocks { get; set; }
        public Action CloseAction { get; set; }

        /// <summary>
        /// OK: while deleting is ticked, every insert of each ticked block is deleted; then the
        /// window closes.
        /// </summary>
        public void DeleteSelected()
        {
            if (DeleteBlocks)
            {
                Database db = Application.DocumentManager.MdiActiveDocument.Database;
                List<ObjectId> inserts = new List<ObjectId>();
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                    foreach (BlockInfo block in Blocks)
                        if (block.isSelected && bt.Has(block.name))
                            foreach (ObjectId id in ((BlockTableRecord)tr.GetObject(bt[block.name], OpenMode.ForRead)).GetBlockReferenceIds(true, false))
                                inserts.Add(id);
                    tr.Commit();
                }
                foreach (ObjectId id in inserts)
                    id.deleteBlock();
            }
            CloseAction?.Invoke();
        }
    }
}
