/*
 * Describes a scale bar choice. ScaleBarImageData loads a WPF BitmapImage from a file path when it
 * is constructed. ScaleBarModel pairs that image with a name, a file name and an optional
 * category. Both classes expose plain get/set properties with no change notification.
 */
#region header

using System;


#endregion
namespace CYLAVIO.Models.Carto
{
    public class ScaleBarImageData {
        private string _title;
        private System.Windows.Media.Imaging.BitmapImage _imageData;
        private string _filePath;
        public ScaleBarImageData(string title, string filePath) {
            this._title = title;
            this._filePath = filePath;
            // new Uri(filePath) needs an absolute path or URI. A relative string throws
            // UriFormatException before any bitmap is created.
            this._imageData = new System.Windows.Media.Imaging.BitmapImage(new Uri(filePath));
        }

        public string _Title {
            get {
                return _title;
            }
            set {
                _title = value;
            }
        }

        /// <summary>
        /// Setting a new bitmap does not update filePath, and setting filePath does not reload the
        /// bitmap, so the two can drift apart.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage _ImageData {
            get {
                return _imageData;
            }

            set {
                _imageData = value;
            }
        }

        public string filePath {
            get {
                return _filePath;
            }

            set {
                _filePath = value;
            }
        }
    }

    public class ScaleBarModel
    {
        /// <summary>
        /// category is left null here. The image object is stored as given, so it shares any later
        /// changes made to that instance.
        /// </summary>
        public ScaleBarModel(string name, string filename, ScaleBarImageData bImg) {
            this.name = name;
            this.fileName = filename;
            this.blockImageData = bImg;
        }

        private string _category;
        public string category {
            get {
                return _category;
            }

            set {
                _category = value;
            }
        }

        private string _name;
        public string name {

            get {
                return _name;
            }

            set {
                _name = value;
            }
        }

        private string _fileName;

        public string fileName {
            get {
                return _fileName;
            }
            set {
                _fileName = value;
            }
        }

        private ScaleBarImageData _blockImageData;

        /// <summary>
        /// Holds a ScaleBarImageData, despite sharing its name with NorthArrowModel's
        /// BlockImageData property.
        /// </summary>
        public ScaleBarImageData blockImageData {
            get {
                return _blockImageData;
            }

            set {
                _blockImageData = value;
            }
        }
    }
}
