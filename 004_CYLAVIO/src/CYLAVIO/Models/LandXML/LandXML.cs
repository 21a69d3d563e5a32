using System.Collections.Generic;
using System.Xml.Serialization;

namespace CYLAVIO.Models.LandXML
{
    /// <summary>
    /// Root of a LandXML file as Loader reads it and LandXMLWriter writes it: project, units,
    /// application and the surfaces (points P and faces F of each TIN).
    /// </summary>
    [XmlRoot(ElementName = "LandXML")]
    public class LandXML
    {
        [XmlElement("Project")] public Project Project { get; set; }
        [XmlElement("Units")] public Units Units { get; set; }
        [XmlElement("Application")] public Application Application { get; set; }
        [XmlElement("Surfaces")] public Surfaces Surfaces { get; set; }

        [XmlIgnore] public Surfaces Surface { get => Surfaces; set => Surfaces = value; }
    }

    public class Project
    {
        [XmlAttribute("name")] public string Name { get; set; }
    }

    public class Application
    {
        [XmlAttribute("name")] public string Name { get; set; }
        [XmlAttribute("manufacturer")] public string Manufacturer { get; set; }
        [XmlAttribute("version")] public string Version { get; set; }
        [XmlAttribute("timeStamp")] public string timeStamp { get; set; }
        [XmlElement("Author")] public Author Author { get; set; }
    }

    public class Author
    {
        [XmlAttribute("createdBy")] public string Name { get; set; }
        [XmlAttribute("timeStamp")] public string TimeStamp { get; set; }
    }

    public class Surfaces
    {
        [XmlElement("Surface")] public List<Surface> Surface { get; set; }
    }

    public class Surface
    {
        [XmlAttribute("name")] public string Name { get; set; }
        [XmlElement("Definition")] public Definition Definition { get; set; }
    }

    public class Definition
    {
        [XmlAttribute("surfType")] public string SurfType { get; set; }
        [XmlAttribute("area2DSurf")] public string Area2DSurf { get; set; }
        [XmlAttribute("area3DSurf")] public string Area3DSurf { get; set; }
        [XmlElement("Pnts")] public Pnts Pnts { get; set; }
        [XmlElement("Faces")] public Faces Faces { get; set; }

        [XmlIgnore] public Faces DefinitionFaces { get => Faces; set => Faces = value; }
    }

    public class Pnts
    {
        [XmlElement("P")] public List<NamedPoint> P { get; set; }

        [XmlIgnore] public List<NamedPoint> Points { get => P; set => P = value; }
    }

    /// <summary>Point P: its id (the faces name their corners by it) and "northing easting elevation".</summary>
    public class NamedPoint
    {
        [XmlAttribute("id")] public string name { get; set; }
        [XmlText] public string Coordinates { get; set; }

        [XmlIgnore] public string Assignment { get => name; set => name = value; }
        [XmlIgnore] public string Northing { get => Coordinates; set => Coordinates = value; }
    }

    public class Faces
    {
        [XmlElement("F")] public List<Face2> Items { get; set; }
    }

    /// <summary>Face F: the ids of its three corners, its neighbours (n) and a description.</summary>
    public class Face2
    {
        [XmlText] public string Value { get; set; }
        [XmlAttribute("n")] public string Neighbor { get; set; }
        [XmlAttribute("desc")] public string desc { get; set; }

        [XmlIgnore] public string Assignment { get => Value; set => Value = value; }
    }
}
