/*
 * Pairs one MainInfos configuration with an IsOpenOnce flag.
 */
namespace WindowsBootGenius.Models
{
    /// <summary>
    /// 注册登录弹窗配置信息
    /// </summary>
    public class GetRegisterLimitConfig
    {
        public MainInfos MainInfos { get; set; }

        public bool IsOpenOnce { get; set; }
    }
}
