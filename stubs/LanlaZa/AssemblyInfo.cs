// Stand-in for the CAD host's API: the host runner is the host's own program, so it sees the
// stand-in's internals (its input queue and point parser).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("HostRunner")]
