// Stand-in for the CAD host's API (Teigha.ApplicationServices): the host application. The project's
// files name this class only in a using alias that nothing reads (CadInterop/BlockAttributeExporter.cs),
// so it has no members.
namespace Teigha.ApplicationServices
{
    public static class Application { }
}
