// Stand-in for the outside iOS restore engine (Restore): the messages its callers listen to; the restore into the
// device folder is written with the import flow.
using Messenger;

namespace Restore
{
    public class RestoreBeginMessage : MessageBase { }

    public class RestoreReadyMessage : MessageBase { }

    public class RestoreReadyCompleteMessage : MessageBase { }

    public class RestoreProgressMessage : MessageBase
    {
        public double Progress { get; set; }
    }

    public class RestoreFailMessage : MessageBase { }

    public class RestoreFinishMessage : MessageBase { }
}
