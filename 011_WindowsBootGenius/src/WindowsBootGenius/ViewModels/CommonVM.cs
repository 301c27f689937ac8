/*
 * Holds application-wide selection and status shared by view models through one lazily created
 * instance. This covers the chosen system and target device, failure reason, ISO size and status,
 * remembered page, current module, largest free disk space, and whether the burn page needs
 * loading. Each setter returns early on an equal value and otherwise raises PropertyChanged with
 * its property name, so bindings refresh only on real changes. Other view models read and write it
 * directly; for example, BurnGuidePage4VM reads CurSelDevice for feedback details.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;

using System.IO.Packaging;

using log4net;
using TSCommon;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.ViewModels
{
    public class CommonVM : VMBase
    {
        static CommonVM _instance;
        static readonly object _lockObj = new object();
        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both passed the first test from each creating one.
        /// </summary>
        public static CommonVM Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new CommonVM();
                        }
                    }
                }
                return _instance;
            }
        }

        DeviceInfo curSelSystem;
        public DeviceInfo CurSelSystem
        {
            get { return curSelSystem; }
            set
            {
                // Object.Equals accepts null on either side and otherwise uses DeviceInfo's
                // Equals, which is reference equality unless that type overrides it.
                if (Object.Equals(curSelSystem, value))
                    return;
                curSelSystem = value;
                RaisePropertyChanged("CurSelSystem");
            }
        }

        DeviceInfo curSelDevice;
        /// <summary>
        /// Null means no target device is chosen; BurnGuidePage4VM then reports "Null" for type,
        /// capacity and permission.
        /// </summary>
        public DeviceInfo CurSelDevice
        {
            get { return curSelDevice; }
            set
            {
                if (Object.Equals(curSelDevice, value))
                    return;
                curSelDevice = value;
                RaisePropertyChanged("CurSelDevice");
            }
        }

        FailReasons curFailReason;
        public FailReasons CurFailReason
        {
            get { return curFailReason; }
            set
            {
                if (curFailReason == value)
                    return;
                curFailReason = value;
                RaisePropertyChanged("CurFailReason");
            }
        }

        /// <summary>
        /// Starts with a fixed nonzero size until a value is assigned.
        /// </summary>
        long curIsoFileSize = 1395864371;
        public long CurIsoFileSize
        {
            get { return curIsoFileSize; }
            set
            {
                if (curIsoFileSize == value)
                    return;
                curIsoFileSize = value;
                RaisePropertyChanged("CurIsoFileSize");
            }
        }

        PageToken curPageToRemember;
        /// <summary>
        /// BurnSuccessGuidePageVM sets this to RepairBurnMainPage each time its page loads.
        /// </summary>
        public PageToken CurPageToRemember
        {
            get { return curPageToRemember; }
            set
            {
                if (curPageToRemember == value)
                    return;
                curPageToRemember = value;
                RaisePropertyChanged("CurPageToRemember");
            }
        }

        FunctionModule curModule;
        public FunctionModule CurModule
        {
            get { return curModule; }
            set
            {
                if (curModule == value)
                    return;
                curModule = value;
                RaisePropertyChanged("CurModule");
            }
        }

        IsoStatus curIsoStatus;
        public IsoStatus CurIsoStatus
        {
            get { return curIsoStatus; }
            set
            {
                if (curIsoStatus == value)
                    return;
                curIsoStatus = value;
                RaisePropertyChanged("CurIsoStatus");
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, and the ordinal comparison treats any
        /// difference in case as a change.
        /// </summary>
        string curHardDiskLargestFreeSpace = String.Empty;
        public string CurHardDiskLargestFreeSpace
        {
            get { return curHardDiskLargestFreeSpace; }
            set
            {
                if (String.Equals(curHardDiskLargestFreeSpace, value, StringComparison.Ordinal))
                    return;
                curHardDiskLargestFreeSpace = value;
                RaisePropertyChanged("CurHardDiskLargestFreeSpace");
            }
        }

        /// <summary>
        /// Starts true, so the burn page counts as needing a load until something sets it false.
        /// </summary>
        bool isBurnPageNeedLoad = true;
        public bool IsBurnPageNeedLoad
        {
            get { return isBurnPageNeedLoad; }
            set
            {
                if (isBurnPageNeedLoad == value)
                    return;
                isBurnPageNeedLoad = value;
                RaisePropertyChanged("IsBurnPageNeedLoad");
            }
        }
    }
}
