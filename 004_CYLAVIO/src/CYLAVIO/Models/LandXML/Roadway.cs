namespace CYLAVIO.Models.LandXML
{
    /// <summary>Roadway element of a LandXML Roadways block; none of its content is read.</summary>
    public class Roadway
    {
    }
}
