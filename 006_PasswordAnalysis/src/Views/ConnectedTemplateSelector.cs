/*
 * Picks the DataTemplate for a connected device from its DeviceStateType. Templates are resolved
 * by key from the resources around the container's parent ContentControl. For the Normal state it
 * also checks the active device: an untrusted device gets TrustTemplate, a locked one
 * LockedTemplate, and otherwise NormalTemplate. Recovery and Dfu have their own templates. A null
 * item, another state, or a parent that is not a ContentControl falls back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using DeviceService;
using AppService;
using TS.UI;
using TS.UI.Presentations;
using TS.UI.Controls;
using PasswordAnalysis.Services;
using PasswordAnalysis.Controls;
using PasswordAnalysis.Models;
using PasswordAnalysis.ViewModels;
using PasswordAnalysis.Managers;

namespace PasswordAnalysis.Views
{
    public class ConnectedTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Fetched once; the active device is read again at each selection, so trust and lock
        /// reflect the current state.
        /// </summary>
        private DeviceManager _deviceManager;

        public ConnectedTemplateSelector()
        {
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return base.SelectTemplate(item, container);
            }

            // Unboxing requires the item to be a DeviceStateType; any other type throws
            // InvalidCastException.
            var stateType = (DeviceService.DeviceStateType)item;

            // FindResource searches upward from this parent and throws if the key is not found.
            ContentControl cc = VisualTreeHelperEx.GetParent(container) as ContentControl;

            if (cc != null)
            {
                switch (stateType)
                {
                    case DeviceService.DeviceStateType.Normal:
                        //对于普通手机，必须进行是否已经trust等判断

                        DeviceContext context = _deviceManager.GetActiveDevice();
                        if (context != null)
                        {
                            // Trust is checked before lock: an untrusted, locked device gets
                            // TrustTemplate. With no active device, NormalTemplate is used.
                            if (context.IsTrust == false)
                            {
                                return (DataTemplate)cc.FindResource("TrustTemplate");
                            }
                            else if (context.IsLocked)
                            {
                                return (DataTemplate)cc.FindResource("LockedTemplate");
                            }
                        }
                   
                        return (DataTemplate)cc.FindResource("NormalTemplate");
                    case DeviceService.DeviceStateType.Recovery:
                        return (DataTemplate)cc.FindResource("RecoveryTemplate");
                    case DeviceService.DeviceStateType.Dfu:
                        return (DataTemplate)cc.FindResource("DfuTemplate");                      
                }
            }
            return base.SelectTemplate(item, container);
        }
    }
}
