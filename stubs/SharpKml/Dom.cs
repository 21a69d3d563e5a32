// Stand-in for the outside library SharpKml (namespaces SharpKml.Dom and SharpKml.Dom.GX), which
// NuGet doesn't serve here: the KML elements the project builds, each written to and read from its
// KML XML element (System.Xml.Linq). Only the members the project calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using SharpKml.Base;

namespace SharpKml.Dom.GX
{
    public enum AltitudeMode { ClampToSeaFloor, RelativeToSeaFloor }
}

namespace SharpKml.Dom
{
    public enum AltitudeMode { ClampToGround, RelativeToGround, Absolute }

    public enum Unit { Fraction, Pixel, InsetPixel }

    public enum StyleState { Normal, Highlight }

    public abstract class Element
    {
        internal static readonly XNamespace Ns = "http://www.opengis.net/kml/2.2";
        internal static readonly XNamespace Gx = "http://www.google.com/kml/ext/2.2";

        internal abstract XElement ToXml();

        /// <summary>An optional child: nothing when the value is null.</summary>
        internal static XElement Child(string name, object value)
        {
            return value == null ? null : new XElement(Ns + name, Text(value));
        }

        internal static string Text(object value)
        {
            switch (value)
            {
                case bool b: return b ? "1" : "0";
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case Enum e: return char.ToLowerInvariant(e.ToString()[0]) + e.ToString().Substring(1);
                case Uri u: return u.OriginalString;
                default: return value.ToString();
            }
        }
    }

    public class Kml : Element
    {
        public Feature Feature { get; set; }

        internal override XElement ToXml()
        {
            return new XElement(Ns + "kml", new XAttribute(XNamespace.Xmlns + "gx", Gx), Feature?.ToXml());
        }
    }

    public abstract class Feature : Element
    {
        public string Name { get; set; }
        public Description Description { get; set; }
        public Uri StyleUrl { get; set; }
        public ExtendedData ExtendedData { get; set; }

        /// <summary>The element with the feature's own children first, then those of the kind.</summary>
        internal XElement FeatureXml(string name, params object[] content)
        {
            return new XElement(Ns + name, Child("name", Name), Description?.ToXml(), Child("styleUrl", StyleUrl), content, ExtendedData?.ToXml());
        }
    }

    public class Description : Element
    {
        public string Text { get; set; }

        internal override XElement ToXml()
        {
            return new XElement(Ns + "description", Text);
        }
    }

    public class ExtendedData : Element
    {
        internal List<Data> Data { get; } = new List<Data>();

        public void AddData(Data data)
        {
            Data.Add(data);
        }

        internal override XElement ToXml()
        {
            return new XElement(Ns + "ExtendedData", Data.Select(d => d.ToXml()));
        }
    }

    public class Data : Element
    {
        public string Name { get; set; }
        public string Value { get; set; }

        internal override XElement ToXml()
        {
            return new XElement(Ns + "Data", Name == null ? null : new XAttribute("name", Name), Child("value", Value));
        }
    }

    public abstract class Container : Feature
    {
        internal List<StyleSelector> Styles { get; } = new List<StyleSelector>();
        internal List<Feature> Features { get; } = new List<Feature>();

        public void AddFeature(Feature feature)
        {
            Features.Add(feature);
        }

        public void AddStyle(StyleSelector style)
        {
            Styles.Add(style);
        }

        internal XElement ContainerXml(string name)
        {
            return FeatureXml(name, Styles.Select(s => s.ToXml()), Features.Select(f => f.ToXml()));
        }
    }

    public class Document : Container
    {
        internal override XElement ToXml() => ContainerXml("Document");
    }

    public class Folder : Container
    {
        internal override XElement ToXml() => ContainerXml("Folder");
    }

    public class Placemark : Feature
    {
        public Geometry Geometry { get; set; }

        internal override XElement ToXml() => FeatureXml("Placemark", Geometry?.ToXml());
    }

    public class Icon : Element
    {
        public Uri Href { get; set; }

        internal override XElement ToXml() => new XElement(Ns + "Icon", Child("href", Href));
    }

    /// <summary>A point of an overlay or the screen, with its units; written as the attributes x, y, xunits, yunits.</summary>
    public abstract class VectorType : Element
    {
        public double X { get; set; }
        public double Y { get; set; }
        public Unit XUnits { get; set; }
        public Unit YUnits { get; set; }

        internal XElement VectorXml(string name)
        {
            return new XElement(Ns + name, new XAttribute("x", Text(X)), new XAttribute("y", Text(Y)),
                new XAttribute("xunits", UnitText(XUnits)), new XAttribute("yunits", UnitText(YUnits)));
        }

        internal static string UnitText(Unit unit) => unit == Unit.Pixel ? "pixels" : unit == Unit.InsetPixel ? "insetPixels" : "fraction";
    }

    public class OverlayVector : VectorType
    {
        internal override XElement ToXml() => VectorXml("overlayXY");
    }

    public class ScreenVector : VectorType
    {
        internal override XElement ToXml() => VectorXml("screenXY");
    }

    public class SizeVector : VectorType
    {
        internal override XElement ToXml() => VectorXml("size");
    }

    public class ScreenOverlay : Feature
    {
        public Icon Icon { get; set; }
        public OverlayVector Origin { get; set; }
        public ScreenVector Screen { get; set; }
        public SizeVector Size { get; set; }

        internal override XElement ToXml() => FeatureXml("ScreenOverlay", Icon?.ToXml(), Origin?.ToXml(), Screen?.ToXml(), Size?.ToXml());
    }

    public abstract class StyleSelector : Element
    {
        public string Id { get; set; }

        internal XElement SelectorXml(string name, params object[] content)
        {
            return new XElement(Ns + name, Id == null ? null : new XAttribute("id", Id), content);
        }
    }

    public class Style : StyleSelector
    {
        public IconStyle Icon { get; set; }
        public LineStyle Line { get; set; }
        public PolygonStyle Polygon { get; set; }

        internal override XElement ToXml() => SelectorXml("Style", Icon?.ToXml(), Line?.ToXml(), Polygon?.ToXml());
    }

    public class IconStyle : Element
    {
        public IconLink Icon { get; set; }

        internal override XElement ToXml() => new XElement(Ns + "IconStyle", Icon?.ToXml());

        public class IconLink : Element
        {
            public IconLink(Uri href)
            {
                Href = href;
            }

            internal Uri Href { get; }

            internal override XElement ToXml() => new XElement(Ns + "Icon", Child("href", Href));
        }
    }

    public class LineStyle : Element
    {
        public Color32? Color { get; set; }
        public double? Width { get; set; }

        internal override XElement ToXml() => new XElement(Ns + "LineStyle", Child("color", Color), Child("width", Width));
    }

    public class PolygonStyle : Element
    {
        public Color32? Color { get; set; }
        public bool? Fill { get; set; }
        public bool? Outline { get; set; }

        internal override XElement ToXml() => new XElement(Ns + "PolyStyle", Child("color", Color), Child("fill", Fill), Child("outline", Outline));
    }

    public class StyleMapCollection : StyleSelector
    {
        internal List<Pair> Pairs { get; } = new List<Pair>();

        public void Add(Pair pair)
        {
            Pairs.Add(pair);
        }

        internal override XElement ToXml() => SelectorXml("StyleMap", Pairs.Select(p => p.ToXml()));
    }

    public class Pair : Element
    {
        public StyleState? State { get; set; }
        public Uri StyleUrl { get; set; }

        internal override XElement ToXml() => new XElement(Ns + "Pair", Child("key", State), Child("styleUrl", StyleUrl));
    }

    public abstract class Geometry : Element
    {
        public AltitudeMode? AltitudeMode { get; set; }
        public GX.AltitudeMode? GXAltitudeMode { get; set; }

        internal XElement GeometryXml(string name, params object[] content)
        {
            return new XElement(Ns + name, Child("altitudeMode", AltitudeMode),
                GXAltitudeMode == null ? null : new XElement(Gx + "altitudeMode", Text(GXAltitudeMode)), content);
        }
    }

    public class Point : Geometry
    {
        public Vector Coordinate { get; set; }

        internal override XElement ToXml() => GeometryXml("Point", Child("coordinates", Coordinate?.ToKml()));
    }

    public class LineString : Geometry
    {
        public CoordinateCollection Coordinates { get; set; }

        internal override XElement ToXml() => GeometryXml("LineString", Coordinates?.ToXml());
    }

    public class Polygon : Geometry
    {
        public OuterBoundary OuterBoundary { get; set; }

        internal override XElement ToXml() => GeometryXml("Polygon", OuterBoundary?.ToXml());
    }

    public class OuterBoundary : Element
    {
        public LinearRing LinearRing { get; set; }

        internal override XElement ToXml() => new XElement(Ns + "outerBoundaryIs", LinearRing?.ToXml());
    }

    public class LinearRing : Element
    {
        public CoordinateCollection Coordinates { get; set; }

        internal override XElement ToXml() => new XElement(Ns + "LinearRing", Coordinates?.ToXml());
    }

    /// <summary>Positions written as "lon,lat,alt" separated by spaces.</summary>
    public class CoordinateCollection : Element, IEnumerable<Vector>
    {
        private readonly List<Vector> points = new List<Vector>();

        public void Add(Vector point)
        {
            points.Add(point);
        }

        public IEnumerator<Vector> GetEnumerator() => points.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => points.GetEnumerator();

        internal override XElement ToXml() => new XElement(Ns + "coordinates", string.Join(" ", points.Select(p => p.ToKml())));
    }

    /// <summary>Builds the elements above back from KML XML; elements it doesn't know are skipped.</summary>
    internal static class KmlReader
    {
        public static Element Read(XElement x)
        {
            switch (x.Name.LocalName)
            {
                case "kml": return new Kml { Feature = Children(x).OfType<Feature>().FirstOrDefault() };
                case "Document": return ReadContainer(new Document(), x);
                case "Folder": return ReadContainer(new Folder(), x);
                case "Placemark": return ReadFeature(new Placemark { Geometry = Children(x).OfType<Geometry>().FirstOrDefault() }, x);
                case "ScreenOverlay":
                    return ReadFeature(new ScreenOverlay
                    {
                        Icon = Children(x).OfType<Icon>().FirstOrDefault(),
                        Origin = ReadVector(new OverlayVector(), Sub(x, "overlayXY")),
                        Screen = ReadVector(new ScreenVector(), Sub(x, "screenXY")),
                        Size = ReadVector(new SizeVector(), Sub(x, "size")),
                    }, x);
                case "Icon": return new Icon { Href = Url(Value(x, "href")) };
                case "Style":
                    return new Style
                    {
                        Id = (string)x.Attribute("id"),
                        Icon = Sub(x, "IconStyle") == null ? null : new IconStyle { Icon = Sub(Sub(x, "IconStyle"), "Icon") == null ? null : new IconStyle.IconLink(Url(Value(Sub(Sub(x, "IconStyle"), "Icon"), "href"))) },
                        Line = Sub(x, "LineStyle") == null ? null : new LineStyle { Color = Color(Value(Sub(x, "LineStyle"), "color")), Width = Number(Value(Sub(x, "LineStyle"), "width")) },
                        Polygon = Sub(x, "PolyStyle") == null ? null : new PolygonStyle { Color = Color(Value(Sub(x, "PolyStyle"), "color")), Fill = Flag(Value(Sub(x, "PolyStyle"), "fill")), Outline = Flag(Value(Sub(x, "PolyStyle"), "outline")) },
                    };
                case "StyleMap":
                    var map = new StyleMapCollection { Id = (string)x.Attribute("id") };
                    foreach (var p in x.Elements(Element.Ns + "Pair"))
                        map.Add(new Pair { State = Enum<StyleState>(Value(p, "key")), StyleUrl = Url(Value(p, "styleUrl")) });
                    return map;
                case "Point": return ReadGeometry(new Point { Coordinate = Value(x, "coordinates") == null ? null : Vector.FromKml(Value(x, "coordinates").Trim()) }, x);
                case "LineString": return ReadGeometry(new LineString(), x);
                case "Polygon":
                    var ring = Sub(Sub(x, "outerBoundaryIs"), "LinearRing");
                    var polygon = new Polygon();
                    if (Sub(x, "outerBoundaryIs") != null)
                        polygon.OuterBoundary = new OuterBoundary { LinearRing = ring == null ? null : new LinearRing { Coordinates = ReadCoordinates(Value(ring, "coordinates")) } };
                    return ReadGeometry(polygon, x);
                default: return null;
            }
        }

        private static IEnumerable<Element> Children(XElement x) => x.Elements().Select(Read).Where(e => e != null);

        private static XElement Sub(XElement x, string name) => x?.Element(Element.Ns + name);

        private static string Value(XElement x, string name) => Sub(x, name)?.Value;

        private static Uri Url(string text) => text == null ? null : new Uri(text, UriKind.RelativeOrAbsolute);

        private static double? Number(string text) => text == null ? (double?)null : double.Parse(text, CultureInfo.InvariantCulture);

        private static bool? Flag(string text) => text == null ? (bool?)null : text.Trim() == "1" || text.Trim() == "true";

        private static Color32? Color(string text) => text == null ? (Color32?)null : Color32.Parse(text);

        private static T? Enum<T>(string text) where T : struct => text == null ? (T?)null : (T)System.Enum.Parse(typeof(T), text.Trim(), true);

        private static T ReadFeature<T>(T feature, XElement x) where T : Feature
        {
            feature.Name = Value(x, "name");
            if (Sub(x, "description") != null) feature.Description = new Description { Text = Value(x, "description") };
            feature.StyleUrl = Url(Value(x, "styleUrl"));
            if (Sub(x, "ExtendedData") != null)
            {
                feature.ExtendedData = new ExtendedData();
                foreach (var d in Sub(x, "ExtendedData").Elements(Element.Ns + "Data"))
                    feature.ExtendedData.AddData(new Data { Name = (string)d.Attribute("name"), Value = Value(d, "value") });
            }
            return feature;
        }

        private static Container ReadContainer(Container container, XElement x)
        {
            foreach (var child in Children(x))
            {
                if (child is StyleSelector s) container.AddStyle(s);
                else if (child is Feature f) container.AddFeature(f);
            }
            return ReadFeature(container, x);
        }

        private static T ReadVector<T>(T vector, XElement x) where T : VectorType
        {
            if (x == null) return null;
            vector.X = double.Parse((string)x.Attribute("x") ?? "0", CultureInfo.InvariantCulture);
            vector.Y = double.Parse((string)x.Attribute("y") ?? "0", CultureInfo.InvariantCulture);
            vector.XUnits = ReadUnit((string)x.Attribute("xunits"));
            vector.YUnits = ReadUnit((string)x.Attribute("yunits"));
            return vector;
        }

        private static Unit ReadUnit(string text) => text == "pixels" ? Unit.Pixel : text == "insetPixels" ? Unit.InsetPixel : Unit.Fraction;

        private static Geometry ReadGeometry(Geometry geometry, XElement x)
        {
            geometry.AltitudeMode = Enum<AltitudeMode>(Value(x, "altitudeMode"));
            geometry.GXAltitudeMode = Enum<GX.AltitudeMode>(x.Element(Element.Gx + "altitudeMode")?.Value);
            return geometry;
        }

        private static CoordinateCollection ReadCoordinates(string text)
        {
            if (text == null) return null;
            var coordinates = new CoordinateCollection();
            foreach (var part in text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                coordinates.Add(Vector.FromKml(part));
            return coordinates;
        }
    }
}
