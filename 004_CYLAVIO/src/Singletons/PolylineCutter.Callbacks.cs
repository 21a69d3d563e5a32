using System;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace Singletons
{
    internal partial class PolylineCutter
    {
        /// <summary>The selection filter of LoadLotCollection: objects of the target class (polylines).</summary>
        internal sealed class PolylineFilterForLots
        {
            public RXClass TargetClass;

            public bool IsTargetClass(ObjectId id) => id.ObjectClass.IsDerivedFrom(TargetClass);
        }

        /// <summary>The same filter for LoadLotList.</summary>
        internal sealed class PolylineFilterForLotList
        {
            public RXClass TargetClass;

            public bool IsTargetClass(ObjectId id) => id.ObjectClass.IsDerivedFrom(TargetClass);
        }

        /// <summary>The steps the lot loaders and the area sums run on each item.</summary>
        internal sealed class Callbacks
        {
            public static readonly Callbacks Instance = new Callbacks();

            public static Func<DistancedPoint, double> GetLotDistanceValue;

            public Polyline OpenPolylineForRead2(ObjectId id) => (Polyline)id.GetObject(OpenMode.ForRead);

            public Polyline OpenPolylineForWrite(ObjectId id) => (Polyline)id.GetObject(OpenMode.ForWrite);

            /// <summary>The polyline's lot xdata and its id.</summary>
            public Tuple<ResultBuffer, ObjectId> GetPolylineXData2(Polyline polyline) =>
                Tuple.Create(polyline.GetXDataForApplication(XdataApps.LOT_SD_XDataAppName), polyline.ObjectId);

            /// <summary>The polyline's lot xdata, its id and its length.</summary>
            public Tuple<ResultBuffer, ObjectId, double> GetPolylineXDataWithLength(Polyline polyline) =>
                Tuple.Create(polyline.GetXDataForApplication(XdataApps.LOT_SD_XDataAppName), polyline.ObjectId, polyline.Length);

            public bool HasLotXData(Tuple<ResultBuffer, ObjectId> entry) => entry.Item1 != null;

            public bool HasLotXDataWithLength2(Tuple<ResultBuffer, ObjectId, double> entry) => entry.Item1 != null;

            public double GetLotDistanceValue2(DistancedPoint point) => point.Length;
        }
    }
}
