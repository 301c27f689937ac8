/*
 * Serves IDeviceMediaManager over a native media manager. CancelOperation signals cancellation to
 * an add-media-item callback that may be running.
 */
using System;
using libts.core;
using libts.iOS;
using libts.iTunesMobileDevice;
using libts.service.ios;
using libts.service.ios.framework;
using TS.Foundation;
using TS.Foundation.Data.Media;
using System.ComponentModel.Composition;

[Export(typeof(IDeviceMediaManager))]
public unsafe partial class DeviceMediaManagerImpl : IDeviceMediaManager, IDisposable
{
	private TSMediaManager* m_pMediaManager;
	private TSAddMediaItemCallback* m_pAddMediaItemCallback;

	/// <summary>
	/// Does nothing when no callback is held. Otherwise it sets the int at offset 8 of the callback
	/// to 1 while holding the callback's guard lock at offset 12, so native code that reads the
	/// flag under the same lock sees a consistent value.
	/// </summary>
	public virtual void CancelOperation()
	{
		TSAddMediaItemCallback* callback = m_pAddMediaItemCallback;
		if (callback != null)
		{
			AddMediaItemCallback* mediaCallback = (AddMediaItemCallback*)callback;
			TSGuardLock* guardLock = (TSGuardLock*)((byte*)mediaCallback + 12);
			NativeMethods.LockGuard(guardLock);
			*(int*)((byte*)mediaCallback + 8) = 1;
			NativeMethods.UnlockGuard(guardLock);
		}
	}

	protected virtual void Dispose(bool disposing)
	{
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
