// Stand-in for the outside library SharpKml (namespace SharpKml.Base), which NuGet doesn't serve
// here: coordinates, colours and the serializer that writes a KML element tree as KML XML
// (System.Xml). Only the members the project calls.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using SharpKml.Dom;

namespace SharpKml.Base
{
    /// <summary>A geographic position: latitude and longitude in degrees, altitude in metres.</summary>
    public class Vector
    {
        public Vector(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
        public double Altitude { get; }

        /// <summary>KML order: "longitude,latitude,altitude".</summary>
        internal string ToKml()
        {
            return string.Join(",", Longitude.ToString("R", CultureInfo.InvariantCulture),
                Latitude.ToString("R", CultureInfo.InvariantCulture), Altitude.ToString("R", CultureInfo.InvariantCulture));
        }

        internal static Vector FromKml(string text)
        {
            var parts = text.Split(',');
            double Part(int i) => i < parts.Length ? double.Parse(parts[i], CultureInfo.InvariantCulture) : 0;
            return new Vector(Part(1), Part(0), Part(2));
        }
    }

    /// <summary>A KML colour: alpha, blue, green, red, written as the hex text "aabbggrr".</summary>
    public struct Color32
    {
        private readonly uint abgr;

        public Color32(byte alpha, byte blue, byte green, byte red)
        {
            abgr = (uint)(alpha << 24 | blue << 16 | green << 8 | red);
        }

        private Color32(uint abgr)
        {
            this.abgr = abgr;
        }

        /// <summary>Reads "aabbggrr" hex text (a leading '#' is allowed); text that is not hex gives 0.</summary>
        public static Color32 Parse(string value)
        {
            uint.TryParse((value ?? "").Trim().TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint abgr);
            return new Color32(abgr);
        }

        public override string ToString()
        {
            return abgr.ToString("x8", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Writes an element tree as a KML document; the text is in Xml.</summary>
    public class Serializer
    {
        public string Xml { get; private set; }

        public void Serialize(Element root)
        {
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, settings))
                    root.ToXml().WriteTo(writer);
                Xml = Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
