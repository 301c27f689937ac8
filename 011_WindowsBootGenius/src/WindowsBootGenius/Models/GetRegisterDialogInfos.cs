/*
 * Shapes for a list of register and login dialog configurations. Each entry holds a main id, a
 * popup timing string and whether several popups are allowed.
 */
using System.Collections.Generic;

namespace WindowsBootGenius.Models
{
    /// <summary>
    /// 服务端上传的注册登录弹窗的具体配置
    /// </summary>
    public class GetRegisterDialogInfos
    {
        public List<MainInfos> configurations { get; set; }
    }

    /// <summary>
    /// 总配置信息
    /// </summary>
    public class MainInfos
    {
        public int mainpid { get; set; }

        public string popup_timing { get; set; }

        public bool allow_multiple_popups { get; set; }
    }
}
