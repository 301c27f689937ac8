/*
 * Serves IAppManager by turning native app-list records into AppInfoWrapper objects, and it owns
 * two native callback objects (install and uninstall). CreateAppObject builds a new wrapper and
 * fills in its name, identifier and version. Separate helpers copy the size and icon fields on
 * demand, and one writes the sizes back into a native record. Dispose(true) releases both
 * callbacks through ReleaseCallbacks.
 */
using System;
using libts.service.ios;
using System.Runtime.InteropServices;
using TS.Foundation;
using TS.Foundation.Data.App;
using System.ComponentModel.Composition;

[Export(typeof(IAppManager))]
public unsafe partial class AppManagerImpl : IAppManager, IDisposable
{
	private TSAppManager* m_pAppManager;
	private AppInstallCallback* m_pAppInstallCallback;
	private AppUninstallCallback* m_pAppUninstallCallback;

	/// <summary>
	/// Deletes only the callbacks that are set and nulls each field afterwards, so a second call,
	/// for example from a repeated Dispose, finds nulls and frees nothing twice.
	/// </summary>
	private void ReleaseCallbacks()
	{
		AppUninstallCallback* uninstallCallback = m_pAppUninstallCallback;
		if (uninstallCallback != null)
		{
			NativeMethods.Delete(uninstallCallback, 8u);
			m_pAppUninstallCallback = null;
		}
		AppInstallCallback* installCallback = m_pAppInstallCallback;
		if (installCallback != null)
		{
			NativeMethods.Delete(installCallback, 8u);
			m_pAppInstallCallback = null;
		}
	}

	private AppInfoWrapper CreateAppObject(_AppListInfo* pAppInfo)
	{
		AppInfoWrapper appObject = new AppInfoWrapper();
		CopyAppObjectFromAppInfo(pAppInfo, ref appObject);
		return appObject;
	}

	/// <summary>
	/// The record holds pointers to UTF-8 text rather than inline text: name at byte offset 0,
	/// identifier at 4 and version at 12; offset 8 is not read here.
	/// </summary>
	private void CopyAppObjectFromAppInfo(_AppListInfo* pAppInfo, ref AppInfoWrapper appObject)
	{
		byte* info = (byte*)pAppInfo;
		appObject.Name = StringConverter.ToCSharpString(*(sbyte**)info, 65001u);
		appObject.Identifier = StringConverter.ToCSharpString(*(sbyte**)(info + 4), 65001u);
		appObject.Version = StringConverter.ToCSharpString(*(sbyte**)(info + 12), 65001u);
	}

	private void CopyAppObjectSizeAttributeFromAppInfo(_AppListInfo* pAppInfo, ref AppInfoWrapper appObject)
	{
		byte* info = (byte*)pAppInfo;
		appObject.Size = *(long*)(info + 16);
		appObject.DocumentSize = *(long*)(info + 24);
	}

	/// <summary>
	/// Copies nothing when the count at offset 52 is zero or negative. An Icon array that already
	/// exists is reused rather than resized, so it must hold at least that many bytes or
	/// Marshal.Copy throws.
	/// </summary>
	private void CopyAppObjectIconAttributeFromAppInfo(_AppListInfo* pAppInfo, ref AppInfoWrapper appObject)
	{
		byte* info = (byte*)pAppInfo;
		int iconSize = *(int*)(info + 52);
		if (iconSize > 0)
		{
			if (appObject.Icon == null)
			{
				appObject.Icon = new byte[iconSize];
			}
			Marshal.Copy(new IntPtr(*(void**)(info + 56)), appObject.Icon, 0, iconSize);
		}
	}

	/// <summary>
	/// Writes Size and DocumentSize to offsets 16 and 24, the same offsets
	/// CopyAppObjectSizeAttributeFromAppInfo reads, so a round trip keeps both values.
	/// </summary>
	private void CopyAppInfoSizeAttributeFromAppObject(ref AppInfoWrapper appObject, _AppListInfo* pAppInfo)
	{
		byte* info = (byte*)pAppInfo;
		*(long*)(info + 16) = appObject.Size;
		*(long*)(info + 24) = appObject.DocumentSize;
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
