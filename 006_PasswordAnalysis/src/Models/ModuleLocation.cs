namespace PasswordAnalysis.Models
{
    /// <summary>
    /// 模块位置
    /// </summary>
    public enum ModuleLocation
    {
        /// <summary>
        /// 导出密码
        /// </summary>
        PasswordExport,

        /// <summary>
        /// 历史记录
        /// </summary>
        History,

        /// <summary>
        /// 导入密码
        /// </summary>
        PasswordImport,

        None
    }
}
