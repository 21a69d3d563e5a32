// Stand-in for the CAD host's API (Teigha.GraphicsSystem): the host's display system. The project's
// files name this namespace in using directives only and call none of its types, so an internal
// class is all it holds (it makes the namespace exist for those directives).
namespace Teigha.GraphicsSystem
{
    internal static class NamespaceMarker { }
}
