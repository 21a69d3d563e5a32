namespace Singletons
{
    internal static class SlotHolder130
    {
        internal static SharpKml.Dom.ExtendedData CreateExtendedData() => new SharpKml.Dom.ExtendedData();
    }
}
