/*
 * Cleans a cross-section's point list and adds an elevation at offset zero by linear interpolation
 * between the nearest pairs on either side of it, computed by GetZ.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYLAVIO.Models.Topography
{
    public partial class XSection : IDisposable
    {



        public Point3dCollection RemoveDuplicates(Point3dCollection source)
        {
            // Filtering runs only for an odd count, and it edits the passed collection in place.
            if (source.Count % 2 != 0)
            {
                for (int i = 0; i <= source.Count - 2; i += 2)
                {
                    for (int j = 0; j <= source.Count - 1; j += 1)
                    {
                        if (j > i)
                        {
                            var distx = source[i].GetVectorTo(source[j]);
                            if (distx.Length > 50)
                            {
                                // Removes each later point more than 50 units from point i;
                                // stepping j back keeps the next point from being skipped.
                                source.RemoveAt(j);
                                j -= 1;
                            }
                        }
                    }
                }
            }
            return source;
        }
        /// <summary>
        /// Adds a point at offset zero, interpolated between the
        /// nearest points on either side of it.
        /// </summary>
        public void interpolateZero()
        {
            try
            {
                if (offElevPairs.Count > 1)
                {
                    // With no negative or no positive offset, Max or Min throws on the empty list,
                    // and the catch leaves the pairs unchanged.
                    var offsetStart = offElevPairs.Where(x => x.offset < 0).ToList().Max(b => b.offset);
                    var offsetEnd = offElevPairs.Where(y => y.offset > 0).ToList().Min(n => n.offset);

                    offElv point1 = offElevPairs.Find(a => a.offset == offsetStart);
                    offElv point2 = offElevPairs.Find(a => a.offset == offsetEnd);

                    double z = GetZ(0, point1.offset, point2.offset, point1.elev, point2.elev);

                    offElv zer0 = new offElv(0, z);
                    // The zero point takes its XY from the centre of xline.
                    zer0.setXY(xline.center.X, xline.center.Y);
                    this.offElevPairs.Add(zer0);
                }
            }
            catch (Teigha.Runtime.Exception)
            {
            }
            catch (System.Exception)
            {
            }
        }

        public double GetZ(double x, double x1, double x2, double z1, double z2)
        {
            double z = 0;
            // For example, x=0, x1=-2, x2=3, z1=10 and z2=20 give a ratio of 0.4 and z=14; when x1
            // equals x2 but x differs, the ratio is infinite and z1 is used.
            double ratio = (x - x1) / (x2 - x1);
            if (double.IsInfinity(ratio)) z = z1;
            else z = (z2 - z1) * ratio + z1;
            return z;
        }

    }
}
