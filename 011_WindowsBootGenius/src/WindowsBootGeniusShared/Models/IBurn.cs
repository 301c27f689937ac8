namespace WindowsBootGeniusShared.Models
{
    /// <summary>
    /// A burn engine for one kind of device; each engine has its own result codes.
    /// </summary>
    public interface IBurn
    {
        int StartBurn(DeviceInfo curDevice, string curISO, bool forceBurn);
        int StopBurn();
    }

    public enum BurnCDErrorCode
    {
        BURNCD_ERR_SUCESS = 0,
        BURNCD_ERR_7Z_FAIL,
        BURNCD_ERR_ADD_LICENSE_FAIL,
        BURNCD_ERR_INIT_RECORDER_FAIL,
        BURNCD_ERR_INSERT_NO_CD,
        BURNCD_ERR_MEDIATYPE_UNKNOW,
        BURNCD_ERR_ERASE_CD,
        BURNCD_ERR_MEDIATYPE_UNWRITABLE,
        BURNCD_ERR_RECORDER_NOT_SUPPORT,
        BURNCD_ERR_BURN_BOOTABLE_FAIL,
    }

    public enum BurnUSBErrorCode
    {
        BURNUSB_ERR_INIT_RECORDER_FAIL = 1001,
        BURNUSB_ERR_INSERT_NO_USB,
        BURNUSB_ERR_ADD_LICENSE_FAIL,
    }
}
