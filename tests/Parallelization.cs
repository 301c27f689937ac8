// The tests share the test host's appSettings (read, set and reloaded from its config file), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
