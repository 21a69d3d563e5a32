using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using LanlaZa.ApplicationServices;
using Singletons;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    /// <summary>
    /// The legend dialog's entries: the symbol blocks placed in model space, the lines and the
    /// hatches of the drawing. Create draws the legend (SymbolPlacer.DrawLegend), over the frame
    /// of an existing legend when one was picked.
    /// </summary>
    public class LegendVM
    {
        public LegendVM()
        {
            blockEntryCol = new ObservableCollection<BlockEntry>(GetSymbolBlockEntries());
            lineEntryCol = new ObservableCollection<lineEntry>(SymbolPlacer.GetLineEntries());
            hatchEntryCol = new ObservableCollection<HatchEntry>(SymbolPlacer.GetHatchEntries());
        }
        public LegendVM(ObjectId blockId, bool test) : this()
        {
            FrameId = blockId;
        }
        public IEnumerable<BlockEntry> BlockEntries => blockEntryCol;
        public IEnumerable<lineEntry> LineEntries => lineEntryCol;
        public IEnumerable<HatchEntry> HatchEntries => hatchEntryCol;
        public Action Close { get; set; }
        public ObjectId FrameId { get; set; }
        public string Title { get; set; }
        public bool ShowGrid { get; set; }
        public bool PickCorners { get; set; }
        public ObservableCollection<BlockEntry> blockEntryCol { get; set; }
        public ObservableCollection<HatchEntry> hatchEntryCol { get; set; }
        public ObservableCollection<lineEntry> lineEntryCol { get; set; }

        private ICommand _createCommand;
        public ICommand CreateCommand => _createCommand ?? (_createCommand = new RelayCommand(p => { Close?.Invoke(); SymbolPlacer.DrawLegend(this); }));

        /// <summary>
        /// One entry per block name among the model-space references that carry the symbol xdata,
        /// with the symbol's thumbnail.
        /// </summary>
        private static List<BlockEntry> GetSymbolBlockEntries()
        {
            List<BlockEntry> entries = new List<BlockEntry>();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead))
                {
                    if (!(tr.GetObject(id, OpenMode.ForRead) is BlockReference br) || br.GetXDataForApplication(XdataApps.carto_SYM_XDataAppName) == null) continue;
                    if (entries.Exists(e => e.name == br.Name)) continue;
                    entries.Add(new BlockEntry(br.Name, Paths.executableThumbnailsPath + br.Name + ".BMP", br.Name) { blockId = br.BlockTableRecord });
                }
                tr.Commit();
            }
            return entries;
        }
    }
}
