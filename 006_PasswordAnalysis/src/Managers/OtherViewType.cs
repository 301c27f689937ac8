namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// 其他扫描界面显示项 
    /// </summary>
    public enum OtherViewType
    {
        /// <summary>
        /// 空白
        /// </summary>
        None=0,

        /// <summary>
        /// 无法识别
        /// </summary>
        Unrecognized,

        /// <summary>
        /// 历史密码
        /// </summary>
        History,
        /// <summary>
        /// 设备密码
        /// </summary>
        Password,

        /// <summary>
        /// 备份解析
        /// </summary>
        BackupAndDecrypt,

        /// <summary>
        /// 导入文件
        /// </summary>
        ImportFile,

        /// <summary>
        /// 文件数据导入
        /// </summary>
        ImportSource,
        /// <summary>
        /// 文件数据
        /// </summary>
        ImportFileData,
        /// <summary>
        /// Values are implicit from None = 0, so inserting a member shifts every later value.
        /// Importing is currently 9.
        /// </summary>
        PasswordTutorial, //查看密码教程
        Importing,

    }
}
