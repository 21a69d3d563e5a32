#region header

using System;
using System.ComponentModel;
using CYLAVIO.Settings;
using System.IO;
using System.Windows;
#endregion
namespace CYLAVIO.Models.Carto
{
    /// <summary>
    /// Describes a point symbol by name, description, category, color index and thumbnail image.
    /// The constructors differ in how they find the image. One takes a ready BlockImageData. The
    /// others build one from Paths.executableThumbnailsPath plus a symbol name and ".BMP". The
    /// properties are plain fields behind get/set.
    /// </summary>
    public class PointSymbol : INotifyPropertyChanged
    {
        /// <summary>
        /// Uses the supplied image as is; colrIndex and symbolDesc keep their defaults of 0 and
        /// null.
        /// </summary>
        public PointSymbol(string name, BlockImageData bImg, string category) {
            this.symbolName = name;
            this.category = category;
            this.blockImageData = bImg;
        }

        public PointSymbol(string name) {
            this.symbolName = name;
            this.category = category;
            // The thumbnail is expected in the thumbnails folder under the symbol's own name. For
            // example, name "TREE" gives TREE.BMP in that folder.
            this.blockImageData = new BlockImageData(name, System.IO.Path.Combine(Paths.executableThumbnailsPath, name + ".BMP"));
        }

        /// <summary>
        /// The fallback symbol is named "unknown" and shows nodata.BMP, titled "Void".
        /// </summary>
        public PointSymbol() {
            this.symbolName = "unknown";
            this.blockImageData = new BlockImageData("Void", System.IO.Path.Combine(Paths.executableThumbnailsPath, "nodata.BMP"));
        }

        /// <summary>
        /// Copies only the name from ps. Category is reset to "unknown", while description and
        /// color index are not copied. The image is rebuilt from the thumbnails folder rather than
        /// taken from ps.
        /// </summary>
        public PointSymbol(PointSymbol ps) {
            this.symbolName = ps.symbolName;
            this.category = "unknown";
            this.blockImageData = new BlockImageData(ps.symbolName, System.IO.Path.Combine(Paths.executableThumbnailsPath, ps.symbolName + ".BMP"));
        }

        private int _colrIndex;
        private string _symbolName;
        private string _symbolDesc;
        private string _category;
        private BlockImageData _blockImageData;

        public int colrIndex {
            get {
                return _colrIndex;
            }

            set {
                _colrIndex = value;
            }
        }
        public string symbolName {
            get {
                return _symbolName;
            }

            set {
                _symbolName = value;
            }
        }

        public string symbolDesc {
            get {
                return _symbolDesc;
            }

            set {
                _symbolDesc = value;
            }
        }

        public string category {
            get {
                return _category;
            }

            set {
                _category = value;
            }
        }

        public BlockImageData blockImageData {
            get {
                return _blockImageData;
            }

            set {
                _blockImageData = value;
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
