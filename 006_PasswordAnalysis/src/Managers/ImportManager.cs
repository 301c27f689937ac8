using System.Collections.Generic;
using PasswordAnalysis.Models;

namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// State of the import flow: the chosen exporter, the parsed entries and the result. One
    /// instance, whether reached through GetInstance or Singleton&lt;ImportManager&gt;.
    /// </summary>
    public class ImportManager : Singleton<ImportManager>
    {
        public event SelectedFileTypeChangedEventHandler SelectedFileTypeChangedEvent;

        public ImportFileType SelectedFileType { get; set; }

        public List<DeviceFileInfo> FileDatas { get; set; } = new List<DeviceFileInfo>();

        public ImportStatus ImportStatus { get; set; }

        /// <summary>
        /// Tells the listeners that the selected exporter may have changed.
        /// </summary>
        public static void CheckSelectFileType()
        {
            GetInstance().SelectedFileTypeChangedEvent?.Invoke();
        }
    }
}
