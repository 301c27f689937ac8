namespace PasswordAnalysis.Views.Dialogs
{
    /// <summary>
    /// 导出状态
    /// </summary>
    public enum ExportState
    {
        /// <summary>
        /// 设备导出
        /// </summary>
        DeviceExport,
        
		/// <summary>
        /// 以往导出
        /// </summary>
        PreviousFilesExport
    }
}
