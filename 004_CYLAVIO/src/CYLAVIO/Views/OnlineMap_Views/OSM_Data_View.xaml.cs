/*
 * Lets the user pick OpenStreetMap feature layers for a latitude/longitude extent, downloads them
 * with an Overpass query and draws them into the drawing. btnImport_Click copies the checkbox
 * states into the Import properties and starts a BackgroundWorker. Worker_DoWork builds the query
 * from those flags and the extent stored by the constructor, fetches JSON and passes it to
 * DecodeAPIResponse, which projects nodes with prj and lannodex and groups ways into polylines per
 * layer. Worker_RunWorkerCompleted then draws each group on its own layer and closes the dialog,
 * or shows the error text.
 */
using Newtonsoft.Json.Linq;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;
using CYLAVIO.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Windows;
using Teigha.Geometry;

namespace CYLAVIO.Views.OnlineMap_Views
{
    /// <summary>
    /// Interaction logic for OSM_Data_View.xaml
    /// </summary>
    public partial class OSM_Data_View : Window
    {
        /// <summary>
        /// The layer flags are written only in btnImport_Click, before RunWorkerAsync, and the
        /// worker reads them afterwards to build the query.
        /// </summary>
        public bool ImportHighways { get; private set; } = false;
        public bool ImportBuildings { get; private set; } = false;
        public bool ImportWaterways { get; private set; } = false;
        public bool ImportParks { get; private set; } = false;
        public bool ImportLabels { get; private set; } = false;
        /// <summary>
        /// Updated only when labels are ticked.
        /// </summary>
        public double LabelTextHeight { get; private set; } = 0;
        /// <summary>
        /// The extent is stored by the constructor and used only to build the bbox string for the
        /// query.
        /// </summary>
        public double minLat { get; private set; } = 0;
        public double maxLat { get; private set; } = 0;
        public double minLon { get; private set; } = 0;
        public double maxLon { get; private set; } = 0;
        /// <summary>
        /// prj and lannodex are used by DecodeAPIResponse to turn every node's latitude and
        /// longitude into drawing X and Y.
        /// </summary>
        public Projection prj { get; private set; } = null;
        public UnitLANNODEX lannodex { get; private set; } = default(UnitLANNODEX);
        /// <summary>
        /// The extent is in decimal degrees. prj and lannodex are used to project every node into
        /// drawing units.
        /// </summary>
        public OSM_Data_View(double minLat, double minLon, double maxLat, double maxLon, Projection prj, UnitLANNODEX lannodex)
        {
            InitializeComponent();

            this.minLat = minLat;
            this.minLon = minLon;
            this.maxLat = maxLat;
            this.maxLon = maxLon;
            this.prj = prj;
            this.lannodex = lannodex;
        }

        private void chkLabels_Checked(object sender, RoutedEventArgs e)
        {
            labelsPanel.Visibility = Visibility.Visible;
        }

        private void chkLabels_Unchecked(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the panel's layout space, so the window does not resize when labels are
            // toggled.
            labelsPanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Import: the ticked layers and the label height are read, and the download runs on a
        /// background worker; Worker_RunWorkerCompleted draws the result.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            ImportHighways = highwaysCheckBox.IsChecked == true;
            ImportBuildings = buildingsCheckBox.IsChecked == true;
            ImportWaterways = waterwaysCheckBox.IsChecked == true;
            ImportParks = parksCheckBox.IsChecked == true;
            ImportLabels = labelsCheckBox.IsChecked == true;
            // The text is parsed with the invariant culture, so "2.5" gives 2.5, while "2,5" fails
            // and gives 0.
            if (ImportLabels) LabelTextHeight = double.TryParse(inputTextBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double h) ? h : 0;
            // Disabling the button stops a second worker from starting while one runs; the
            // completed handler enables it again.
            importButton.IsEnabled = false;
            importProgressBar.Visibility = Visibility.Visible;
            var worker = new BackgroundWorker();
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Overpass expects the box as south,west,north,east, for example
                // 51.5,-0.13,51.52,-0.1.
                var bbox = minLat.ToString(CultureInfo.InvariantCulture) + "," +
                    minLon.ToString(CultureInfo.InvariantCulture) + "," +
                    maxLat.ToString(CultureInfo.InvariantCulture) + "," +
                    maxLon.ToString(CultureInfo.InvariantCulture);

                // With only highways ticked, the query becomes
                // [out:json];(way[highway](bbox););(._;>;);out geom; where bbox is the string
                // above.
                var query = "[out:json];(";

                if (ImportHighways)
                    query += $"way[highway]({bbox});";
                if (ImportBuildings)
                    query += $"nwr[building]({bbox});";
                if (ImportWaterways)
                    query += $"nwr[waterway]({bbox});";
                if (ImportParks)
                    query += $"nwr[leisure=park]({bbox});";
                // The recursion adds the nodes of the ways, which the decoder reads as elements.
                query += ");(._;>;);out geom;";

                // EscapeDataString percent-encodes the brackets, semicolons and quotes so the
                // query survives as one URL parameter.
                var requestUrl = "https://overpass-api.de/api/interpreter?data=" + Uri.EscapeDataString(query);

                var http = new HttpClient();
                try
                {
                    // Blocking on Result is done on the worker thread, not the UI thread; a failed
                    // request throws and ends in the catch below.
                    string response = http.GetStringAsync(requestUrl).Result;
                    e.Result = DecodeAPIResponse(response);
                }

                finally
                {
                    if (http != null) http.Dispose();
                }
            }
            catch (Exception ex)
            {
                // A string result marks failure; Worker_RunWorkerCompleted tells success from
                // failure by the result's type.
                e.Result = ex.Message;
            }
        }

        private Dictionary<string, List<KMLPoly>> DecodeAPIResponse(string rawAPIResponse)
        {
            // All five lists are always created, so the later ret[key] lookups and the completed
            // handler's key checks always find their entry. "leisure" holds parks, and "Labels"
            // holds one-point entries for named nodes.
            var ret = new Dictionary<string, List<KMLPoly>>();//building, highway, waterway, Park
            ret.Add("highway", new List<KMLPoly>());
            ret.Add("building", new List<KMLPoly>());
            ret.Add("waterway", new List<KMLPoly>());
            ret.Add("leisure", new List<KMLPoly>());
            ret.Add("Labels", new List<KMLPoly>());

            var trf = new TRF(prj.TRFName);
            var jObj = JObject.Parse(rawAPIResponse);
            var points = new Dictionary<long, Point3d>();
            // Nodes are read in a first pass so that every way in the second pass can look up its
            // points by id, whatever order the elements come in.
            foreach(var element in jObj["elements"])
            {
                if (element["type"].ToString() == "node")
                {
                    // points.Add throws on a repeated node id, and the exception ends as the error
                    // message in Worker_DoWork.
                    var id = long.Parse(element["id"].ToString());
                    var lat = (double)element["lat"];
                    var lon = (double)element["lon"];
                    var latlon = new LatLon(lat, lon);
                    var xy = prj.FromGeodetic(trf, latlon, lannodex);
                    var pnt = new Point3d(xy.X, xy.Y, 0);
                    points.Add(id, pnt);//add node to dictonary to be used when creating polygons

                    // Only nodes with a name tag become labels, placed at the node's projected
                    // position.
                    if (element["tags"] is JObject)
                    {
                        var pnt_tags = element["tags"];
                        if (pnt_tags["name"] != null)
                        {
                            var label = pnt_tags["name"].ToString();

                            //add label to ret dict with pnt as location 
                            var kmlPoly_lbl = ret["Labels"];

                            var pnt_lbl = new List<Point3d>();
                            pnt_lbl.Add(pnt);

                            var kml_lbl = new KMLPoly(pnt_lbl);
                            kml_lbl.name = label;
                            kmlPoly_lbl.Add(kml_lbl);
                        }

                    }

                    
                }
            }

            // The second pass turns ways into polylines from the node positions collected above.
            foreach(var element in jObj["elements"])
            {
                if (element["type"].ToString() == "way")
                {
                    var pnts = new List<Point3d>();
                    var key = "";
                    var isClosed = false;
                    var Name = string.Empty;
                    foreach (var node in element["nodes"])
                    {
                        // Ids not found among the decoded nodes are skipped, so a way can end with
                        // fewer points than it lists.
                        var id = long.Parse(node.ToString());
                        if(points.ContainsKey(id))
                            pnts.Add(points[id]);
                    }

                    //if first and last points are the same, the path is closed
                    if(pnts.Count > 1)
                        if(pnts.First().DistanceTo(pnts.Last()) < 0.00001)
                            isClosed = true;

                    // The first matching tag wins: highway before building, waterway, then leisure
                    // or park. A way tagged both highway and building goes to highways only.
                    var tg = element["tags"];
                    if (tg is JObject)
                    {
                        if (tg["highway"] != null)
                            key = "highway";
                        else if (tg["building"] != null)
                            key = "building";
                        else if (tg["waterway"] != null)
                            key = "waterway";
                        else if (tg["leisure"] != null || tg["park"] != null)
                            key = "leisure";

                        if (tg["name"] != null)
                        {
                            Name = tg["name"].ToString();
                        }

                    }
                    // Ways with none of those tags, or with fewer than two resolved points, are
                    // dropped.
                    if (key.Length > 0 && pnts.Count > 1)
                    {
                        var kmlPoly = new KMLPoly(pnts);
                        kmlPoly.name = Name;
                        kmlPoly.isClosed = isClosed;
                        ret[key].Add(kmlPoly);
                    }

                }
            }
            return ret;
        }

        /// <summary>
        /// The progress bar and button are reset whether the download succeeded or failed.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            importProgressBar.Visibility = Visibility.Hidden;
            importButton.IsEnabled = true;
            // Any result other than the decoded dictionary is the exception message stored by
            // Worker_DoWork.
            if (e.Result is Dictionary<string, List<KMLPoly>> data)
            {
                if (data.ContainsKey("highway"))
                    Singletons.MapImporter.DrawKmlPolygons(data["highway"], "CYLAVIOHighways");
                if (data.ContainsKey("building"))
                    Singletons.MapImporter.DrawKmlPolygons(data["building"], "CYLAVIOBuildings");
                if (data.ContainsKey("waterway"))
                    Singletons.MapImporter.DrawKmlPolygons(data["waterway"], "CYLAVIOWaterways");
                if (data.ContainsKey("leisure"))
                    Singletons.MapImporter.DrawKmlPolygons(data["leisure"], "CYLAVIOParks");
                // The decoder always collects labels, but they are drawn only when the labels box
                // was ticked, using the parsed text height.
                if (ImportLabels && data.ContainsKey("Labels"))
                    Singletons.MapImporter.DrawKmlLabels(data["Labels"], "CYLAVIONames", this.LabelTextHeight);

                // DialogResult true tells the caller that data was drawn.
                this.DialogResult = true;
                this.Close();
            }
            else
                MessageBox.Show("There was an error downloading data" + "\r\nStatus:" + e.Result, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
