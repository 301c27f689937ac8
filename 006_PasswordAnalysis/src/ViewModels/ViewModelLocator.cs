namespace PasswordAnalysis.ViewModels
{
    /// <summary>
    /// The view models that outlive their pages, one each.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// One locator for the process; each view model is built on its first read.
        /// </summary>
        private static readonly ViewModelLocator instance = new ViewModelLocator();
        private MainViewModel mainViewModel;
        private HistoryViewModel historyViewModel;
        private ExitRecoveryModeViewModel exitRecoveryModeViewModel;
        private BackupAndDecryptViewModel backupAndDecryptViewModel;

        public static ViewModelLocator GetInstance()
        {
            return instance;
        }

        public MainViewModel MainViewModel
        {
            // Built once and kept, so every page that reads it gets the same instance.
            get { return mainViewModel ?? (mainViewModel = new MainViewModel()); }
        }

        public HistoryViewModel HistoryViewModel
        {
            get { return historyViewModel ?? (historyViewModel = new HistoryViewModel()); }
        }

        public ExitRecoveryModeViewModel ExitRecoveryModeViewModel
        {
            get { return exitRecoveryModeViewModel ?? (exitRecoveryModeViewModel = new ExitRecoveryModeViewModel()); }
        }

        public BackupAndDecryptViewModel BackupAndDecryptViewModel
        {
            get { return backupAndDecryptViewModel ?? (backupAndDecryptViewModel = new BackupAndDecryptViewModel()); }
        }
    }
}
