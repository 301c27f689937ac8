// The tests share what the whole process reads (the test host's appSettings, IOS_DEVICE_DIR, XDG_CONFIG_HOME), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal static class SharedMessenger
    {
        // The MvvmLight messenger posts its clean-up to the synchronization context it is made on: made under a test's
        // context, the clean-up runs on another thread beside a send, which can then miss the list it reads. Made here
        // without a context, it cleans up within the unregistering call.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void MadeWithoutContext()
        {
            System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            GalaSoft.MvvmLight.Messaging.Messenger.OverrideDefault(new GalaSoft.MvvmLight.Messaging.Messenger());
            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
        }
    }
}
