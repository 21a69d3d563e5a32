using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class CreateAtlasPDF_VM
    {
        private readonly List<(string, bool)> atlases;

        /// <summary>
        /// Each atlas name comes with a flag, true for an align atlas; the first atlas is selected.
        /// </summary>
        public CreateAtlasPDF_VM(List<(string, bool)> atlasNames)
        {
            atlases = atlasNames;
            this.atlasNames = atlasNames.Select(atlas => atlas.Item1).ToList();
            selAtlasName = this.atlasNames.First();
        }
        public Action CloseAction { get; set; }
        public List<string> atlasNames { get; }
        public string selAtlasName { get; set; }
        public bool isDdAlignAtlas => atlases.Find(atlas => atlas.Item1 == selAtlasName).Item2;
        public ICommand ExportCommand => new Singletons.RelayCommand(CreateAtlasPDF);

        /// <summary>Export: closes the dialog and plots the selected atlas's layouts into one PDF.</summary>
        public void CreateAtlasPDF(object message)
        {
            CloseAction();
            CYLAVIO.Commands.UUQ_Commands.PlotPdf(selAtlasName, isDdAlignAtlas);
        }
    }
}
