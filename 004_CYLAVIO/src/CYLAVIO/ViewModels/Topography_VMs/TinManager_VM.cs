using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static CYLAVIO.Helpers.TinMetadataHelper;
using CYLAVIO.Models.Topography;
using LanlaZa.ApplicationServices;
using Singletons;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class TinManager_VM
    {
        public TinManager_VM(List<TinDataset> tins)
        {
            TINS = new ObservableCollection<TinDataset>(tins);
            TinNames = tins.Select(t => t.Name).ToList();
        }
        public Action CloseAction { get; set; }
        /// <summary>The faces picked are made a surface of this program.</summary>
        public static void ConvertToCylavioTin() => TinCommands2.CreateTinFromSelection();
        private string _dwg;
        /// <summary>The drawing the list was read from.</summary>
        public string DWG() => _dwg;
        public void FillTinsIntoCombo(Document doc) => Refresh(doc);
        public void LoadAndBuildTreeNodes(Document doc) => Refresh(doc);
        public void LoadMetaData(Document doc) => Refresh(doc);
        public void LoadTinData(Document doc) => Refresh(doc);
        public void LoadTins(Document doc) => Refresh(doc);
        /// <summary>The TIN list is read again from the surfaces stored in the drawing.</summary>
        public void Refresh(Document doc)
        {
            TINS.Clear();
            foreach (TinDataset tin in TinCommands2.LoadTinDatasets())
                TINS.Add(tin);
            TinNames = TINS.Select(t => t.Name).ToList();
            _dwg = doc?.Name;
        }
        public void RefreshTinLines(Document doc = null) => Refresh(doc);
        public TinDataset SelectedTinDataset { get; set; }
        public void SetupTinDrawingsCombo(Document doc) => Refresh(doc);
        public List<TinMetadata> Surfaces { get; set; }
        public ObservableCollection<TinDataset> TINS { get; set; }
        public List<string> TinNames { get; set; }
        public string Title { get; set; }
    }
}
