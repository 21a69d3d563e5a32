/*
 * Turns drawing data into KML files and reads the active drawing's coordinate system from a stored
 * record. A writer is bound to one output path. Each Append call stores its input in fields and
 * then rewrites that whole file, so the file reflects everything held on the instance so far.
 * Feature appends share writeXMLfile, which writes common styles and then one folder per non-null
 * collection. The two image appends each replace the same file with a single ground overlay
 * document. Coordinates are written with the invariant culture, so decimals use a dot.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;

using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace CYLAVIO.Models.KML {
 /// <summary>
 /// File write object for KML
 /// </summary>
 public class KMLWriter {
  /// <summary>
  /// Directory of the executing assembly, worked out once when the type is first used. Both icon
  /// paths below are built from it, so the Resources\Images folder is expected next to the
  /// assembly.
  /// </summary>
  public static string executablePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
  /// <summary>
  /// Icon for the noDrawStyle point style; writeXMLfile puts it into the KML as an absolute file
  /// path.
  /// </summary>
  public static string transparentPointImage = System.IO.Path.Combine(executablePath, @"Resources\Images\transparent-point.png");
  public static string defaultPointImage = System.IO.Path.Combine(executablePath, @"Resources\Images\default-point.png");

  /// <summary>
  /// Get the Document's Projection (i.e. Coordinate System)
  /// </summary>
  /// <returns>The projection of the loaded map file</returns>
  public static Projection getDocProjection() {
   // The coordinate system record is read from whichever drawing is active at call time, not from
   // a drawing passed in.
   Document doc = Application.DocumentManager.MdiActiveDocument;
   Database db = doc.Database;
   Editor ed = doc.Editor;
   Projection srs = null;

   // Looks the record up by dictionary name and key. When the record is absent the method returns
   // null, so callers must handle a drawing with no stored coordinate system.
   ResultBuffer rb_MapInfo = doc.GetXrecord(Constants.kMapinfo, Constants.PGSPData);
   if (rb_MapInfo == null) {
    return srs;
   }
   TypedValue[] dbxData = rb_MapInfo.AsArray();
   // The record must hold at least four values, because slot 3 is read without a length check; a
   // shorter record throws here instead of returning null.
   string sSrsWkt = Convert.ToString(dbxData[3].Value);
   // Stored strings may carry a terminating null character. Splitting on it and keeping part 0
   // drops the terminator and anything after it, so "PROJCS[...]\0" becomes "PROJCS[...]".
   string[] lslData1 = sSrsWkt.Split(Constants.kNull);
   string wkt = Convert.ToString(lslData1[0]);
   UnitLANNODEX lannodex;
   // Unit data exists only when the record has both unit values: slot 4 holds the unit name
   // and slot 5 holds its numeric factor.
   if (dbxData.Length > 5) {
    string WktUnits = Convert.ToString(dbxData[4].Value);
    string[] lslData2 = WktUnits.Split(Constants.kNull);
    string unitString = Convert.ToString(lslData2[0]);
    string unitValue = Convert.ToString(dbxData[5].Value);
    string[] lslData3 = unitValue.Split(Constants.kNull);
    // The factor is parsed with the current culture and without a guard, so a value that is not
    // numeric throws FormatException.
    double uSet = Double.Parse(Convert.ToString(lslData3[0]));
    lannodex = new UnitLANNODEX(unitString, uSet);
   } else {
    // A record without unit slots defaults to metres with a factor of 1.0.
    lannodex = new UnitLANNODEX("m", 1.0);
   }
   // The returned projection is built from the WKT string alone, parsed by the shared
   // BlockExporter instance.
   srs = Singletons.BlockExporter.ParseProjection(wkt);
   return srs;
  }

  // The separators, flags and style ids this writer names, and the drawing's CRS record
  // (CYLAVIO.Constants.Dictionary) it reads the WKT from.
  private static class Constants {
   public const string kComma = ",";
   public const string kZero = "0";
   public const string kOne = "1";
   /// <summary>
   /// Terminator character used to split the strings stored in the record.
   /// </summary>
   public const char kNull = '\0';
   public const string kMapinfo = CYLAVIO.Constants.Dictionary.Name;
   public const string PGSPData = CYLAVIO.Constants.Dictionary.Key;
   /// <summary>
   /// These style references start with '#' because a KML styleUrl points to a Style id in the same
   /// document. They match the ids noDrawStyle and noPolyStyle that writeXMLfile writes.
   /// </summary>
   public const string PointStyle_noDraw = "#noDrawStyle";
   public const string PolyonStyle_noPoly = "#noPolyStyle";
  }

  /// <summary>
  /// Output path. Every write method opens it with XmlWriter.Create, which replaces any existing
  /// file.
  /// </summary>
  private string filePath;
  /// <summary>
  /// Feature collections walked by writeXMLfile. A collection left null gets no folder at all,
  /// while an empty list still produces an empty folder.
  /// </summary>
  private List<KMLPoint> pnts;
  private List<KMLLine> lines;
  private List<KMLPoly> polys;
  private List<KMLText> txts;
  private List<KMLHatch> hatches;
  private List<KMLLot> lots;
  /// <summary>
  /// Each image field is read only by its own write method.
  /// </summary>
  private KmlImage image;
  private KmlImageNew NewImage;
  /// <summary>
  /// Each entry holds an id, a KML colour and whether polygons using the style are filled. Each
  /// entry becomes one Style with a LineStyle and a PolyStyle.
  /// </summary>
  private List<(string Color_ID, string Color_Value, bool IsFilled)> colorStyles;
  /// <summary>
  /// Each entry becomes one Style whose LabelStyle carries the given colour.
  /// </summary>
  private List<(string Color_ID, string Color_Value)> LabelStyles;

  /// <summary>
  /// Create a KML writer for the given file
  /// </summary>
  /// <param name="filePath">Path of the KML file to write</param>
  public KMLWriter(string filePath) {
   // Only stores the path; nothing is written until an Append call.
   this.filePath = filePath;
  }

  /// <summary>
  /// Write to KML for the point
  /// </summary>
  /// <param name="pnt">Write the point to KML format</param>
  public void Append(KMLPoint pnt) {
   // The first single point creates the list; later points are added to it. Each call rewrites the
   // whole file, so appending n points one at a time writes the file n times.
   if (this.pnts == null) {
    this.pnts = new List<KMLPoint>();
   }
   this.pnts.Add(pnt);
   this.writeXMLfile();
  }

  /// <summary>
  /// Write to KML for a list of points
  /// </summary>
  /// <param name="pnts">Write a list of points to KML format</param>
  public void Append(List<KMLPoint> pnts) {
   // Replaces any points held so far with the caller's list object itself. A later
   // Append(KMLPoint) therefore adds into that same list.
   this.pnts = pnts;
   this.writeXMLfile();
  }

  /// <summary>
  /// Write to KML for the line
  /// </summary>
  /// <param name="line">Write the line to KML format</param>
  public void Append(KMLLine line) {
   if (this.lines == null) {
    this.lines = new List<KMLLine>();
   }
   this.lines.Add(line);
   this.writeXMLfile();
  }

  /// <summary>
  /// Write to KML for a list of lines
  /// </summary>
  /// <param name="lines">Write a list of lines to KML format</param>
  public void Append(List<KMLLine> lines) {
   // As with points, the caller's list replaces the earlier lines and is written together with
   // every other collection held.
   this.lines = lines;
   this.writeXMLfile();
  }

  /// <summary>
  /// Write to KML for the polygon
  /// </summary>
  /// <param name="pl">Write the polygon to KML format</param>
  public void Append(KMLPoly pl) {
   if (this.polys == null) {
    this.polys = new List<KMLPoly>();
   }
   this.polys.Add(pl);
   this.writeXMLfile();
  }

  /// <summary>
  /// Write to KML for a list of polygons
  /// </summary>
  /// <param name="pls">Write a list of polygon to KML format</param>
  public void Append(List<KMLPoly> pls) {
   this.polys = pls;
   this.writeXMLfile();
  }

  /// <summary>
  /// Write to KML for a list lots
  /// </summary>
  /// <param name="lots">Write a list of lot polygons to the KML format</param>
  public void Append(List<KMLLot> lots) {
   // Lots can only be set as a whole list. The seven-list Append leaves them untouched, so lots
   // set here stay in later writes.
   this.lots = lots;
   this.writeXMLfile();
  }

  /// <summary>
  /// Write to KML for the image
  /// </summary>
  /// <param name="im">Write the image to KML format</param>
  public void Append(KmlImage im) {
   // Writes a standalone overlay document to the same path, replacing any feature KML written
   // before. A later feature Append replaces it in turn.
   this.image = im;
   this.writeImageXMLfile();
  }

  public void Append(KmlImageNew im) {
   // Same as the image Append above, but for an overlay placed by four corners.
   this.NewImage = im;
   this.writeNewImageXMLfile();
  }

  /// <summary>
  /// Write to KML for the given details
  /// </summary>
  /// <param name="pnts">KML Point details</param>
  /// <param name="lines">KML Line details</param>
  /// <param name="pls">KML Polygon details</param>
  /// <param name="txts">KML text preview/template details</param>
  /// <param name="hatches">KML hatch details</param>
  /// <param name="cls">Color styles</param>
  /// <param name="lblStyles">Label styles</param>
  public void Append(List<KMLPoint> pnts, List<KMLLine> lines, List<KMLPoly> pls, List<KMLText> txts, List<KMLHatch> hatches, List<(string, string, bool)> cls, List<(string, string)> lblStyles) {
   // Every listed field is replaced, even with null, and a null collection drops its folder from
   // the output. Lots keep whatever value they had before.
   this.pnts = pnts;
   this.lines = lines;
   this.polys = pls;
   this.txts = txts;
   this.hatches = hatches;
   this.colorStyles = cls;
   this.LabelStyles = lblStyles;
   this.writeXMLfile();
  }

  /// <summary>
  /// Writes one GroundOverlay for the image, bounded by its west, east, north and south values. The
  /// same four bounds are written three times: in a Document-level Region, in the overlay's
  /// LatLonBox, and in an overlay Region with level of detail.
  /// </summary>
  public void writeImageXMLfile() {
   XNamespace xmlns = "http://www.opengis.net/kml/2.2";
   // No settings are passed, so the output is not indented.
   XmlWriter xtw = XmlWriter.Create(this.filePath);
   try {
    // Start XML doc
    xtw.WriteStartDocument();
    xtw.WriteStartElement("kml", xmlns.NamespaceName);
    // Declares the gx prefix on the root element; the gx altitudeMode element below takes its
    // namespace from this declaration.
    xtw.WriteAttributeString("xmlns", "gx", null, "http://www.google.com/kml/ext/2.2");
    xtw.WriteAttributeString("xmlns", "kml", null, xmlns.NamespaceName);
    xtw.WriteAttributeString("xmlns", "atom", null, "http://www.w3.org/2005/Atom");
    xtw.WriteStartElement("Document", null);
    xtw.WriteElementString("name", System.IO.Path.GetFileName(this.filePath));

    // Region of the image
    xtw.WriteStartElement("Region", null);
    xtw.WriteStartElement("LatLonAltBox", null);
    double left = this.image.west;
    // The invariant culture keeps '.' as the decimal separator. For example, -33.85 stays "-33.85"
    // even under a culture that uses commas.
    xtw.WriteElementString("west", Convert.ToString(left, CultureInfo.InvariantCulture));
    double right = this.image.east;
    xtw.WriteElementString("east", Convert.ToString(right, CultureInfo.InvariantCulture));
    double top = this.image.north;
    xtw.WriteElementString("north", Convert.ToString(top, CultureInfo.InvariantCulture));
    double bottom = this.image.south;
    xtw.WriteElementString("south", Convert.ToString(bottom, CultureInfo.InvariantCulture));
    xtw.WriteEndElement();                         // LatLonAltBox
    xtw.WriteEndElement();                         // Region

    // GroundOverlay
    xtw.WriteStartElement("GroundOverlay", null);                            //overlay

    xtw.WriteElementString("name", System.IO.Path.GetFileName(this.image.imageName));
    // clampToSeaFloor is a gx extension value, so it goes in the gx-prefixed element rather than
    // the plain altitudeMode.
    xtw.WriteStartElement("gx", "altitudeMode", null);
    xtw.WriteString("clampToSeaFloor");
    xtw.WriteEndElement();

    // Icon part
    xtw.WriteStartElement("Icon", null);
    // GetFullPath makes a relative image name absolute against the current working directory, so
    // the href holds a local file path.
    xtw.WriteElementString("href", System.IO.Path.GetFullPath(this.image.imageName));
    xtw.WriteEndElement();                        //Icon

    // LatLonBox part
    xtw.WriteStartElement("LatLonBox", null);
    xtw.WriteElementString("west", Convert.ToString(left, CultureInfo.InvariantCulture));
    xtw.WriteElementString("east", Convert.ToString(right, CultureInfo.InvariantCulture));
    xtw.WriteElementString("north", Convert.ToString(top, CultureInfo.InvariantCulture));
    xtw.WriteElementString("south", Convert.ToString(bottom, CultureInfo.InvariantCulture));
    xtw.WriteEndElement();                         // LatLonBox tag's end

    // Region with level of detail
    xtw.WriteStartElement("Region", null);
    xtw.WriteStartElement("LatLonAltBox", null);
    xtw.WriteElementString("west", Convert.ToString(left, CultureInfo.InvariantCulture));
    xtw.WriteElementString("east", Convert.ToString(right, CultureInfo.InvariantCulture));
    xtw.WriteElementString("north", Convert.ToString(top, CultureInfo.InvariantCulture));
    xtw.WriteElementString("south", Convert.ToString(bottom, CultureInfo.InvariantCulture));
    xtw.WriteEndElement();                         // LatLonAltBox
    // With this Lod the overlay is drawn once its region covers at least 128 pixels on screen. A
    // maxLodPixels of -1 means there is no upper limit.
    xtw.WriteStartElement("Lod", null);
    xtw.WriteElementString("minLodPixels", "128");
    xtw.WriteElementString("maxLodPixels", "-1");
    xtw.WriteEndElement();                         // Lod
    xtw.WriteEndElement();                         // Region

    xtw.WriteEndElement();                              //GroundOverlay

    xtw.WriteEndElement();                              //Document
    xtw.WriteEndElement();                              //kml
    xtw.WriteEndDocument();
    // The Close in finally also runs when a write throws, so the file handle is released either
    // way.
    xtw.Flush();
   } finally {
    if (xtw != null) {
     xtw.Close();
    }
   }
  }

  /// <summary>
  /// Writes the image as a four-corner ground overlay nested inside Basemaps and New Basemap
  /// folders, with indented output.
  /// </summary>
  public void writeNewImageXMLfile() {
   XNamespace xmlns = "http://www.opengis.net/kml/2.2";
   string name = this.filePath;
   XmlWriterSettings settings = new XmlWriterSettings();
   settings.Indent = true;
   XmlWriter xtw = XmlWriter.Create(name, settings);
   try {
    // Start XML doc
    xtw.WriteStartDocument();
    xtw.WriteStartElement("kml", xmlns.NamespaceName);
    // Only the gx prefix is declared here. The plain KML elements use the default namespace set on
    // the root.
    xtw.WriteAttributeString("xmlns", "gx", null, "http://www.google.com/kml/ext/2.2");
    xtw.WriteStartElement("Document", null);

    //Folder tags
    xtw.WriteStartElement("Folder", null);
    xtw.WriteElementString("name", "Basemaps");
    xtw.WriteStartElement("Folder", null);
    xtw.WriteElementString("name", "New Basemap");

    // GroundOverlay
    xtw.WriteStartElement("GroundOverlay", null);                            //overlay
    xtw.WriteElementString("altitudeMode", "clampToGround");

    // Icon part
    xtw.WriteStartElement("Icon", null);
    // The href is the image name exactly as given, not expanded to a full path as in
    // writeImageXMLfile. A relative name is therefore resolved relative to the KML file's
    // location.
    xtw.WriteElementString("href", this.NewImage.imageName);
    xtw.WriteEndElement();                        //Icon

    xtw.WriteElementString("name", System.IO.Path.GetFileName(this.NewImage.imageName));

    xtw.WriteStartElement("gx", "LatLonQuad", null);
    // gx:LatLonQuad takes four lon,lat pairs separated by spaces. KML reads them as corners going
    // counter-clockwise from the lower-left, so Corner1 to Corner4 must be supplied in that order.
    // For example, Corner1 at lon 151.2, lat -33.9 contributes "151.2,-33.9".
    string Coordinates = string.Join(" ", new string[] {
     this.NewImage.Corner1.lon.ToString(CultureInfo.InvariantCulture) + Constants.kComma + this.NewImage.Corner1.lat.ToString(CultureInfo.InvariantCulture),
     this.NewImage.Corner2.lon.ToString(CultureInfo.InvariantCulture) + Constants.kComma + this.NewImage.Corner2.lat.ToString(CultureInfo.InvariantCulture),
     this.NewImage.Corner3.lon.ToString(CultureInfo.InvariantCulture) + Constants.kComma + this.NewImage.Corner3.lat.ToString(CultureInfo.InvariantCulture),
     this.NewImage.Corner4.lon.ToString(CultureInfo.InvariantCulture) + Constants.kComma + this.NewImage.Corner4.lat.ToString(CultureInfo.InvariantCulture)
    });
    xtw.WriteElementString("coordinates", Coordinates);
    xtw.WriteEndElement();                              //LatLonQuad

    xtw.WriteEndElement();                              //GroundOverlay

    xtw.WriteEndElement();                              //Folder
    xtw.WriteEndElement();                              //Folder

    xtw.WriteEndElement();                              //Document
    // WriteEndDocument closes the kml root, which is still open at this point. The Close in
    // finally flushes the writer.
    xtw.WriteEndDocument();
   } finally {
    if (xtw != null) {
     xtw.Close();
    }
   }
  }

  /// <summary>
  /// <para>Write to KML file for the available collections of Points, Text, Lines, Polygons, Hatches, Lots</para>
  /// </summary>
  public void writeXMLfile() {
   ProgressMeter pm = new ProgressMeter();
   // The meter limit is the sum of the counts of the summed collections that are non-null, with a
   // null one counting as zero. For example, 10 points and 5 lines give a limit of 15.
   pm.SetLimit((this.lots != null ? this.lots.Count : 0) + (this.pnts != null ? this.pnts.Count : 0) + (this.txts != null ? this.txts.Count : 0) + (this.lines != null ? this.lines.Count : 0) + (this.polys != null ? this.polys.Count : 0));
   pm.Start("Writing KML...");

   XmlWriter xtw = XmlWriter.Create(this.filePath);
   try {
    xtw.WriteStartDocument();
    xtw.WriteStartElement("kml", "http://www.opengis.net/kml/2.2");
    xtw.WriteAttributeString("xmlns", "gx", null, "http://www.google.com/kml/ext/2.2");
    xtw.WriteAttributeString("xmlns", "kml", null, "http://www.opengis.net/kml/2.2");
    xtw.WriteAttributeString("xmlns", "atom", null, "http://www.w3.org/2005/Atom");
    xtw.WriteStartElement("Document", null);

    //Style for point
    xtw.WriteStartElement("Style", null);
    xtw.WriteAttributeString(null, "id", null, "noDrawStyle");
    xtw.WriteStartElement("IconStyle", null);
    xtw.WriteStartElement("Icon", null);
    xtw.WriteElementString("href", System.IO.Path.GetFullPath(transparentPointImage));
    xtw.WriteEndElement();
    xtw.WriteEndElement();
    xtw.WriteEndElement();

    xtw.WriteStartElement("Style", null);
    xtw.WriteAttributeString(null, "id", null, "drawStyle");
    xtw.WriteStartElement("IconStyle", null);
    xtw.WriteStartElement("Icon", null);
    xtw.WriteElementString("href", System.IO.Path.GetFullPath(defaultPointImage));
    xtw.WriteEndElement();
    xtw.WriteEndElement();
    xtw.WriteEndElement();

    //Build styles from the colors made for the labels
    if (this.colorStyles != null) {
     // Line width 0 keeps edge lines from being drawn, and fill follows IsFilled as "1" or "0".
     // Colour strings pass through unchanged, so they must already be KML aabbggrr hex.
     foreach ((string Color_ID, string Color_Value, bool IsFilled) in this.colorStyles) {
      xtw.WriteStartElement("Style", null);
      xtw.WriteAttributeString(null, "id", null, Color_ID);
      xtw.WriteStartElement("LineStyle", null);
      xtw.WriteElementString("color", Color_Value);
      xtw.WriteElementString("width", Constants.kZero);
      xtw.WriteEndElement();
      xtw.WriteStartElement("PolyStyle", null);
      xtw.WriteElementString("color", Color_Value);
      xtw.WriteElementString("fill", IsFilled ? Constants.kOne : Constants.kZero);
      xtw.WriteElementString("outline", Constants.kZero);
      xtw.WriteEndElement();
      xtw.WriteEndElement();
     }
    }
    if (this.LabelStyles != null) {
     // Each label style gets an IconStyle whose Icon has no href, plus the given label colour. Ids
     // from this list and from colorStyles are what the item.styleName values below are expected
     // to name; duplicate ids are written as they are.
     foreach ((string Color_ID, string Color_Value) in this.LabelStyles) {
      xtw.WriteStartElement("Style", null);
      xtw.WriteAttributeString(null, "id", null, Color_ID);
      xtw.WriteStartElement("IconStyle", null);
      xtw.WriteStartElement("Icon", null);
      xtw.WriteEndElement();
      xtw.WriteEndElement();
      xtw.WriteStartElement("LabelStyle", null);
      xtw.WriteElementString("color", Color_Value);
      xtw.WriteEndElement();
      xtw.WriteEndElement();
     }
    }

    //Screen overlay
    xtw.WriteStartElement("ScreenOverlay", null);
    xtw.WriteElementString("name", "Overlay");
    xtw.WriteStartElement("Icon", null);
    xtw.WriteElementString("href", "overlay.png");
    xtw.WriteEndElement();
    xtw.WriteStartElement("overlayXY", null);
    xtw.WriteAttributeString(null, "x", null, Constants.kOne);
    xtw.WriteAttributeString(null, "y", null, Constants.kZero);
    xtw.WriteAttributeString(null, "xunits", null, "fraction");
    xtw.WriteAttributeString(null, "yunits", null, "fraction");
    xtw.WriteEndElement();
    xtw.WriteStartElement("screenXY", null);
    xtw.WriteAttributeString(null, "x", null, "0.98");
    xtw.WriteAttributeString(null, "y", null, "0.02");
    xtw.WriteAttributeString(null, "xunits", null, "fraction");
    xtw.WriteAttributeString(null, "yunits", null, "fraction");
    xtw.WriteEndElement();
    xtw.WriteEndElement();

    //Style map for polygons
    xtw.WriteStartElement("StyleMap", null);
    xtw.WriteAttributeString(null, "id", null, "polyStyleMap");
    xtw.WriteStartElement("Pair", null);
    xtw.WriteElementString("key", "normal");
    xtw.WriteElementString("styleUrl", "#polyStyle");
    xtw.WriteEndElement();
    xtw.WriteStartElement("Pair", null);
    xtw.WriteElementString("key", "highlight");
    xtw.WriteElementString("styleUrl", "#noPolyStyle");
    xtw.WriteEndElement();
    xtw.WriteEndElement();

    //Style for polygons
    xtw.WriteStartElement("Style", null);
    // KML colours are aabbggrr hex, so the first two digits of each colour string are the alpha
    // value.
    xtw.WriteAttributeString(null, "id", null, "polyStyle");
    xtw.WriteStartElement("LabelStyle", null);
    xtw.WriteElementString("color", "ffFFFFFF");
    xtw.WriteEndElement();
    xtw.WriteStartElement("LineStyle", null);
    xtw.WriteElementString("color", "ffFF00FF");
    xtw.WriteEndElement();
    xtw.WriteStartElement("PolyStyle", null);
    xtw.WriteElementString("fill", Constants.kOne);
    xtw.WriteEndElement();
    xtw.WriteEndElement();

    xtw.WriteStartElement("Style", null);
    xtw.WriteAttributeString(null, "id", null, "noPolyStyle");
    xtw.WriteStartElement("LabelStyle", null);
    xtw.WriteElementString("color", "00FFFFFF");
    xtw.WriteEndElement();
    xtw.WriteStartElement("LineStyle", null);
    xtw.WriteElementString("color", "ddFFFFFF");
    xtw.WriteEndElement();
    xtw.WriteStartElement("PolyStyle", null);
    xtw.WriteElementString("fill", Constants.kZero);
    xtw.WriteElementString("color", "ddFFFFFF");
    xtw.WriteEndElement();
    xtw.WriteEndElement();


    // Every point placemark uses noDrawStyle, so only its name shows. Coordinates go out as X,Y,Z
    // in KML's lon,lat,alt order, so X must already be the longitude; for example, (151.2, -33.9,
    // 0) gives "151.2,-33.9,0".
    if (this.pnts != null) {
     xtw.WriteStartElement("Folder", null);
     xtw.WriteElementString("name", "HighPointLabels");
     foreach (KMLPoint item in this.pnts) {
      xtw.WriteStartElement("Placemark", null);
      xtw.WriteElementString("name", item.name);
      xtw.WriteElementString("styleUrl", Constants.PointStyle_noDraw);      //StyleUrl end
      xtw.WriteStartElement("Point", null);
      xtw.WriteElementString("coordinates", item.p.X.ToString(CultureInfo.InvariantCulture) + Constants.kComma + item.p.Y.ToString(CultureInfo.InvariantCulture) + Constants.kComma + item.p.Z.ToString(CultureInfo.InvariantCulture));
      xtw.WriteEndElement();                        //geometry point end
      xtw.WriteEndElement();                        //placemark end
      // MeterProgress advances the bar once per item. DoEvents lets the UI handle pending
      // messages, so it repaints during a long write.
      pm.MeterProgress();
      System.Windows.Forms.Application.DoEvents();
     }
     xtw.WriteEndElement();            //folder end
    }

    if (this.txts != null) {
     xtw.WriteStartElement("Folder", null);
     xtw.WriteElementString("name", "Message");
     foreach (KMLText item in this.txts) {
      xtw.WriteStartElement("Placemark", null);
      xtw.WriteElementString("name", item.name);
      // The '#' prefix makes styleName refer to a Style id written earlier in this document.
      xtw.WriteElementString("styleUrl", "#" + item.styleName);
      xtw.WriteStartElement("Point", null);
      xtw.WriteElementString("coordinates", item.Position.X.ToString(CultureInfo.InvariantCulture) + Constants.kComma + item.Position.Y.ToString(CultureInfo.InvariantCulture) + Constants.kComma + item.Position.Z.ToString(CultureInfo.InvariantCulture));
      xtw.WriteEndElement();
      xtw.WriteEndElement();
      pm.MeterProgress();
      System.Windows.Forms.Application.DoEvents();
     }
     xtw.WriteEndElement();
    }

    if (this.lines != null) {
     xtw.WriteStartElement("Folder", null);
     xtw.WriteElementString("name", "Center Lines");
     foreach (KMLLine item in this.lines) {
      xtw.WriteStartElement("Placemark", null);
      // The name is left empty and the item's name goes into the description instead, so no label
      // text is attached to the line itself.
      xtw.WriteElementString("name", String.Empty);
      xtw.WriteElementString("description", item.name);
      xtw.WriteElementString("styleUrl", "#" + item.styleName);        //StyleUrl end
      xtw.WriteStartElement("LineString", null);
      string strCoordinates = String.Empty;
      // Each point is appended as "x,y,z " with a trailing space. For example, points (1,2,0) and
      // (3,4,0) give "1,2,0 3,4,0 ". A line with no points writes an empty coordinates element.
      foreach (Point3d pt in item.pnts) {
       string[] strCoordinatesArray = new string[] { strCoordinates, pt.X.ToString(CultureInfo.InvariantCulture), Constants.kComma, pt.Y.ToString(CultureInfo.InvariantCulture), Constants.kComma, pt.Z.ToString(CultureInfo.InvariantCulture), " " };
       strCoordinates = String.Concat(strCoordinatesArray);
      }
      xtw.WriteElementString("coordinates", strCoordinates);        //Path tag
      xtw.WriteEndElement();                        //LineString end
      xtw.WriteEndElement();                        //Placemark end
      pm.MeterProgress();
      System.Windows.Forms.Application.DoEvents();
     }
     xtw.WriteEndElement();                            //folder end   
    }

    if (this.polys != null) {
     xtw.WriteStartElement("Folder", null);
     xtw.WriteElementString("name", "P L O T S");
     foreach (KMLPoly item in this.polys) {
      xtw.WriteStartElement("Placemark", null);
      xtw.WriteElementString("name", String.Empty);
      xtw.WriteElementString("description", item.name);
      xtw.WriteElementString("styleUrl", "#" + item.styleName);      //StyleUrl end
      xtw.WriteStartElement("Polygon", null);
      xtw.WriteStartElement("outerBoundaryIs", null);
      xtw.WriteStartElement("LinearRing", null);
      // KML expects a LinearRing whose last coordinate repeats the first. Points are written
      // exactly as supplied, so item.pnts must already be closed.
      string strCoordinates = String.Empty;
      foreach (Point3d properties in item.pnts) {
       string[] strCoordinatesArray = new string[] { strCoordinates, properties.X.ToString(CultureInfo.InvariantCulture), Constants.kComma, properties.Y.ToString(CultureInfo.InvariantCulture), Constants.kComma, properties.Z.ToString(CultureInfo.InvariantCulture), " " };
       strCoordinates = String.Concat(strCoordinatesArray);
      }
      xtw.WriteElementString("coordinates", strCoordinates);      //LinearRing tag is coordinates
      xtw.WriteEndElement();                        //LinearRing end
      xtw.WriteEndElement();                        //outerBoundaryIs end
      xtw.WriteEndElement();                        //Polygon end            
      xtw.WriteEndElement();                        //Placemark end
      pm.MeterProgress();
      System.Windows.Forms.Application.DoEvents();
     }
     xtw.WriteEndElement();                            //folder end      
    }

    // Hatches are written the same way as polygons, in their own folder.
    if (this.hatches != null) {
     xtw.WriteStartElement("Folder", null);
     xtw.WriteElementString("name", "Other Hatches");
     foreach (KMLHatch item in this.hatches) {
      xtw.WriteStartElement("Placemark", null);
      xtw.WriteElementString("name", String.Empty);
      xtw.WriteElementString("description", item.name);
      xtw.WriteElementString("styleUrl", "#" + item.styleName);
      xtw.WriteStartElement("Polygon", null);
      xtw.WriteStartElement("outerBoundaryIs", null);
      xtw.WriteStartElement("LinearRing", null);
      string strCoordinates = String.Empty;
      foreach (Point3d properties in item.pnts) {
       string[] strCoordinatesArray = new string[] { strCoordinates, properties.X.ToString(CultureInfo.InvariantCulture), Constants.kComma, properties.Y.ToString(CultureInfo.InvariantCulture), Constants.kComma, properties.Z.ToString(CultureInfo.InvariantCulture), " " };
       strCoordinates = String.Concat(strCoordinatesArray);
      }
      xtw.WriteElementString("coordinates", strCoordinates);      //LinearRing tag is coordinates
      xtw.WriteEndElement();                        //LinearRing end
      xtw.WriteEndElement();                        //outerBoundaryIs end
      xtw.WriteEndElement();                        //Polygon end            
      xtw.WriteEndElement();                        //Placemark end
      pm.MeterProgress();
      System.Windows.Forms.Application.DoEvents();
     }
     xtw.WriteEndElement();                            //folder end      
    }

    //Append the lots as seperate folder through writing the xml tag
    if (this.lots != null) {
     xtw.WriteStartElement("Folder", null);
     xtw.WriteElementString("name", "L O T S");

     foreach (KMLLot item in this.lots) {
      xtw.WriteStartElement("Placemark", null);
      // Lots ignore any per-item style and all use noPolyStyle.
      xtw.WriteElementString("styleUrl", Constants.PolyonStyle_noPoly);
      // The description is HTML: the writer escapes the angle brackets, and a KML viewer decodes
      // them back. The area is rounded to two places using Math.Round's default to-even midpoint
      // rule and formatted with the current culture. For example, lot "7" with area 1234.567 and
      // units "m2" gives "<b>Lot 7</b><br/>Area: 1234.57 m2".
      xtw.WriteElementString("description", String.Concat(new string[] { "<b>Lot ", item.name, "</b><br/>Area: ", Math.Round(item.area, 2).ToString(), " ", item.units, String.Empty }));
      xtw.WriteStartElement("Polygon", null);
      xtw.WriteStartElement("outerBoundaryIs", null);
      xtw.WriteStartElement("LinearRing", null);
      string strCoordinates = String.Empty;
      foreach (Point3d properties in item.pnts) {
       string[] strCoordinatesArray = new string[] { strCoordinates, properties.X.ToString(CultureInfo.InvariantCulture), Constants.kComma, properties.Y.ToString(CultureInfo.InvariantCulture), Constants.kComma, properties.Z.ToString(CultureInfo.InvariantCulture), " " };
       strCoordinates = String.Concat(strCoordinatesArray);
      }
      xtw.WriteElementString("coordinates", strCoordinates);      //LinearRing tag is coordinates
      xtw.WriteEndElement();                        //LinearRing end
      xtw.WriteEndElement();                        //outerBoundaryIs end
      xtw.WriteEndElement();                        //Polygon end            
      xtw.WriteEndElement();                        //Placemark end
     }

     xtw.WriteEndElement();                                     //folder end      
    }

    xtw.WriteEndElement();                        //Document end
    xtw.WriteEndElement();                        //kml end

    xtw.WriteEndDocument();
    xtw.Flush();
   } finally {
    // Close runs in finally, so the file is released even when a write throws.
    if (xtw != null) {
     xtw.Close();
    }
   }
   // The meter is stopped only after the file has been closed.
   pm.Stop();
  }
 }

}
