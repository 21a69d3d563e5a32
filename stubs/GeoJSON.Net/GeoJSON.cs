// Stand-in for the outside library GeoJSON.Net, which NuGet doesn't serve here: GeoJSON objects
// read (and written back) with Newtonsoft.Json through GeometryConverter, which checks each object
// against the GeoJSON rules (its type, and the nesting of its coordinates). Only what the project
// calls: it validates a file by deserialising it to IGeoJSONObject.
using System;
using System.Linq;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net
{
    /// <summary>A GeoJSON object: a geometry, a Feature or a FeatureCollection.</summary>
    public interface IGeoJSONObject
    {
        /// <summary>The GeoJSON "type", e.g. "Point" or "FeatureCollection".</summary>
        string Type { get; }
    }

    /// <summary>A Feature or FeatureCollection, kept as its JSON.</summary>
    internal sealed class GeoJSONObject : IGeoJSONObject
    {
        public GeoJSONObject(string type, JObject json)
        {
            Type = type;
            Json = json;
        }

        public string Type { get; }
        public JObject Json { get; }
    }
}

namespace GeoJSON.Net.Geometry
{
    /// <summary>A GeoJSON geometry (Point ... GeometryCollection).</summary>
    public interface IGeometryObject : IGeoJSONObject
    {
    }

    internal sealed class GeometryObject : IGeometryObject
    {
        public GeometryObject(string type, JObject json)
        {
            Type = type;
            Json = json;
        }

        public string Type { get; }
        public JObject Json { get; }
    }
}

namespace GeoJSON.Net.Converters
{
    /// <summary>Reads and writes GeoJSON objects; reading throws JsonSerializationException for JSON that is not GeoJSON.</summary>
    public class GeometryConverter : JsonConverter
    {
        // Nesting depth of "coordinates" for each geometry type: 1 is a position [x, y(, z)].
        private static readonly string[] Types = { "Point", "MultiPoint", "LineString", "MultiLineString", "Polygon", "MultiPolygon" };
        private static readonly int[] Depths = { 1, 2, 2, 3, 3, 4 };

        public override bool CanConvert(Type objectType)
        {
            return typeof(IGeoJSONObject).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Null) return null;
            var result = Read(token, false);
            if (!objectType.IsInstanceOfType(result))
                throw new JsonSerializationException("A GeoJSON " + result.Type + " is not a " + objectType.Name + ".");
            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var json = value is GeometryObject g ? g.Json : ((GeoJSONObject)value).Json;
            json.WriteTo(writer);
        }

        private static IGeoJSONObject Read(JToken token, bool geometryOnly)
        {
            if (!(token is JObject json))
                throw new JsonSerializationException("A GeoJSON object must be a JSON object.");
            string type = (string)json["type"];
            int index = Array.IndexOf(Types, type);
            if (index >= 0)
            {
                CheckCoordinates(json["coordinates"], Depths[index], type);
                return new GeometryObject(type, json);
            }
            if (type == "GeometryCollection")
            {
                if (!(json["geometries"] is JArray geometries))
                    throw new JsonSerializationException("A GeometryCollection needs a \"geometries\" array.");
                foreach (var g in geometries) Read(g, true);
                return new GeometryObject(type, json);
            }
            if (!geometryOnly && type == "Feature")
            {
                var geometry = json["geometry"];
                if (geometry == null) throw new JsonSerializationException("A Feature needs a \"geometry\" member.");
                if (geometry.Type != JTokenType.Null) Read(geometry, true);
                var properties = json["properties"];
                if (properties != null && properties.Type != JTokenType.Null && properties.Type != JTokenType.Object)
                    throw new JsonSerializationException("A Feature's \"properties\" must be an object or null.");
                return new GeoJSONObject(type, json);
            }
            if (!geometryOnly && type == "FeatureCollection")
            {
                if (!(json["features"] is JArray features))
                    throw new JsonSerializationException("A FeatureCollection needs a \"features\" array.");
                foreach (var f in features)
                    if ((string)(f as JObject)?["type"] != "Feature" || Read(f, false) == null)
                        throw new JsonSerializationException("A FeatureCollection holds only Features.");
                return new GeoJSONObject(type, json);
            }
            throw new JsonSerializationException("Not a GeoJSON type: " + (type ?? "(none)") + ".");
        }

        /// <summary>Depth 1 is a position of two or three numbers; deeper levels are arrays of the level below.</summary>
        private static void CheckCoordinates(JToken token, int depth, string type)
        {
            if (!(token is JArray array))
                throw new JsonSerializationException("The coordinates of a " + type + " must be arrays.");
            if (depth == 1)
            {
                if (array.Count < 2 || array.Count > 3 || array.Any(n => n.Type != JTokenType.Float && n.Type != JTokenType.Integer))
                    throw new JsonSerializationException("A position of a " + type + " must be two or three numbers.");
                return;
            }
            foreach (var item in array) CheckCoordinates(item, depth - 1, type);
        }
    }
}
