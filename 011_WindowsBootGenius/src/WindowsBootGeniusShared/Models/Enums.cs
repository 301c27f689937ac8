namespace WindowsBootGeniusShared.Models
{
    public enum BootableDevice
    {
        Device_USB,
        Device_CD,
    }

    public enum MsgReturnModel
    {
        None,
        ButtonFirst,
        ButtonSecond,
    }

    public enum IconModel
    {
        None,
        Success,
        Error,
        Warning,
    }

    public enum RegisterDlgReturnModel
    {
        None,
        Register,
        BuyNow,
        FreeTrial,
    }

    public enum FunctionModule
    {
        Module_Repair,
        Module_Instruction,
    }

    /// <summary>How the burn-success guide was entered.</summary>
    public enum EnterBurnSuccessFlag
    {
        Other,
        BurnSuccess,
    }

    public enum GuidePageType
    {
        BurnGuidePage1,
        BurnGuidePage2,
        BurnGuidePage3,
        BurnGuidePage4,
    }

    /// <summary>State of the rescue ISO on this computer.</summary>
    public enum IsoStatus
    {
        None,
        Downloading,
        Downloaded,
        Failed,
    }

    /// <summary>Why the last download or burn failed, as the fail pages show it.</summary>
    public enum FailReasons
    {
        None,
        DownloadFailed,
        NoDisc,
        NotWritable,
        DeviceRemoved,
        ExtractFailed,
        PartitionFailed,
        EraseFailed,
        LicenseFailed,
        RecorderNotSupported,
        BurnFailed,
    }

    /// <summary>The messenger token of the guide-step messages.</summary>
    public static class BurnGuideStepToken
    {
        public static readonly object Page = new object();
    }
}
