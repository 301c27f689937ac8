namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// 支持导出相关数据格式
    /// </summary>
    public enum ExportType
    {
        /// <summary>
        /// LastPass
        /// </summary>
        LastPass=0,

        /// <summary>
        /// Dashlane
        /// </summary>
        Dashlane,

        /// <summary>
        /// Keeper
        /// </summary>
        Keeper,

        /// <summary>
        /// 1password
        /// </summary>
        OnePassword,

        /// <summary>
        /// chrome
        /// </summary>
        Chrome,

        /// <summary>
        /// CSV
        /// </summary>
        CSV,


    }
}
