using GeoJSON.Net;
using GeoJSON.Net.Converters;
using Newtonsoft.Json;
using Xunit;

namespace CYLAVIO.Tests.Libs
{
    // The GeoJSON.Net stand-in: the GeoJSON import checks a file by reading it through GeometryConverter.
    public class GeoJsonTests
    {
        private static IGeoJSONObject Read(string json)
        {
            var settings = new JsonSerializerSettings { Converters = new JsonConverter[] { new GeometryConverter() } };
            return JsonConvert.DeserializeObject<IGeoJSONObject>(json, settings);
        }

        [Fact]
        public void GeometryConverterAcceptsGeoJsonOnly()
        {
            var collection = Read(@"{""type"":""FeatureCollection"",""features"":[
                {""type"":""Feature"",""properties"":{""name"":""a""},""geometry"":{""type"":""Point"",""coordinates"":[23.4,37.6]}},
                {""type"":""Feature"",""properties"":null,""geometry"":{""type"":""Polygon"",""coordinates"":[[[0,0],[1,0],[1,1],[0,0]]]}},
                {""type"":""Feature"",""properties"":{},""geometry"":{""type"":""MultiLineString"",""coordinates"":[[[0,0,5],[1,1,6]]]}}]}");
            Assert.Equal("FeatureCollection", collection.Type);

            Assert.Throws<JsonSerializationException>(() => Read(@"{""type"":""Topology"",""objects"":{}}"));
            Assert.Throws<JsonSerializationException>(() => Read(@"{""type"":""Polygon"",""coordinates"":[[0,0],[1,0],[1,1],[0,0]]}"));
            Assert.Throws<JsonSerializationException>(() => Read(@"{""type"":""FeatureCollection"",""features"":[{""type"":""Point"",""coordinates"":[1,2]}]}"));
        }
    }
}
