using System;
using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace CYLAVIO.Views.Export_Views
{
    public class ExportBlocks_VM
    {
        public ExportBlocks_VM(List<BlockInfo> blocks)
        {
            Blocks = blocks;
        }
        public List<BlockInfo> Blocks { get; set; }
        public Action RestoreBufCommand { get; set; }
        public BlockInfo SelectedBlock { get; set; }
    }
}
