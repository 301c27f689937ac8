namespace PasswordAnalysis.Models
{
    /// <summary>
    /// 导入状态
    /// </summary>
    public enum ImportStatus
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 正在运行
        /// </summary>
        Running,

        /// <summary>
        /// 成功
        /// </summary>
        Succeed,

        /// <summary>
        /// 失败
        /// </summary>
        Failed
    }
}
