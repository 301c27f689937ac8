/*
 * Declares a contract for keeping devices in a string-keyed table alongside a current device, with
 * events for when a device connects, changes status, disconnects, or becomes the active device.
 */
using System.Collections.Generic;

namespace AndroidProc
{
    public interface IDeviceManager
    {
        event DeviceConnectedEventHandler DeviceConnectedEvent;
        event DeviceStatusChangedEventHandler DeviceStatusChangedEvent;
        event DeviceDisconnectedEventHandler DeviceDisconnectedEvent;
        event ActiveDeviceChangedEventHandler ActiveDeviceChangedEvent;

        Dictionary<string, DeviceBaseInfo> Devices { get; }
        DeviceBaseInfo CurrentDevice { get; }
        void AddDevice(string key, DeviceListenerMessage msg, DeviceStatus status);
        void DeleteDevice(string key);
        void ClearData();
    }
}
