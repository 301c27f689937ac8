using System;
using System.Threading.Tasks;
using System.Windows;
using TS.MvvmLight.Command;
using WindowsBootGenius.Downloader;
using WindowsBootGenius.Manager;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.ViewModels
{
    /// <summary>
    /// Burns the downloaded ISO to the chosen device with the engine for it, then shows the success page or
    /// the fail page with the reason.
    /// </summary>
    public class RepairBurnPageVM : VMBase
    {
        private bool _isBurning;
        public bool IsBurning
        {
            get { return _isBurning; }
            set
            {
                if (_isBurning == value)
                    return;
                _isBurning = value;
                RaisePropertyChanged("IsBurning");
            }
        }

        public string DeviceName
        {
            get { return CommonVM.Instance.CurSelDevice?.deviceName; }
        }

        public DelegateCommand ExecutePageLoaded
        {
            get { return new DelegateCommand(OnPageLoaded); }
        }

        /// <summary>A page that loads again while a burn runs does not start a second one.</summary>
        private async void OnPageLoaded()
        {
            if (!CommonVM.Instance.IsBurnPageNeedLoad)
                return;
            CommonVM.Instance.IsBurnPageNeedLoad = false;
            MainWindowVM mainWindow = Application.Current.MainWindow.DataContext as MainWindowVM;
            mainWindow?.SetLeftButtonsDisabled(true, 1);
            IsBurning = true;
            DeviceInfo device = CommonVM.Instance.CurSelDevice;
            string iso = PEDownloader.IsoFile;
            FailReasons reason;
            try
            {
                reason = await Task.Run(() => Burn(device, iso));
            }
            catch (Exception ex)
            {
                // An engine that throws (a missing native library, a recorder without a drive letter) fails the burn.
                ld.Error(ex, "Burn of {0} failed.", device?.deviceName);
                reason = FailReasons.BurnFailed;
            }
            IsBurning = false;
            CommonVM.Instance.IsBurnPageNeedLoad = true;
            mainWindow?.SetLeftButtonsDisabled(false, 1);
            CommonVM.Instance.CurFailReason = reason;
            ld.Info("Burn of {0} ended: {1}", device?.deviceName, reason);
            Navigate.NavigateTo(reason == FailReasons.None ? PageToken.RepairBurnSuccessPage : PageToken.RepairBurnFailPage);
        }

        /// <summary>CD/DVD burns with IMAPI2; USB with the raw-write engine where it is supported and lists the stick, else classically.</summary>
        public static FailReasons Burn(DeviceInfo device, string iso)
        {
            if (device == null)
                return FailReasons.DeviceRemoved;
            if (device.deviceType == BootableDevice.Device_CD)
                return CDFailReason(BurnCDHelper.GetInstance().StartBurn(device, iso, false));
            if (CommonHelper.IsSupportRufusBurn() && device.DeviceStrID != "null")
                return RufusFailReason(RufusBurnManager.GetInstance().RufusBurnPEToUsbDisk(device, iso));
            return UsbFailReason(BurnUsbHelper.GetInstance().StartBurn(device, iso, false));
        }

        /// <summary>BurnCDHelper's result: a BurnCDErrorCode, or the raw "no disc" HRESULT.</summary>
        public static FailReasons CDFailReason(int result)
        {
            if (result == -1062600190)
                return FailReasons.NoDisc;
            switch ((BurnCDErrorCode)result)
            {
                case BurnCDErrorCode.BURNCD_ERR_SUCESS: return FailReasons.None;
                case BurnCDErrorCode.BURNCD_ERR_7Z_FAIL: return FailReasons.ExtractFailed;
                case BurnCDErrorCode.BURNCD_ERR_ADD_LICENSE_FAIL: return FailReasons.LicenseFailed;
                case BurnCDErrorCode.BURNCD_ERR_INSERT_NO_CD: return FailReasons.NoDisc;
                case BurnCDErrorCode.BURNCD_ERR_MEDIATYPE_UNKNOW:
                case BurnCDErrorCode.BURNCD_ERR_MEDIATYPE_UNWRITABLE: return FailReasons.NotWritable;
                case BurnCDErrorCode.BURNCD_ERR_ERASE_CD: return FailReasons.EraseFailed;
                case BurnCDErrorCode.BURNCD_ERR_INIT_RECORDER_FAIL:
                case BurnCDErrorCode.BURNCD_ERR_RECORDER_NOT_SUPPORT: return FailReasons.RecorderNotSupported;
                default: return FailReasons.BurnFailed;
            }
        }

        /// <summary>BurnUsbHelper's result: 1 is success, the rest are its step codes.</summary>
        public static FailReasons UsbFailReason(int result)
        {
            switch (result)
            {
                case 1: return FailReasons.None;
                case 0:
                case 127:
                case 37: return FailReasons.PartitionFailed;
                case 35: return FailReasons.DeviceRemoved;
                case 38: return FailReasons.ExtractFailed;
                case 40: return FailReasons.LicenseFailed;
                default: return FailReasons.BurnFailed;
            }
        }

        /// <summary>RufusBurnManager's result: 0 is success, else a BurnUSBErrorCode or the engine's code.</summary>
        public static FailReasons RufusFailReason(int result)
        {
            switch (result)
            {
                case 0: return FailReasons.None;
                case (int)BurnUSBErrorCode.BURNUSB_ERR_INIT_RECORDER_FAIL:
                case (int)BurnUSBErrorCode.BURNUSB_ERR_INSERT_NO_USB: return FailReasons.DeviceRemoved;
                case (int)BurnUSBErrorCode.BURNUSB_ERR_ADD_LICENSE_FAIL: return FailReasons.LicenseFailed;
                default: return FailReasons.BurnFailed;
            }
        }
    }
}
