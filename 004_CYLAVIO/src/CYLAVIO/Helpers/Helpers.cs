/*
 * Supplies sorting support for distance-tagged drawing objects: a comparer that orders polyline
 * and distance pairs by their distance, and a mutable record that pairs a distance with an object
 * id.
 */
using Teigha.DatabaseServices;
using Colors = Teigha.Colors;
using System;
using System.Collections.Generic;
using System.Web;
using Teigha.Geometry;
using IcadCore = LanlaZa.ComponentModel;
using System.IO;
using System.Net.Http;
using IcadAppServices = LanlaZa.ApplicationServices.Application;
using IcadApp = LanlaZa.Runtime.IcadApplication;
using System.Linq.Expressions;
using CYLAVIO.Settings;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Windows;
using Path = System.IO.Path;
using System.Windows.Forms;
using CYLAVIO.Models;
using NetTopologySuite.IO;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using OSGeo.OGR;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// helper class to sorting
    /// </summary>
    public class DistanceComparer : IComparer<Tuple<Polyline, double>>
    {
        public int Compare(Tuple<Polyline, double> x, Tuple<Polyline, double> y)
        {
            // Orders by distance alone, ascending; the polylines are ignored, so equal distances
            // compare as 0. For 2.5 against 4.0 the result is negative, which puts 2.5 first.
            return x.Item2.CompareTo(y.Item2);
        }
    }

    public class lotDist
    {
        public lotDist(double d, ObjectId id)
        {
            this.dist = d;

            this.oid = id;
        }

        public double dist { get; set; }
        public ObjectId oid { get; set; }
    }
}
