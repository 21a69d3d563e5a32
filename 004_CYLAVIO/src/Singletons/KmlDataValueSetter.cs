namespace Singletons
{
    internal static class KmlDataValueSetter
    {
        internal static void SetValue(SharpKml.Dom.Data data, string value) => data.Value = value;
    }
}
