/*
 * Stores and reads a coordinate reference system record in the drawing's named objects dictionary.
 * SaveCRSinDWG packs country, code, name, wkt and a two-entry unit into an Xrecord, with each
 * value followed by a comma and a tag suffix, stores it under the current dictionary name and then
 * runs the Elaborazione command. getCurrentCRSFullData and getTargetCRSFullData read the current
 * or target record back through GetXrecord, cut the suffixes off by splitting on commas, parse the
 * wkt into a Projection and rebuild the unit. Both readers fall back to a "pol" unit of 0.3048
 * when the record is missing, too short, or fails to read.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Microsoft.VisualBasic.Logging;
using Newtonsoft.Json.Linq;
using SharpKml.Base;
using CYLAVIO.Helpers;
using CYLAVIO.Models;
using System;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    public static partial class DocumentExtensions
    {
        /// <summary>
        /// Returns the projection, unit and wkt of the record stored under the current dictionary
        /// name; with no record the result is (null, default unit, null).
        /// </summary>
        public static (Projection?, UnitLANNODEX, string?) getCurrentCRSFullData(this Document doc)
        {
            var elaboration = doc.GetXrecord(Constants.Dictionary.Name, Constants.Dictionary.Key);

            // This default matches the one used for short records and in the catch, so callers get
            // a unit on every path.
            if(elaboration == null) return (null, new UnitLANNODEX("pol", 0.3048), null);

            UnitLANNODEX lannodex = default;
            Projection? projection = null;
            string? wkt = null;

            TypedValue[] values = elaboration.AsArray();

            try
            {
                string[]? splitted;

                // Each stored string has the form "value,tag", so element 0 of the split keeps
                // only the text before the first comma.
                splitted = values[Constants.ResultBuffer.Country].StrValue().Split(',');
                var country = splitted[0];

                // The wkt holds commas of its own, so only its last comma starts the suffix.
                wkt = values[Constants.ResultBuffer.Wkt].StrValue();
                if (wkt.Contains(",")) wkt = wkt.Substring(0, wkt.LastIndexOf(','));

                splitted = values[Constants.ResultBuffer.CRSCode].StrValue().Split(',');
                var crsCode = splitted[0];
                // The projection is built from the wkt read above; one it can't parse leaves it null.
                projection = Singletons.BlockExporter.ParseProjection(wkt);

                // Records written without both unit entries stop before CRSMPU+1, so the default
                // unit is used instead of indexing past the end.
                if (values.Length > Constants.ResultBuffer.CRSMPU + 1)
                {
                    splitted = values[Constants.ResultBuffer.CRSMPU].StrValue().Split(',');
                    // For an entry like "pol,transaction_in_rtext", element 0 is "pol", which
                    // becomes the unit name.
                    var mpumisura = splitted[0];

                    splitted = values[Constants.ResultBuffer.CRSMPU+1].StrValue().Split(',');
                    var mpuvalore = splitted[0];

                    // The number is converted by DoubleValue; any exception raised in this try
                    // block ends in the catch below, which replaces the unit with the default.
                    var value = mpuvalore.DoubleValue();

                    lannodex = new UnitLANNODEX(mpumisura, value);

                } else
                    lannodex = new UnitLANNODEX("pol", 0.3048);



            } 
            catch (Exception ex)
            {
                // A failure such as a missing index or an unreadable number clears the projection
                // and resets the unit, but wkt keeps whatever was assigned before the failure.
                projection = null;
                lannodex = new UnitLANNODEX("pol", 0.3048);
            }

            return (projection, lannodex, wkt);


        }

        /// <summary>
        /// Follows the same steps as getCurrentCRSFullData, but reads the record stored under the
        /// target dictionary name with the same key. SaveCRSinDWG writes to the current name, not
        /// to this one.
        /// </summary>
        public static (Projection?, UnitLANNODEX, string?) getTargetCRSFullData(this Document doc)
        {
            var elaboration = doc.GetXrecord(Constants.Dictionary.TargetKey, Constants.Dictionary.Key);

            if (elaboration == null) return (null, new UnitLANNODEX("pol", 0.3048), null);

            UnitLANNODEX lannodex = default;
            Projection? projection = null;
            string? wkt = null;

            TypedValue[] values = elaboration.AsArray();

            try
            {
                string[]? splitted;

                splitted = values[Constants.ResultBuffer.Country].StrValue().Split(',');
                var country = splitted[0];

                // The wkt holds commas of its own, so only its last comma starts the suffix.
                wkt = values[Constants.ResultBuffer.Wkt].StrValue();
                if (wkt.Contains(",")) wkt = wkt.Substring(0, wkt.LastIndexOf(','));

                splitted = values[Constants.ResultBuffer.CRSCode].StrValue().Split(',');
                var crsCode = splitted[0];
                projection = Singletons.BlockExporter.ParseProjection(wkt);

                if (values.Length > Constants.ResultBuffer.CRSMPU + 1)
                {
                    splitted = values[Constants.ResultBuffer.CRSMPU].StrValue().Split(',');
                    var mpumisura = splitted[0];

                    splitted = values[Constants.ResultBuffer.CRSMPU + 1].StrValue().Split(',');
                    var mpuvalore = splitted[0];

                    var value = mpuvalore.DoubleValue();

                    lannodex = new UnitLANNODEX(mpumisura, value);

                }
                else
                    lannodex = new UnitLANNODEX("pol", 0.3048);



            }
            catch (Exception ex)
            {
                projection = null;
                lannodex = new UnitLANNODEX("pol", 0.3048);
            }

            return (projection, lannodex, wkt);


        }

        /// <summary>
        /// Looks up dictName in the named objects dictionary and then key inside it, opening
        /// everything for read within one transaction. Returns null when either is absent or the
        /// entry is not an Xrecord. The transaction is disposed in finally on every path and is
        /// never committed, because nothing is written here.
        /// </summary>
        public static ResultBuffer? GetXrecord(this Document? doc, string dictName, string key)
        {
            Database database = doc.Database;
            Transaction transaction = database.TransactionManager.StartTransaction();
            try
            {
                var rootDictionary = (DBDictionary)transaction.GetObject(database.NamedObjectsDictionaryId, OpenMode.ForRead);

                if (!rootDictionary.Contains(dictName))
                    return null;

                // The as cast gives null when the entry is not a dictionary, and the check below
                // then returns null.
                var dictionary = transaction.GetObject(rootDictionary.GetAt(dictName), OpenMode.ForRead) as DBDictionary;
                if (dictionary != null && dictionary.Contains(key))
                {
                    var xrecord = transaction.GetObject(dictionary.GetAt(key), OpenMode.ForRead) as Xrecord;
                    if (xrecord == null) return null;
                    return xrecord.Data;

                }

                return null;

            }
            finally
            {
                transaction?.Dispose();
            }
        }

        /// <summary>
        /// Writes six entries, each one a value followed by a comma and a tag that the readers drop
        /// when they split. The record goes under the current dictionary name, so
        /// getCurrentCRSFullData reads it back. The Elaborazione command is invoked only after
        /// addXrecordData has been called.
        /// </summary>
        public static void SaveCRSinDWG(this Document doc, string country, string name, int code ,string wkt, UnitLANNODEX lannodex)
        {
            Database database = doc.Database;
            Editor editor = doc.Editor;

            var elaborationData = new ResultBuffer();
            elaborationData.Add(new TypedValue(Constants.ResultBuffer.Country, $"{country},transaction_in_ISO_3166"));
            elaborationData.Add(new TypedValue(Constants.ResultBuffer.CRSCode, $"{code},transaction_in_{Constants.ResultBuffer.EPSGPrefix}"));
            elaborationData.Add(new TypedValue(Constants.ResultBuffer.CRSName, $"{name},transaction_in_rtext"));
            elaborationData.Add(new TypedValue(Constants.ResultBuffer.Wkt, $"{wkt},transaction_in_rtext"));
            elaborationData.Add(new TypedValue(Constants.ResultBuffer.CRSMPU, $"{lannodex},transaction_in_rtext"));
            // The unit name and its numeric value go into two consecutive entries. The readers
            // rebuild UnitLANNODEX from CRSMPU and CRSMPU+1.
            elaborationData.Add(new TypedValue(Constants.ResultBuffer.CRSMPU +1, $"{lannodex.Valore},transaction_in_rtext"));


            doc.addXrecordData(Constants.Dictionary.Name, Constants.Dictionary.Key, elaborationData);
            doc.invokeCommand(Constants.Commands.Elaborazione);



        }
    }
}
