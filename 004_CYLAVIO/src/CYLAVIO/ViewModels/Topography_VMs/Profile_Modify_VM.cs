using System;
using CYLAVIO.Models.Topography;
using OSGeo.OGR;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class Profile_Modify_VM
    {
        public Profile_Modify_VM(ResultBuffer rb, Point3d point, ObjectId id, bool isXsec = false)
        {
        }
        public bool AutoExport { get; set; }
        public ProfileBaseData BaseData { get; set; }
        public Action Close { get; set; }
        public bool DrawLabels { get; set; }
        public string FilePath { get; set; }
        public double FontSize { get; set; }
        public Point3d InsertionPoint { get; set; }
        public int LabelIndex { get; set; }
        public string LabelText { get; set; }
        public string Layer { get; set; }
        public string Name { get; set; }
        public string NumberFormat { get; set; }
        public double ProfileOffset { get; set; }
        public ObjectId ProfileRef { get; set; }
        public ProfileStyle ProfileStyle { get; set; }
        public XSection Section { get; set; }
        public Point3d StartPoint { get; set; }
        public double VerticalScale { get; set; }
    }

    /// <summary>The switches of the profile form that decide which field groups are checked.</summary>
    public class ProfileBaseData : Profile
    {
        public bool IsGeometryEnabled { get; set; }
        public bool IsGeometryClosed { get; set; }
        public bool IsLayerVisible { get; set; }
        public bool IsLayerPrinted { get; set; }
        public bool IsLabelShown { get; set; }
    }
}
