using System.ComponentModel;
using Teigha.DatabaseServices;

namespace CYLAVIO.Models.Carto
{
    public class BlockEntry : INotifyPropertyChanged
    {
        private bool _isSelected;
        private string _thumbnailLocation;
        private string _description;
        private ObjectId _blockId;

        public BlockEntry()
        {
        }

        public BlockEntry(string name, string thmbLoc, string desc)
        {
            this.name = name;
            thumbnailLocation = thmbLoc;
            description = desc;
            IsSelected = !string.IsNullOrEmpty(thumbnailLocation);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public string name { get; set; }

        public string thumbnailLocation
        {
            get => _thumbnailLocation;
            set
            {
                _thumbnailLocation = value;
                OnPropertyChanged(nameof(thumbnailLocation));
            }
        }

        public string description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(description));
            }
        }

        public ObjectId blockId
        {
            get => _blockId;
            set
            {
                _blockId = value;
                OnPropertyChanged(nameof(blockId));
            }
        }
    }
}
