
namespace PasswordAnalysis.Models
{
    public interface IPasswordFile
    {
        /// <summary>
        /// Builds a DeviceFileInfo from this file's data. The caller supplies fileName.
        /// </summary>
        DeviceFileInfo ToDeviceFileInfo(string fileName);
    }

    /// <summary>
    /// 固定类型的文件
    /// </summary>
    public enum ImportFileType
    {
        /// <summary>
        /// 未知类型
        /// </summary>
        None,

        /// <summary>
        /// Chrome
        /// </summary>
        Chrome,

        /// <summary>
        /// OnePassword
        /// </summary>
        OnePassword,

        /// <summary>
        /// LastPass
        /// </summary>
        LastPass,

        /// <summary>
        /// Dashlane
        /// </summary>
        Dashlane,

        /// <summary>
        /// Keeper
        /// </summary>
        Keeper,

        /// <summary>
        /// 自定义
        /// </summary>
        Custom
    }
}
