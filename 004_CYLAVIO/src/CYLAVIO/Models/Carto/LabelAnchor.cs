using Teigha.Geometry;

namespace CYLAVIO.Models.Carto
{
    public class LabelAnchor
    {
        public LabelAnchor(Point3d p, double angle)
        {
            this.Point = p;
            this.angle=angle;
        }
        public LabelAnchor(Point3d p, double angle,double dist)
        {
            this.Point = p;
            this.angle = angle;
            this.dist = dist;
        }
        public LabelAnchor(Point3d p)
        {
            this.Point = p;            
        }
        public Teigha.Geometry.Point3d Point { get; set; }
        public double angle { get; set; }
        public double dist { get; set; }
        public string Label { get; set; }
    }
}
