using System;
using DeviceService;
using Messenger;
using PasswordAnalysis.Services;
using TS.UI.Presentations;

namespace PasswordAnalysis.ViewModels
{
    /// <summary>
    /// Base of the pages shown while a device is connected; they follow the device through
    /// DeviceStateViewModelBase. As the view model of DevConnectedView it gives the state of the
    /// device, which chooses the page's content.
    /// </summary>
    public class DevConnectedViewModel : DeviceStateViewModelBase
    {
        private DeviceStateType? deviceState;

        /// <summary>
        /// Null without a device.
        /// </summary>
        public DeviceStateType? DeviceState
        {
            get { return deviceState; }
            set
            {
                deviceState = value;
                OnNotifyPropertyChanged("DeviceState");
            }
        }

        /// <summary>
        /// The base's registrations, which OnDeactivate removes, also show the new state.
        /// </summary>
        public override void OnActive()
        {
            base.OnActive();
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(DeviceConnectedMessage), new Action<MessageBase>(msg => ShowDeviceState()));
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(DeviceDisconnectedMessage), new Action<MessageBase>(msg => ShowDeviceState()));
            ShowDeviceState();
        }

        /// <summary>
        /// A trust or lock change keeps the state, so it is cleared first for the content to be
        /// chosen again.
        /// </summary>
        private void ShowDeviceState()
        {
            DeviceContext device = PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice();
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                DeviceState = null;
                DeviceState = device?.State;
            });
        }
    }
}
