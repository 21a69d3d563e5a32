/*
 * Builds a KML document from a list of lots and writes it either as plain KML text or as a zip
 * archive with one entry, then offers to open the result in an external program. ExportLotsToKmz
 * first registers the shared styles and a style map on the document, then adds two folders and a
 * screen overlay. It then walks the lots once, putting a polygon placemark in the first folder and
 * a centroid point placemark in the second. Every name, style id, color, unit and numeric setting
 * comes from StringTable or ResourceConstants lookups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using SharpKml.Base;
using SharpKml.Dom;
using CYLAVIO.Models;
using CYLAVIO.Models.KML;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal partial class BlockAttributeExporter
    {
        /// <summary>
        /// The lots list is iterated directly. An empty list still produces a file holding the
        /// styles, both folders and the overlay, but no placemarks. fileName both chooses the
        /// output format and is passed to the viewer.
        /// </summary>
        public static void ExportLotsToKmz(string fileName, List<KMLLot> lots, Projection projection, UnitLANNODEX unit)
        {
            var kml = new Kml();
            var document = new Document();
            kml.Feature = document;

            var iconStyle = new IconStyle();
            // The icon link is created with a null URI, so this style carries an IconStyle with no
            // image reference set here.
            iconStyle.Icon = new IconStyle.IconLink(null);

            var pointStyle = new Style();
            pointStyle.Id = StringTable.ReadInternedString(134474);
            pointStyle.Icon = iconStyle;

            document.AddStyle(pointStyle);

            var lotsFolder = new Folder();
            lotsFolder.Name = StringTable.ReadInternedString(134489);
            document.AddFeature(lotsFolder);

            var pointsFolder = new Folder();
            pointsFolder.Name = StringTable.ReadInternedString(1827);
            document.AddFeature(pointsFolder);

            var normalStyle = new Style();
            normalStyle.Id = StringTable.ReadInternedString(134504);

            var normalLineStyle = new LineStyle();
            normalLineStyle.Color = Color32.Parse(StringTable.ReadInternedString(134527));
            normalStyle.Line = normalLineStyle;

            var normalPolygonStyle = new PolygonStyle();
            normalPolygonStyle.Color = Color32.Parse(StringTable.ReadInternedString(134544));
            normalStyle.Polygon = normalPolygonStyle;

            // Fill is turned on only when the resource integer is nonzero. The highlight style
            // below never sets Fill here.
            normalStyle.Polygon.Fill = ResourceConstants.ReadInt32(90568) != 0;

            var highlightStyle = new Style();
            highlightStyle.Id = StringTable.ReadInternedString(134561);

            var highlightLineStyle = new LineStyle();
            highlightLineStyle.Color = Color32.Parse(StringTable.ReadInternedString(134590));
            highlightStyle.Line = highlightLineStyle;

            var highlightPolygonStyle = new PolygonStyle();
            highlightPolygonStyle.Color = Color32.Parse(StringTable.ReadInternedString(134607));
            highlightStyle.Polygon = highlightPolygonStyle;

            document.AddStyle(normalStyle);
            document.AddStyle(highlightStyle);

            // The style map pairs the normal and highlight styles. The state of each pair and the
            // kind of each URI come from resource integers cast to StyleState and UriKind.
            var styleMap = new StyleMapCollection();
            styleMap.Id = StringTable.ReadInternedString(134624);

            var normalPair = new Pair();
            normalPair.StyleUrl = new Uri(StringTable.ReadInternedString(134641), (UriKind)ResourceConstants.ReadInt32(90572));
            normalPair.State = (StyleState)ResourceConstants.ReadInt32(90576);

            var highlightPair = new Pair();
            highlightPair.StyleUrl = new Uri(StringTable.ReadInternedString(134666), (UriKind)ResourceConstants.ReadInt32(90580));
            highlightPair.State = (StyleState)ResourceConstants.ReadInt32(90584);

            styleMap.Add(normalPair);
            styleMap.Add(highlightPair);

            document.AddStyle(styleMap);

            // The overlay's placement comes entirely from resource values, with origin, screen and
            // size each getting their own numbers and units. Its image reference is
            // ExchangeCommands.DefaultLayerName.
            var overlay = new ScreenOverlay();
            overlay.Name = StringTable.ReadInternedString(32090);

            var overlayIcon = new Icon();
            overlayIcon.Href = new Uri(ExchangeCommands.DefaultLayerName, (UriKind)ResourceConstants.ReadInt32(90588));
            overlay.Icon = overlayIcon;

            var origin = new OverlayVector();
            origin.X = ResourceConstants.ReadDouble(90592);
            origin.Y = ResourceConstants.ReadInt32(90600);
            origin.XUnits = (Unit)ResourceConstants.ReadInt32(90604);
            origin.YUnits = (Unit)ResourceConstants.ReadInt32(90608);
            overlay.Origin = origin;

            var screen = new ScreenVector();
            screen.X = ResourceConstants.ReadDouble(90612);
            screen.Y = ResourceConstants.ReadDouble(90620);
            screen.XUnits = (Unit)ResourceConstants.ReadInt32(90628);
            screen.YUnits = (Unit)ResourceConstants.ReadInt32(90632);
            overlay.Screen = screen;

            var size = new SizeVector();
            size.X = ResourceConstants.ReadDouble(90636);
            size.Y = ResourceConstants.ReadDouble(90644);
            size.XUnits = (Unit)ResourceConstants.ReadInt32(90652);
            size.YUnits = (Unit)ResourceConstants.ReadInt32(90656);
            overlay.Size = size;

            document.AddFeature(overlay);

            foreach (var lot in lots)
            {
                // Each lot becomes one polygon whose outer ring lists the lot's LatLons in their
                // stored order. A lot with no LatLons gives an empty coordinate collection.
                var polygon = new Polygon();
                polygon.OuterBoundary = new OuterBoundary();
                polygon.OuterBoundary.LinearRing = new LinearRing();
                polygon.OuterBoundary.LinearRing.Coordinates = new CoordinateCollection();

                foreach (LatLon latLon in lot.LatLons)
                {
                    // Arguments go latitude first, then longitude, then an altitude that is the
                    // same resource constant for every point.
                    polygon.OuterBoundary.LinearRing.Coordinates.Add(new Vector(latLon.lat, latLon.lon, ResourceConstants.ReadDouble(90660)));
                }

                var lotPlacemark = new Placemark();
                lotPlacemark.Name = lot.name;
                lotPlacemark.Geometry = polygon;
                // The style URL reads the same string table entry as the style map's Id, so lot
                // polygons are tied to that map rather than directly to the normal or highlight
                // style.
                lotPlacemark.StyleUrl = new Uri(StringTable.ReadInternedString(134624), (UriKind)ResourceConstants.ReadInt32(90668));

                var description = new Description();
                // The area is rounded to a resource-defined number of decimals. For example,
                // 123.456 with 2 digits becomes 123.46. ToString then formats it with the current
                // culture, so the decimal separator follows the machine's settings.
                double area = Math.Round(lot.area, ResourceConstants.ReadInt32(90692));
                // The description is fixed fragments joined with the lot name, the rounded area
                // and the unit text, in that order.
                description.Text = string.Concat(new[]
                {
                    StringTable.ReadInternedString(134697),
                    lot.name,
                    StringTable.ReadInternedString(135213),
                    area.ToString(),
                    StringTable.ReadInternedString(27551),
                    lot.units,
                    StringTable.ReadInternedString(135351)
                });
                lotPlacemark.Description = description;

                lotsFolder.AddFeature(lotPlacemark);

                // centroid
                var pointPlacemark = new Placemark();
                pointPlacemark.Name = lot.name;

                var point = new Point();
                // The point uses the lot's stored centroid rather than anything computed from
                // LatLons here, and uses its own constant altitude.
                point.Coordinate = new Vector(lot.centroid.lat, lot.centroid.lon, ResourceConstants.ReadDouble(90708));
                pointPlacemark.Geometry = point;
                pointPlacemark.StyleUrl = new Uri(StringTable.ReadInternedString(134404), (UriKind)ResourceConstants.ReadInt32(90716));

                pointsFolder.AddFeature(pointPlacemark);
            }

            // Serialization runs once, after every feature is attached, so Xml holds the complete
            // document.
            var serializer = new Serializer();
            serializer.Serialize(kml);

            var xml = serializer.Xml;
            // string.Equals is ordinal and case-sensitive, so only an exact extension match writes
            // plain text. Every other extension, including one differing only in case or none at
            // all, takes the zip path.
            if (string.Equals(Path.GetExtension(fileName), StringTable.ReadInternedString(24036)))
            {
                File.WriteAllText(fileName, xml);
            }
            else
            {
                var byteArray = Encoding.UTF8.GetBytes(xml);
                // A new MemoryStream over the bytes starts at position zero, so CopyTo later
                // copies the whole text.
                var kmlStream = new MemoryStream(byteArray);

                // FileMode.Create overwrites any existing file. The entry stream closes before the
                // archive is disposed, and the archive finishes writing the zip when it is
                // disposed, so the file is complete only after both using blocks end.
                using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
                using (ZipArchive archive = new ZipArchive(fileStream, ZipArchiveMode.Create))
                {
                    var entry = archive.CreateEntry(StringTable.ReadInternedString(135404));
                    using (Stream entryStream = entry.Open())
                    {
                        kmlStream.CopyTo(entryStream);
                    }
                }
            }
            // The viewer path is resolved before the question is shown, whether or not the user
            // then answers yes.
            var viewerPath = FindFirstExistingPath();
            var result = MessageBox.Show(StringTable.ReadInternedString(56844), StringTable.ReadInternedString(56935), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                try
                {
                    // The file name is wrapped on both sides by the same string table value to
                    // form the argument. Any exception thrown while starting the process is caught
                    // and shown in an error box with its message, rather than propagating to the
                    // caller.
                    Process.Start(viewerPath, string.Concat(StringTable.ReadInternedString(31558), fileName, StringTable.ReadInternedString(31558)));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Concat(StringTable.ReadInternedString(57946), ex.Message), StringTable.ReadInternedString(55286), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
