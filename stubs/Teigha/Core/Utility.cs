// Stand-in for the CAD host's API (Teigha.Core.Utility): the host's native utilities. The project's
// files name this namespace in a using directive only and call none of its types, so an internal
// class is all it holds (it makes the namespace exist for that directive).
namespace Teigha.Core.Utility
{
    internal static class NamespaceMarker { }
}
