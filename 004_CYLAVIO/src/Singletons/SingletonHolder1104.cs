namespace Singletons
{
    internal static class SingletonHolder1104
    {
        internal static void SetValue(SharpKml.Dom.Data data, string value) => data.Value = value;
    }
}
