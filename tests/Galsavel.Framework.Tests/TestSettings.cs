// The framework keeps static state (Dev's loggers, the XNA stand-in's keyboard and mouse), so the
// tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
