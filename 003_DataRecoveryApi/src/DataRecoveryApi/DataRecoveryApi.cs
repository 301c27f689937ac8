/*
 * Exposes one shared instance, created lazily under a lock, whose methods pass scan setup,
 * stopping and teardown on to static calls on Module1. The instance also holds a log folder, a
 * temp folder and a scan callback, which StopScan clears once stopping has returned.
 */
using System;
using TS.Foundation.Entity;
using TS.Foundation.Enums;
using System.Runtime.CompilerServices;
namespace DataRecoveryApi
{
    //扫描过程中的回调函数
    public delegate void StartScanCallBack(EnumCallbackType type, String info, int info_len);

    public class DataRecoveryApi
    {
        public String LogFolder;
        public String TmpFolder;
        private static object _objLock = new object();
        private static DataRecoveryApi _instance;

        //在扫描过程中的回调
        public StartScanCallBack ScanCallback;

        private DataRecoveryApi()
        {
        }

#region 函数
        public void Uninit()
        {
            Module1.UninitPackageData();
        }

        public int StopScan()
        {
            int result = Module1.StopPackage();

            // Instance() returns this same object, because the constructor is private and only
            // Instance creates it. The callback is therefore dropped only after
            // Module1.StopPackage has produced its result.
            Instance().ScanCallback = null;
            return result;
        }

        public int AddScanType(EnumScanType third_type)
        {
            return Module1.AddTypeNeedScan(third_type);
        }

        public void AddFileFinish()
        {
            Module1.AddPackageFileFinish();
        }
#endregion

        public static DataRecoveryApi Instance()
        {
            // This is double-checked locking. The outer test skips the lock once the instance
            // exists. The inner test stops two threads that both saw null from each building an
            // instance.
            if (_instance == null)
            {
                lock(_objLock)
                {
                    if (_instance == null)
                    {
                        _instance = new DataRecoveryApi();
                    }
                }
            }

            return _instance;
        }

    }
}
