using System;
using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace CYLAVIO.Views.Analysis_Views
{
    public class DelBlocksModel
    {
        public DelBlocksModel(List<BlockInfo> blocks, bool deleteBlocks)
        {
        }
        public List<BlockInfo> Blocks { get; set; }
        public Action CloseAction { get; set; }
    }
}
