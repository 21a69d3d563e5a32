// Stand-in for the CAD host's API (LanlaZa.PlottingServices): how a plot matches its paper size
// with the device's media.
namespace LanlaZa.PlottingServices
{
    public enum MatchingPolicy { MatchEnabled = 1 }
}
