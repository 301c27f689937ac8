using System;

namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// Carries no data; raising the event is itself the signal of failure.
    /// </summary>
    public class BackupOrDecryptFailedEventArgs : EventArgs { }
}
