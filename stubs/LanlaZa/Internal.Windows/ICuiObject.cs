// Stand-in for the CAD host's API (LanlaZa.Internal.Windows): the customisation object interface
// and its native counterpart, which the stand-in has no native side for.
namespace LanlaZa.Internal.Windows
{
    public interface ICuiObject
    {
    }

    public struct IcCuiObject { }
}
