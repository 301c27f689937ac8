/*
 * Serves IDeviceManager over native device, info and app managers. It holds pointers to native
 * callback objects for connection, restore, backup, firmware check, firmware download and repair.
 * ReleaseCallbacks runs from Dispose(true), deletes the callbacks it covers and nulls their
 * fields. ConverterRestoreAppType maps the managed restore app type onto the native enum by its
 * numeric value.
 */
using System;
using libts.iOS;
using libts.service.ios;
using TS.Foundation;
using TS.Foundation.Data.Device;
using System.ComponentModel.Composition;
using libts.iTunesMobileDevice;

[Export(typeof(IDeviceManager))]
public unsafe partial class DeviceManagerImpl : IDeviceManager, IDisposable
{
	private TSDeviceManager* m_pDeviceManager;
	private TSInfoManager* m_pDeviceInfoManager;
	private TSAppManager* m_pAppManager;
	private TSDeviceConnectCallback* m_pConnectCallback;
	private TSDeviceRestoreCallback* m_pRestoreCallback;
	private DeviceBackupCallback* m_pBackupCallback;
	private TSCheckFirmwareCallback* m_pCheckFirmwareCallback;
	private TSDownloadFirmwareCallback* m_pDownloadFirmwareCallback;
	private TSDeviceRepairCallback* m_pDeviceRepairCallback;

	/// <summary>
	/// Each callback is deleted only when set and its field is nulled right after, so repeated
	/// calls do nothing more. The restore callback is not among those handled here.
	/// </summary>
	private void ReleaseCallbacks()
	{
		DeviceBackupCallback* backupCallback = m_pBackupCallback;
		if (backupCallback != null)
		{
			NativeMethods.Delete(backupCallback, 52u);
			m_pBackupCallback = null;
		}
		TSDeviceConnectCallback* connectCallback = m_pConnectCallback;
		if (connectCallback != null)
		{
			NativeMethods.Delete(connectCallback, 12u);
			m_pConnectCallback = null;
		}
		TSCheckFirmwareCallback* checkFirmwareCallback = m_pCheckFirmwareCallback;
		if (checkFirmwareCallback != null)
		{
			NativeMethods.Delete(checkFirmwareCallback, 4u);
			m_pCheckFirmwareCallback = null;
		}
		TSDownloadFirmwareCallback* downloadFirmwareCallback = m_pDownloadFirmwareCallback;
		if (downloadFirmwareCallback != null)
		{
			NativeMethods.Delete(downloadFirmwareCallback, 4u);
			m_pDownloadFirmwareCallback = null;
		}
		TSDeviceRepairCallback* repairCallback = m_pDeviceRepairCallback;
		if (repairCallback != null)
		{
			NativeMethods.Delete(repairCallback, 4u);
			m_pDeviceRepairCallback = null;
		}
	}

	public virtual string GetDevicePropertyString(string deviceID, string propertyName)
	{
		return string.Empty;
	}

	/// <summary>
	/// Values 0 to 5 pass through by number, so 3 becomes native 3. Anything outside that range,
	/// such as 9 or -1, becomes the native enum's default value, 0.
	/// </summary>
	private _RestoreAppType ConverterRestoreAppType(RestoreAppType appType)
	{
		int value = (int)appType;
		if (value >= 0 && value <= 5)
		{
			return (_RestoreAppType)value;
		}
		return default(_RestoreAppType);
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			ReleaseCallbacks();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
