using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;

namespace Singletons
{
    internal partial class CrossSectionBuilder2
    {
        /// <summary>
        /// Reads a profile from the polyline on the style's layer inside a block reference
        /// </summary>
        /// <param name="blockReference">Block reference to search inside of</param>
        /// <param name="profStart">Profile starting 3D point</param>
        /// <param name="profileStyle">profile style</param>
        /// <param name="profName">Name of the profile</param>
        /// <param name="scale">Scale factor, replaced by the scale factor of the profile style</param>
        /// <param name="horOffset">Horizontal offset (default 0)</param>
        /// <param name="elevOffset">Elevation offset (default 0)</param>
        /// <returns>Profile object</returns>
        public static Profile SampleProfileFromBlock(ObjectId blockReference, Point3d profStart, ProfileStyle profileStyle, string profName, double scale = 50.0, double horOffset = 0.0, double elevOffset = 0.0)
        {
            Database db = HostApplicationServices.WorkingDatabase;    // current drawing database

            // Return variable
            Profile p = new Profile();

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // Get block table
                BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead, false) as BlockTable;

                // Get the model space block
                BlockTableRecord modelSpaceBlk = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // gets the block reference
                BlockReference br = (BlockReference)trans.GetObject(blockReference, OpenMode.ForRead);

                // Get extended data of the block reference and the scale of the profile style
                ResultBuffer rb = br.GetXDataForApplication(XdataApps.xdataXLSECapp);
                // rb comes from the block reference's xdata for the application name in XdataApps.
                TypedValue[] tvs = rb.AsArray();
                // The passed-in scale is always overwritten here, so its default of 50 never
                // applies.
                scale   = ProfileStyle.scaleFactor(profileStyle);

                // Find polyline on the layer of the profile style in block and get geometry to create profile 
                Polyline pl3d = new Polyline();
                using (DBObjectCollection dbo = new DBObjectCollection())
                {
                    // Exploding yields the block's entities transformed into drawing coordinates,
                    // so vertex positions compare directly with profStart.
                    br.Explode(dbo);
                    foreach (DBObject item in dbo)
                    {
                        // The loop stops at the first polyline on the style's layer. If none is on
                        // that layer, pl3d keeps the empty new Polyline.
                        if (item is Polyline && (item as Polyline).Layer.Equals(ProfileStyle.layerfromStyle(profileStyle)))
                        {
                            pl3d = item as Polyline;
                            break;
                        }
                    }
                }

                Point2d start = pl3d.NumberOfVertices > 2 ? pl3d.GetPoint2dAt(2) : Point2d.Origin;        // Gets 2D vertex

                double diffX = (start.X - profStart.X) / scale;   // calculates horizontal distance / scale
                Point2d end = pl3d.NumberOfVertices > 0 ? pl3d.GetPoint2dAt(0) : Point2d.Origin;        // Gets 2D vertex
                double diffY = (end.Y - profStart.Y);     // calculates vertical distance

                List<profilePoint> surfacePoints = new List<profilePoint>();

                // Points keep the polyline's vertex order, so profile direction follows how the
                // polyline was drawn.
                for (int i = 0; i < pl3d.NumberOfVertices; i += 1)
                {
                    Point2d pt = pl3d.GetPoint2dAt(i);        // Gets 2D points
                    // Only the horizontal distance is divided by the scale factor. For example,
                    // vertex X 1250, start X 1000 and scale 50 give 250 / 50 = 5, plus horOffset.
                    double hor = (pt.X - profStart.X) / scale + horOffset;
                    double vert = pt.Y - profStart.Y + elevOffset;

                    // The profilePoint constructor takes elevation first and distance second.
                    surfacePoints.Add(new profilePoint(vert, hor));
                }

                p = new Profile(surfacePoints);
                p.name = profName;
                p.profileStyle = profileStyle;
                p.id = 2;

                // Only reads happen in this transaction, and committing closes it normally.
                trans.Commit();
            }

            return p;
        }
    }
}
