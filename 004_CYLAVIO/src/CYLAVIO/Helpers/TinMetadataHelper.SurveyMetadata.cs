/*
 * Reads a TIN's survey metadata from an Xrecord kept in a sub-dictionary of the working drawing's
 * named objects dictionary. The extension overload first reads the entity's xdata registered under
 * the TIN application to find the record key, then runs the same lookup as the guid overload. Both
 * open a read-only transaction, return null when the sub-dictionary, key or record data is absent,
 * and map record entries to TinMetadata fields by position.
 */
using CYLAVIO.Settings;
using System;
using CYLAVIO.Helpers;
using System.Linq;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// This helper is used to read metadata for points and TINs.
    /// </summary>
    public static partial class TinMetadataHelper
    {
        /// <summary>
        /// Gets the TIN extended data metadata by the given Xdata.
        /// </summary>
        public static TinMetadata ReadTINMetadata(this ObjectId id)
        {
            // The record is always looked up in the working database, whichever database the id
            // comes from.
            var db = HostApplicationServices.WorkingDatabase;
            var RBuffer = id.ReadXData(XdataApps.xDataTinApp);
            // An entity without xdata for this application yields null before any transaction is
            // started.
            if (RBuffer == null) return null;
            var Barr = RBuffer.AsArray();
            // Entry 0 of a result buffer attached as xdata is the registered application name and
            // entry 1 the TIN's name, so entry 2 holds the key of this object's record in the dictionary.
            var reference = Barr[2].Value.ToString(); //zero based
            // The using declaration disposes the transaction when the method exits, including
            // every early return; it is never committed because nothing is modified.
            using var trx = db.TransactionManager.StartTransaction();
            var dic = (DBDictionary)trx.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead); //must not write
            // A drawing where the sub-dictionary was never created has no metadata, so null is
            // returned rather than an exception from GetAt.
            if (dic.Contains(Constants.EXIFDICTIONARY) is false) return null;
            var exifDic = (DBDictionary)trx.GetObject(dic.GetAt(Constants.EXIFDICTIONARY), OpenMode.ForRead);
            if (exifDic.Contains(reference) is false) return null;
            var xRecord = (Xrecord)trx.GetObject(exifDic.GetAt(reference), OpenMode.ForRead);
            // An Xrecord with no data gives a null array here, which the next check turns into a
            // null result.
            var xData = xRecord.Data?.AsArray();
            if (xData is null || xData.Length < 15) return null;
            // Entry 0 is skipped. Each cast unboxes, so the stored type code must match exactly: a
            // value saved as a 16-bit integer at entry 6 would throw InvalidCastException on the
            // int cast.
            return new TinMetadata
            {
                Organization = xData[1].Value as string,
                Mission = xData[2].Value as string,
                CRS = xData[3].Value as string,
                VerticalAccuracy = (double)xData[4].Value,
                HorizontalAccuracy = (double)xData[5].Value,
                NumberOfPointsForSolution = (int)xData[6].Value,
                NumberOfPointsNotIncluded = (int)xData[7].Value,
                SouthWest = new Point3d((double)xData[8].Value, (double)xData[9].Value, (double)xData[10].Value),
                NorthEast = new Point3d((double)xData[11].Value, (double)xData[12].Value, (double)xData[13].Value),
                MaxPointSpacing = (double)xData[14].Value,
                HasRGB = (int)xData[15].Value,
                HasGroundIntensity = (int)xData[16].Value,
                ExifDated = (int)xData[17].Value
            };
        }

        /// <summary>
        /// Gets the TIN extended data metadata by the given guid.
        /// </summary>
        public static TinMetadata ReadTINMetadata(string guid)
        {
            // Unlike the extension overload, this takes the record key directly and skips the
            // xdata step.
            var db = HostApplicationServices.WorkingDatabase;
            using var trx = db.TransactionManager.StartTransaction();
            var dic = (DBDictionary)trx.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead); //must not write
            if (dic.Contains(Constants.EXIFDICTIONARY) is false) 
            { 
                return null;
            }
            var exifDic = (DBDictionary)trx.GetObject(dic.GetAt(Constants.EXIFDICTIONARY), OpenMode.ForRead);
            // The guid is used verbatim as the dictionary key, so it must match the stored key's
            // text exactly.
            if (exifDic.Contains(guid) is false) return null;
            var xRecord = (Xrecord)trx.GetObject(exifDic.GetAt(guid), OpenMode.ForRead);
            var xData = xRecord.Data?.AsArray();
            if (xData is null || xData.Length < 15) return null;
            // Same positional layout as the extension overload, so a change to the record layout
            // must be made in both places.
            return new TinMetadata
            {
                Organization = xData[1].Value as string,
                Mission = xData[2].Value as string,
                CRS = xData[3].Value as string,
                VerticalAccuracy = (double)xData[4].Value,
                HorizontalAccuracy = (double)xData[5].Value,
                NumberOfPointsForSolution = (int)xData[6].Value,
                NumberOfPointsNotIncluded = (int)xData[7].Value,
                SouthWest = new Point3d((double)xData[8].Value, (double)xData[9].Value, (double)xData[10].Value),
                NorthEast = new Point3d((double)xData[11].Value, (double)xData[12].Value, (double)xData[13].Value),
                MaxPointSpacing = (double)xData[14].Value,
                HasRGB = (int)xData[15].Value,
                HasGroundIntensity = (int)xData[16].Value,
                ExifDated = (int)xData[17].Value
            };
        }
    }
}
