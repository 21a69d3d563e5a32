/*
 * Finds the lowest and highest Z over a list of triangles by gathering each triangle's own minimum
 * or maximum Z and reducing with LINQ, and defines a 3D point with a coordinate-based hash.
 */
using System.Collections.Generic;
using System.Linq;

namespace CYLAVIO.Models.LandXML
{
    public static class TriangleExtensions
    {
        public static double getMinZ(List<Triangle> faces)
        {
            var allZ = new List<double>();
            foreach (var face in faces)
            {
                allZ.Add(face.getMinZ());
            }
            // An empty faces list leaves allZ empty, so Min throws InvalidOperationException.
            return allZ.Min();
        }
        public static double getMaxZ(List<Triangle> faces)
        {
            var allZ = new List<double>();
            foreach (var face in faces)
            {
                allZ.Add(face.getMaxZ());
            }
            return allZ.Max();
        }
    }
    public class LandXmlPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public LandXmlPoint(double x = 0, double y = 0, double z = 0)
        { 
            X = x;
            Y = y;
            Z = z;
        } 
        public override int GetHashCode()
        {
            // Points with equal X, Y and Z get equal hash codes through the value tuple's combined
            // hash.
            return (X, Y, Z).GetHashCode();
        }
    }
}
