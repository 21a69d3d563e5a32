/*
 * Describes one north arrow choice by its name, its file name and a BlockImageData image, with an
 * optional category. Every member is a plain get/set property with no change notification, so a
 * bound view won't see later edits.
 */
#region header



#endregion
namespace CYLAVIO.Models.Carto
{
    public class NorthArrowModel
    {
        /// <summary>
        /// category is not set here and stays null until assigned. The image object is stored as
        /// given.
        /// </summary>
        public NorthArrowModel(string name, string filename, BlockImageData bImg) {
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

        private BlockImageData _blockImageData;

        public BlockImageData blockImageData {
            get {
                return _blockImageData;
            }

            set {
                _blockImageData = value;
            }
        }
    }
}
