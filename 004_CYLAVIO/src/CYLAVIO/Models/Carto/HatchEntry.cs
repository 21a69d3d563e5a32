using System;
using System.ComponentModel;
using System.Windows.Media;
using LanlaZa.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Color = Teigha.Colors.Color;

namespace CYLAVIO.Models.Carto
{
    public class HatchEntry : INotifyPropertyChanged
    {
        public AcadLayer layer;
        public HatchEntry() { }
        public HatchEntry(string layerName, string name, Color entityColor,
            double scale, double angle, HatchPatternType type)
        {
            this.LayerName = layerName;
            this.HatchName = name;
            this.drawingColor = entityColor;
            this.scale = scale;
            this.angle = angle;
            this.patternType = type;

            this.layer = new AcadLayer(layerName);
            this.IsSelected = Convert.ToInt32(Application.GetSystemVariable("CECOLOR")) == 256 ? true : false;

            if (entityColor is null)
                entityColor = Color.FromColorIndex(ColorMethod.ByLayer, 256);
            if (entityColor.Equals(Color.FromColorIndex(ColorMethod.ByLayer, 256)))
                EntityBrush = new SolidColorBrush(this.layer.getLayerColor());
            if (entityColor.Equals(Color.FromColorIndex(ColorMethod.ByBlock, 0)))
                layerBrush = new SolidColorBrush(this.layer.getLayerColor());
            else layerBrush = Singletons.TeighaColorConverter.ToSolidColorBrush(entityColor);
        }


        public string LayerName { get; set; }
        public string HatchName { get; set; }
        public double scale { get; set; }
        public double angle { get; set; }
        public SolidColorBrush EntityBrush { get; set; }
        public Color drawingColor { get; set; }
        public SolidColorBrush layerBrush { get; set; }

        public string description { get; set; }
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ObjectId hatchId { get; set; }
        public int colorIndex { get; set; }
        public HatchPatternType patternType { get; set; }

    }
}
