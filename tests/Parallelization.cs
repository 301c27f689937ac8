// The tests share what the whole process reads (the test host's appSettings, IOS_DEVICE_DIR, XDG_CONFIG_HOME), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
