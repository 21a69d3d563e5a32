// Tests of the LandXML model: a surface file read through Loader.
using System.IO;
using CYLAVIO.Models.LandXML;
using Xunit;

namespace CYLAVIO.Tests.Models
{
    public class LandXmlTests
    {
        [Fact]
        public void LoaderReadsSurfacePointsAndFaces()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file,
                "<?xml version=\"1.0\"?>\n" +
                "<LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\" version=\"1.2\">\n" +
                " <Units><Metric linearUnit=\"meter\" areaUnit=\"squareMeter\" volumeUnit=\"cubicMeter\"/></Units>\n" +
                " <Surfaces><Surface name=\"EG\"><Definition surfType=\"TIN\">\n" +
                "  <Pnts><P id=\"1\">100 200 10</P><P id=\"2\">100 210 11</P><P id=\"3\">110 200 12</P></Pnts>\n" +
                "  <Faces><F n=\"0 0 0\">1 2 3</F></Faces>\n" +
                " </Definition></Surface></Surfaces>\n" +
                "</LandXML>");
            try
            {
                LandXML x = new Loader().Load(file);
                Assert.Equal("meter", x.Units.Metric.LinearUnit);
                Surface s = x.Surfaces.Surface[0];
                Assert.Equal("EG", s.Name);
                Assert.Equal("TIN", s.Definition.SurfType);
                Assert.Equal(3, s.Definition.Pnts.P.Count);
                Assert.Equal("2", s.Definition.Pnts.P[1].name);
                Assert.Equal("100 210 11", s.Definition.Pnts.P[1].Coordinates);
                Assert.Equal("1 2 3", s.Definition.Faces.Items[0].Value);
                Assert.Equal("0 0 0", s.Definition.Faces.Items[0].Neighbor);
            }
            finally { File.Delete(file); }
        }
    }
}
