/*
 * Provides one shared set of Json.NET settings for callers to pass when reading or writing JSON.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CYLAVIO.BRIVOBEX
{
    internal static class Converter
    {
        /// <summary>
        /// Date-like strings stay strings until a DateTime member needs them, and the ISO converter
        /// then reads zone-less values as UTC.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
