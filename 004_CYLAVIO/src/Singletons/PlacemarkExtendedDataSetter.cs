namespace Singletons
{
    internal static class PlacemarkExtendedDataSetter
    {
        internal static void SetExtendedData(SharpKml.Dom.Placemark placemark, SharpKml.Dom.ExtendedData data) => placemark.ExtendedData = data;
    }
}
