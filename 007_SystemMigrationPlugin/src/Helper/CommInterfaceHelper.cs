/*
 * Holds the plugin's shared service objects in static fields, along with a static device-change
 * event. InitCommonInterface must run first: until then every field is null, and callers that log
 * through logBase, such as CompareHelper, would fail. Handlers subscribe to DeviceChangedEvent,
 * DeviceChange notifies them, and DeviceChangedEventClear detaches all of them.
 */
using System;
using PluginInterface.CBS;
using PluginInterface.Native;
using PluginInterface.Register;
using TS.Base;

namespace SystemMigrationPlugin.Helper
{
    /// 公共接口
    public static class CommInterfaceHelper
    {
        /// 注册表接口
        public static IRegister register;
        /// 镜像相关接口
        public static ICbs cbs;
        /// 日志接口
        public static ILogBase logBase;
        /// 语言接口
        public static ILanguageBase languageBase;
        /// 统计接口
        public static IGABase gABase;
        /// 指定签名、获取iCode相关接口
        public static INative native;
        /// <summary>
        /// 设备更改事件
        /// </summary>
        public static event EventHandler<EventArgs> DeviceChangedEvent;
        /// <summary>
        /// 公共接口初始化
        /// </summary>
        /// <param name="register"></param>
        /// <param name="cbs"></param>
        /// <param name="logBase"></param>
        /// <param name="languageBase"></param>
        /// <param name="gABase"></param>
        /// <param name="native"></param>
        public static void InitCommonInterface(IRegister register, ICbs cbs, ILogBase logBase, ILanguageBase languageBase, IGABase gABase, INative native)
        {
            // Each argument is stored as given, including null; a second call replaces all six
            // references.
            CommInterfaceHelper.register = register;
            CommInterfaceHelper.cbs = cbs;
            CommInterfaceHelper.logBase = logBase;
            CommInterfaceHelper.languageBase = languageBase;
            CommInterfaceHelper.gABase = gABase;
            CommInterfaceHelper.native = native;
        }

        /// <summary>
        /// 设备更改
        /// </summary>
        public static void DeviceChange()
        {
            var arg = new EventArgs();
            if (DeviceChangedEvent != null)
            {
                // The sender passed to handlers is the gABase field, so it is null if
                // InitCommonInterface has not run; with no subscribers the null check above makes
                // this call a no-op.
                DeviceChangedEvent.Invoke(gABase, arg);
            }
        }
        /// <summary>
        /// 清除设备更改相关消息
        /// </summary>
        public static void DeviceChangedEventClear()
        {
            if (DeviceChangedEvent != null)
            {
                // GetInvocationList returns a separate array, so removing handlers inside the loop
                // does not disturb the iteration; once every delegate is removed the event is null
                // and DeviceChange raises nothing.
                foreach (var tmpDelegate in DeviceChangedEvent.GetInvocationList())
                {
                    DeviceChangedEvent -= tmpDelegate as EventHandler<EventArgs>;
                }
            }

        }
    }
}
