using System;

namespace PasswordAnalysis.Managers
{
    public class BackupOrDecryptFailedEventArgs : EventArgs
    {
        public BackupOrDecryptFailedEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
