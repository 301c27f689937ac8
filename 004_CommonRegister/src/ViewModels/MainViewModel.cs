using System.ComponentModel;
using System.Globalization;
using System.IO;
using CommonRegister.Helpers;
using DllWrapper.FeedBack;

namespace CommonRegister.ViewModels
{
    /// <summary>
    /// View model of the feedback window: the message, the sender's e-mail and the send.
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged
    {
        public static MainViewModel Instance { get; } = new MainViewModel();

        public event PropertyChangedEventHandler PropertyChanged;

        public CultureInfo CurrentLanguage { get; set; }
        public int ProductId { get; set; }
        public string ExtraInfo { get; set; }
        public string Email { get; set; }
        public string Content { get; set; }
        public string IconImage { get; private set; }

        private string message;
        public string Message
        {
            get { return message; }
            private set
            {
                message = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Message)));
            }
        }

        /// <summary>Takes the images the host set on ResourceDictionaryHelper.</summary>
        public void InitImages()
        {
            IconImage = ResourceDictionaryHelper.IconPath;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        /// <summary>
        /// Zips the host's log folder and hands it with the message to the feedback service.
        /// </summary>
        public bool Send()
        {
            string zipFile = string.Empty;
            string logDir = CommonUrlAction.CompressLog?.Invoke();
            if (!string.IsNullOrEmpty(logDir) && Directory.Exists(logDir))
            {
                FeedBackHelper.CreateZipFile(logDir, true);
                zipFile = Path.Combine(logDir, "fileZip.zip");
            }
            FeedBackService.Submit(ProductId, Email, Content, ExtraInfo, zipFile);
            Message = "Thank you, your feedback has been sent.";
            return true;
        }
    }
}
