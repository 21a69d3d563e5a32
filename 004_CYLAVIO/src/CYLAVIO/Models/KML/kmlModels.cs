/*
 * Turns KML data into Teigha drawing objects. A coordinate string is parsed into an open 2D
 * polyline and a matching 3D polyline, and projectPolyline converts geographic vertices to
 * projected drawing units. Style colours in KML hex form are mapped to colour indices, and text
 * labels keep a position and a name. getInstPt reads pline2Dproj, which neither constructor sets,
 * so a caller has to assign it first, for example from projectPolyline.
 */
using System;
using System.Linq;
using System.Globalization;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using CYLAVIO.Models.Geodetic;
using Teigha.Colors;



namespace CYLAVIO.Models.KML
{
    public class kmlPolyline
    {
		public string name;
		private Point3dCollection vertexColl;
		public Polyline pline2D;
		public Polyline3d pline3D;
		public Polyline pline2Dproj;
		public Polyline3d pline3Dproj;
		public string color { get; set; }
		public string styleName { get; set; }   
		public kmlPolyline(string coordinateList, Projection prj)
		{
			this.name = "";
			vertexColl = new Point3dCollection();

			// Coordinates are space-separated tuples of "x,y[,z]"; a missing z is taken as zero,
			// and a double space yields an empty tuple that fails to parse.
			string[] cc = coordinateList.Trim().Split(' ');
			int N = Enumerable.Count<string>(cc);
			this.pline2D = new Polyline();
			for (int i = 0; i < N; i += 1)
			{
				string[] ccc = cc[i].Split(',');
			 	Point3d p = new Point3d(Convert.ToDouble(ccc[0], CultureInfo.InvariantCulture), Convert.ToDouble(ccc[1], CultureInfo.InvariantCulture), ccc.Length > 2 ? Convert.ToDouble(ccc[2], CultureInfo.InvariantCulture) : 0);
				vertexColl.Add(p);
				// The 2D copy drops z and gives each vertex zero bulge and width, so every segment
				// is straight and vertex i matches parsed tuple i.
				pline2D.AddVertexAt(i, new Point2d(p.X, p.Y), 0, 0, 0);
			}
			// The 3D polyline is built from the same points, keeps their z values, and is left
			// open.
			this.pline3D = new Polyline3d(Poly3dType.SimplePoly, vertexColl, false);
		}  
       
        /// <summary>
        /// Parses the string exactly as the other constructor does, without taking a projection.
        /// </summary>
        public kmlPolyline(string coordinateList)
        {
			this.name = "";
			vertexColl = new Point3dCollection();

			string[] cc = coordinateList.Trim().Split(' ');
			int N = Enumerable.Count<string>(cc);
			this.pline2D = new Polyline();
			for (int i = 0; i < N; i += 1)
			{
				string[] ccc = cc[i].Split(',');
				Point3d p = new Point3d(Convert.ToDouble(ccc[0], CultureInfo.InvariantCulture), Convert.ToDouble(ccc[1], CultureInfo.InvariantCulture), ccc.Length > 2 ? Convert.ToDouble(ccc[2], CultureInfo.InvariantCulture) : 0);
				int ip = vertexColl.Add(p);
				pline2D.AddVertexAt(i, new Point2d(p.X, p.Y), 0, 0, 0);
			}
			this.pline3D = new Polyline3d(Poly3dType.SimplePoly, vertexColl, false);
		}
        /// <summary>
        /// Loops over pline2D's vertex count but reads each point from pline. Each vertex's X and Y
        /// go to LatLon in that order and are converted from the WGS84 ellipsoid (6378137 m,
        /// inverse flattening 298.257223563).
        /// </summary>
        public Polyline projectPolyline(Polyline pline, Projection tPrj, UnitLANNODEX lannodex)
		{
			Point2d p, pnt;
			Polyline proj_pline = new Polyline();
			for (int i = 0; i < pline2D.NumberOfVertices; i += 1)
			{
				p = pline.GetPoint2dAt(i);
				var coord = new LatLon(p.X, p.Y);  // geod or geocentric
				Ellipsoid ell = new Ellipsoid(6378137.0, 298.257223563);
				TRF trf = new TRF("22");
				projXY xy = coord.convertLatLonToProj(ell, trf, tPrj, lannodex);  // source CRS = WGS84
				// Projected metres are divided by lannodex.value to give drawing units, e.g. 1500 m
				// with a value of 1000 becomes 1.5.
				pnt = new Point2d(xy.easting / lannodex.value, xy.northing / lannodex.value); 
				proj_pline.AddVertexAt(i, pnt, 0, 0, 0);
			}
			return proj_pline;
		}
       public Point3d getInstPt()
        {
            // A parameter of NumberOfVertices / 2.0 picks a point near the middle of the line.
            // With 5 vertices it is 2.5, halfway between vertex 2 and vertex 3. With 2 vertices it
            // is 1.0, the end point.
            return pline2Dproj.GetPointAtParameter(pline2Dproj.NumberOfVertices / 2.0);
        }

     
  
	}

    

    public class kmlStyle
    {

	   /// <summary>
	   /// Only the name is set here, so both colours stay null and setColorIndex gives index 0
	   /// until they are assigned.
	   /// </summary>
	   public kmlStyle(string name)  {
		    this.syleName = name;  

       }

		public  string syleName { get; set; }
		public string lineColor { get; set; }  
		public string polyColor { get; set; }  

		public int lineColorIndex { get; set; }  
		public int fillColorIndex { get; set; }  
		public bool fill { get; set; }  


	
        /// <summary>
        /// FromHtml parses an "#rrggbb" string, and its red, green and blue bytes build a Teigha
        /// colour whose ColorIndex is returned; backgroundOpacity is not read.
        /// </summary>
        public static int GenerateColorIndex(string backgroundColor, decimal backgroundOpacity)
        {

            System.Drawing.Color c = System.Drawing.ColorTranslator.FromHtml(backgroundColor);
            int blue = Convert.ToInt32(c.B);
            int green = Convert.ToInt32(c.G);
            int red = Convert.ToInt32(c.R);
            Teigha.Colors.Color color = Teigha.Colors.Color.FromRgb((byte)red, (byte)green, (byte)blue);
            int ci = color.ColorIndex;
            return ci;


        }


		public void setColorIndex ()
        {
			// Colours are read as eight hex digits in aabbggrr order with alpha skipped, e.g. "ff0000ff"
			// yields "#ff0000"; a null colour maps to index 0.
			this.lineColorIndex =  (this.lineColor == null  ? 0 :   Convert.ToInt32( GenerateColorIndex ("#" + this.lineColor.Substring(6, 2) + this.lineColor.Substring(4, 2) + this.lineColor.Substring(2, 2), 1) ));
			this.fillColorIndex = (this.polyColor == null ? 0 : Convert.ToInt32( GenerateColorIndex ("#" + this.polyColor.Substring(6, 2) + this.polyColor.Substring(4, 2) + this.polyColor.Substring(2, 2), 1) )) ;
		}
        
    }
     public class KMLText
    {
         /// <summary>
         /// Copies the DBText's position into a new point and takes its TextString as the name.
         /// Layer, colour and style are left for the caller to fill in.
         /// </summary>
         public KMLText(DBText txt)
        {
            this.Position = new Point3d(txt.Position.X, txt.Position.Y, txt.Position.Z);
            this.name = txt.TextString;
        }
        public KMLText(Point3d p, string name)
        {
            this.Position = new Point3d(p.X, p.Y, p.Z);
            this.name = name;
        }

        public Point3d Position {get; set;}

        public string name { get; set; }
        public string layer { get; set; }
        public int colorIndex { get; set; }
        public string color { get; set; }
        public string styleName { get; set; }
        public ObjectId layerID { get; set; }

		 
    }
}
