using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CYLAVIO.ViewModels.Bing_VMs
{
    public class Mosaic_VM
    {
        public Mosaic_VM(List<string> images)
        {
            Images = new ObservableCollection<MosaicImage>(images.Select(i => new MosaicImage { Path = i, Use = true }));
        }
        public ObservableCollection<MosaicImage> Images { get; set; }
        public Action RequestFinish { get; set; }

        /// <summary>
        /// Warps the ticked images into one mosaic at outputPath, then closes the window.
        /// </summary>
        public void Confirm(string outputPath)
        {
            Singletons.ContourImporter.GetMosaicSize(Images.Where(i => i.Use).Select(i => i.Path).ToList(), outputPath);
            RequestFinish();
        }
    }

    /// <summary>An image of the drawing offered for the mosaic, and whether it is used.</summary>
    public class MosaicImage
    {
        public string Path { get; set; }
        public bool Use { get; set; }
    }
}
