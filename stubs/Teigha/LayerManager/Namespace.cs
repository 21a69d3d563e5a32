// Stand-in for the CAD host's API (Teigha.LayerManager): the host's layer manager. The project's
// files name this namespace in using directives only and call none of its types, so an internal
// class is all it holds (it makes the namespace exist for those directives).
namespace Teigha.LayerManager
{
    internal static class NamespaceMarker { }
}
