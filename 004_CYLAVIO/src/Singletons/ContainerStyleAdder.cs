using SharpKml.Dom;

namespace Singletons
{
    internal static class ContainerStyleAdder
    {
        internal static void AddStyle(Document document, Style style) => document.AddStyle(style);
    }
}
