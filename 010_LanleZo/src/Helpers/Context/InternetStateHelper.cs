/*
 * Checks internet connectivity through the WinINet InternetGetConnectedState call and reduces the
 * answer to a status code: 0 for connected, and 1 for not connected or for a failed call. On
 * success it logs each connection-type flag that was reported.
 */
using System;

namespace LanleZo.Helpers.Context
{
    public class InternetStateHelper
    {
        [System.Runtime.InteropServices.DllImport("winInet.dll ")]
        private static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);
        private const int INTERNET_CONNECTION_MODEM = 0x1; // 采用调制解调器上网
        private const int INTERNET_CONNECTION_LAN = 0x2; // 采用网卡上网
        private const int INTERNET_CONNECTION_PROXY = 0x4; // 采用代理上网
        private const int INTERNET_CONNECTION_MODEM_BUSY = 0x8;
        /// <summary>
        /// 获取网络连接状态
        /// 0 网络正常
        /// 1 网络异常
        /// </summary>
        /// <returns>0: 正常</returns>
        public static int InternetState()
        {
            try
            {
                int dwFlag = 0;
                // A false result returns 1 at once, without logging any flags.
                if (!InternetGetConnectedState(ref dwFlag, 0))
                {
                    return 1;
                }
                // The flags are bits and can combine, so a dwFlag of 0x6 logs both the
                // network-card line and the proxy line.
                if ((dwFlag & INTERNET_CONNECTION_MODEM) != 0)
                {
                    LogHelper.WriteLog("采用调治解调器上网");
                }
                if ((dwFlag & INTERNET_CONNECTION_LAN) != 0)
                {
                    LogHelper.WriteLog("采用网卡上网");
                }
                if ((dwFlag & INTERNET_CONNECTION_PROXY) != 0)
                {
                    LogHelper.WriteLog("采用代理上网");
                }
                if ((dwFlag & INTERNET_CONNECTION_MODEM_BUSY) != 0)
                {
                    LogHelper.WriteLog("MODEM被其他非INTERNET连接占用");
                }
                // Any true result gives 0, whatever flags were or were not logged.
                return 0;
            }
            catch (Exception ex)
            {
                // A failure to load or call the native function also lands here and is reported as
                // 1.
                LogHelper.WriteErrorLog(" InternetState Exception:" + ex.Message, ex);
                return 1;
            }

        }
    }
}
