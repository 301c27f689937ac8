/*
 * Serves IFileManager over a native file manager and owns one file-process callback, which
 * Dispose(true) frees through ReleaseCallbacks.
 */
using System;
using libts.core;
using libts.service.ios;
using TS.Foundation;
using TS.Foundation.Data.File;
using System.ComponentModel.Composition;
using libts.iTunesMobileDevice;
using libts.iOS;

[Export(typeof(IFileManager))]
public unsafe partial class FileManagerImpl : IFileManager, IDisposable
{
	private TSFileManager* m_pFileManager;
	private TSFileProcessCallback* m_pFileProcessCallback;

	/// <summary>
	/// Frees the callback only when set and nulls the field, so a second call does nothing.
	/// </summary>
	private void ReleaseCallbacks()
	{
		TSFileProcessCallback* processCallback = m_pFileProcessCallback;
		if (processCallback != null)
		{
			NativeMethods.Delete(processCallback, 4u);
			m_pFileProcessCallback = null;
		}
	}

	public virtual int CleanTempFiles(string deviceID)
	{
		return 0;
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
