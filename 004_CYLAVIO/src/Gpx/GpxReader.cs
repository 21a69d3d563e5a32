using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Gpx
{
    /// <summary>
    /// Reads the waypoints and tracks of a GPX file, one at a time and in file order: each Read
    /// moves to the next one and says in ValueType which it is.
    /// </summary>
    public sealed class GpxReader : IDisposable
    {
        private static readonly XNamespace gpx = GpxNamespaces.GPX_NAMESPACE;
        private readonly IEnumerator<XElement> items;

        public GpxValueType ValueType { get; private set; }
        public GpxWayPoint WayPointValue { get; private set; }
        public GpxTrack TrackValue { get; private set; }

        public GpxReader(Stream stream)
        {
            items = XDocument.Load(stream).Root.Elements()
                .Where(e => e.Name == gpx + "wpt" || e.Name == gpx + "trk").GetEnumerator();
        }

        /// <summary>False once the file holds no more waypoints or tracks.</summary>
        public bool Read()
        {
            ValueType = GpxValueType.None;
            if (!items.MoveNext()) return false;
            XElement item = items.Current;
            if (item.Name == gpx + "wpt")
            {
                WayPointValue = ReadPoint<GpxWayPoint>(item);
                ValueType = GpxValueType.GpxWayPoint;
            }
            else
            {
                TrackValue = new GpxTrack
                {
                    Segments = item.Elements(gpx + "trkseg").Select(s => new GpxTrackSegment
                    {
                        Points = s.Elements(gpx + "trkpt").Select(ReadPoint<GpxTrackPoint>).ToList()
                    }).ToList()
                };
                ValueType = GpxValueType.GpxTrack;
            }
            return true;
        }

        private static T ReadPoint<T>(XElement e) where T : GpxPoint, new()
        {
            return new T
            {
                Latitude = (double)e.Attribute("lat"),
                Longitude = (double)e.Attribute("lon"),
                Elevation = (double?)e.Element(gpx + "ele"),
                Name = (string)e.Element(gpx + "name")
            };
        }

        public void Close() => items.Dispose();

        public void Dispose() => Close();
    }

    public enum GpxValueType
    {
        None,
        GpxWayPoint,
        GpxTrack
    }

    /// <summary>A point of a GPX file: degrees, and the elevation when the file gives one.</summary>
    public class GpxPoint
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Elevation { get; set; }
        public string Name { get; set; }
    }

    public class GpxWayPoint : GpxPoint
    {
    }

    public class GpxTrackPoint : GpxPoint
    {
    }

    public class GpxTrack
    {
        public List<GpxTrackSegment> Segments { get; set; }
    }

    public class GpxTrackSegment
    {
        public List<GpxTrackPoint> Points { get; set; }
    }
}
