using System.Xml.Schema;
using System.Xml.Serialization;

namespace Gpx
{
    /// <summary>
    /// The types of objects each with its own XML complex element
    /// type and GPX namespace qualified element name.
    /// </summary>
    public enum GpxObjectType
    {
	    /// <summary>
	    /// None is the default value and marks the absence of a GPX object.
	    /// </summary>
	    None,
        Attributes,
        Metadata,
        WayPoint,
        Route,
        Track
    }
}
