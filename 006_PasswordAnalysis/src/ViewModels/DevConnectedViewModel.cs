namespace PasswordAnalysis.ViewModels
{
    /// <summary>
    /// Base of the pages shown while a device is connected; they follow the device through
    /// DeviceStateViewModelBase.
    /// </summary>
    public class DevConnectedViewModel : DeviceStateViewModelBase
    {
    }
}
