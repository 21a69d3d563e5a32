using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using CYLAVIO.Models.Carto;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class NorthArrowVM
    {
        /// <summary>The arrows are the blocks of the north-arrow drawing that have a thumbnail.</summary>
        public NorthArrowVM(bool justSelect = false)
        {
            JustSelect = justSelect;
            Arrows = Singletons.SymbolPlacer.LoadBlockImages(Settings.Paths.NorthArrowDwgFilePath, Settings.Paths.executableThumbnailsPath);
            Names = Arrows.Select(a => a._Title).ToList();
        }
        /// <summary>Opens on a placed arrow: its scale, rotation (degrees), block name and id.</summary>
        public NorthArrowVM(double scale, double rotation, string name, bool isToBeModified, ObjectId id) : this(false)
        {
            Scale = scale;
            Rotation = rotation;
            Name = name;
            IsToBeModified = isToBeModified;
            Id = id;
        }
        public List<BlockImageData> Arrows { get; set; }
        public Action CloseAction { get; set; }
        public ObjectId Id { get; set; }
        public ImageSource ImageSource { get; set; }
        public bool IsConfirmed { get; set; }
        public bool IsToBeModified { get; set; }
        public bool JustSelect { get; set; }
        public string Name { get; set; }
        public List<string> Names { get; set; }
        public double Rotation { get; set; }
        public double Scale { get; set; }
        public double Size { get; set; }
        public string UrlSourcePath { get; set; }
        public System.Windows.Visibility returnImageVisibility { get; set; }
        public double textBox_selNAscale { get; set; }
    }
}
