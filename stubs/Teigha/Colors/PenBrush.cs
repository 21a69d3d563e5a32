// Stand-in for the CAD host's API (Teigha.Colors): the host's pen and brush. The project's files name
// them only in using aliases that nothing reads (CYLAVIO/Helpers/Tin_Helper.5.cs), so they have no members.
namespace Teigha.Colors
{
    public sealed class Pen { }
    public sealed class Brush { }
}
