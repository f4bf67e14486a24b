// The library keeps its project state in statics (schema, AppContentBase, registry settings), so the
// test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
