// Stand-in for the CAD host's API: the host runner is the host's own program, so it sees the
// stand-in's internals (its input queue and point parser); the tests make documents of their own
// without making them the host's active one.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("HostRunner")]
[assembly: InternalsVisibleTo("CYLAVIO.Tests")]
