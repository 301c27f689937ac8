namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// 密码备份
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public delegate void BackupOrDecryptFailedEventHandler(object sender, BackupOrDecryptFailedEventArgs args);
}
