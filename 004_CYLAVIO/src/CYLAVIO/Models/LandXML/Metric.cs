using System.Xml.Serialization;

namespace CYLAVIO.Models.LandXML
{
    /// <summary>Metric units of a LandXML file (attributes of the Units/Metric element).</summary>
    public class Metric
    {
        [XmlAttribute("linearUnit")] public string LinearUnit { get; set; }
        [XmlAttribute("areaUnit")] public string AreaUnit { get; set; }
        [XmlAttribute("volumeUnit")] public string VolumeUnit { get; set; }
    }

    /// <summary>Imperial units of a LandXML file (attributes of the Units/Imperial element).</summary>
    public class Imperial
    {
        [XmlAttribute("linearUnit")] public string LinearUnit { get; set; }
        [XmlAttribute("areaUnit")] public string AreaUnit { get; set; }
        [XmlAttribute("volumeUnit")] public string VolumeUnit { get; set; }
        [XmlAttribute("diameterUnit")] public string DiameterUnit { get; set; }
        [XmlAttribute("temperatureUnit")] public string TemperatureUnit { get; set; }
        [XmlAttribute("pressureUnit")] public string PressureUnit { get; set; }
        [XmlAttribute("angularUnit")] public string AngularUnit { get; set; }
        [XmlAttribute("directionUnit")] public string DirectionUnit { get; set; }
    }
}
