// Stand-in for the CAD host's API (Teigha.Customization.Internal): the host's menu customisation.
// The project's files name this namespace in a using directive only and call none of its types, so an
// internal class is all it holds (it makes the namespace exist for that directive).
namespace Teigha.Customization.Internal
{
    internal static class NamespaceMarker { }
}
