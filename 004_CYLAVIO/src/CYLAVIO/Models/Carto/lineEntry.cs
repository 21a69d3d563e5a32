/*
 * Represents one legend row for a line entity, built from a layer name, linetype name, entity
 * color and linetype scale. The constructor wraps the layer in an AcadLayer. It takes the color
 * index from that layer for ByLayer colors and from the caller's argument otherwise. It then makes
 * WPF brushes for the layer and for the entity. Only IsSelected raises PropertyChanged, so a bound
 * list follows selection changes but not edits to the other properties.
 */
namespace CYLAVIO.Models.Carto {
    #region package
    using System.Windows.Media;

    using Teigha.Colors;
    using Teigha.DatabaseServices;

    using CYLAVIO.Settings;
    using Teigha.Geometry;
    using System.ComponentModel;
    using System.Windows;
    #endregion

    public class lineEntry : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        // Method to raise the PropertyChanged event
        protected void OnPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Steps depend on their order. layer must exist before colorIndex and layerBrush are read
        /// from it, and drawingColor is assigned before the ByLayer brush is made from it.
        /// </summary>
        public lineEntry(string layerName, string ltName, Teigha.Colors.Color entityColor, double ltScale, int colorindex = 0, bool newCons = false) {
            this.LayerName = layerName;
            
            this.lineTypeScale = ltScale;
            layer = new AcadLayer(layerName);
            this.drawingColor = entityColor;
            // A ByLayer color defers to the layer, so the index comes from GetClrIndInt for this
            // layer name. Otherwise the caller's colorindex is used, which defaults to 0.
            if (entityColor.IsByLayer)
                this.colorIndex = layer.GetClrIndInt(layerName);
            else
                this.colorIndex = colorindex;

            this.layerBrush = layer.GetLayerBrush();
            // Rows start unselected; this goes through the setter and raises PropertyChanged
            // before any handler can be attached.
            this.IsSelected = false;

            if (entityColor.IsByLayer)
                this.EntityBrush = Singletons.TeighaColorConverter.ToSolidColorBrush(drawingColor);
            else
                this.EntityBrush = Singletons.TeighaColorConverter.ToSolidColorBrush(entityColor);

            
            // LineTypeName is set only for the CADPARCEL_BOUNDARY linetype, and any other name
            // leaves it null. linetypeId is not assigned in this constructor.
            if (ltName == "CADPARCEL_BOUNDARY")
                this.LineTypeName = ltName;
        }

        


        /// <summary>
        /// A public field, not a property, so WPF bindings cannot read it. It holds the AcadLayer
        /// made for LayerName.
        /// </summary>
        public AcadLayer layer;
        private string _layerName;
        private string _lineTypeName;
        private SolidColorBrush _entityBrush;
        private Teigha.Colors.Color _drawingColor;
        private SolidColorBrush _layerBrush;
        private double _lineTypeScale;
        private ObjectId _lineTypeId;
        private bool _isSelected;
        private string _description;
        private int _colorIndex;
        public string LayerName {
            get {
                return _layerName;
            }
            set {
                _layerName = value;
            }
        }

        public string LineTypeName {
            get {
                return _lineTypeName;
            }
            set {
                _lineTypeName = value;
            }
        }

        public SolidColorBrush EntityBrush {
            get {
                return _entityBrush;
            }
            set {
                _entityBrush = value;
            }
        }

        public Teigha.Colors.Color drawingColor {
            get {
                return _drawingColor;
            }
            set {
                _drawingColor = value;
            }
        }

        public SolidColorBrush layerBrush {
            get {
                return _layerBrush;
            }
            set {
                _layerBrush = value;
            }
        }

        public double lineTypeScale {
            get {
                return _lineTypeScale;
            }
            set {
                _lineTypeScale = value;
            }
        }

        public ObjectId linetypeId {
            get {
                return _lineTypeId;
            }
            set {
                _lineTypeId = value;
            }
        }

        public bool IsSelected {
            get {
                return _isSelected;
            }
            set {
                _isSelected = value;
                // The property name is given as a literal, so renaming IsSelected without changing
                // this string stops bound selection from refreshing.
                OnPropertyChanged("IsSelected");
            }
        }

        public string description {
            get {
                return _description;
            }

            set {
                _description = value;
            }
        }

        public int colorIndex {
            get {
                return _colorIndex;
            }

            set {
                _colorIndex = value;
            }
        }

        /// <summary>The entity's line weight, which the legend gives its line sample.</summary>
        public LineWeight LineWeight { get; set; }
    }
}
