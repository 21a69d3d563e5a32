// The host stand-in keeps one working database and one application, as the host does: tests that
// use them run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
