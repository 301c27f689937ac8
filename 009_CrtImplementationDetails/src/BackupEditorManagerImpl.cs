/*
 * Drives a native BackupEditorContext through IBackupEditor. StartEdit and Close call native code
 * only while a context is held, and Dispose(true) closes it.
 */
using System;
using System.ComponentModel.Composition;
using libts.service.ios;
using TS.Foundation;

[Export(typeof(IBackupEditor))]
public unsafe partial class BackupEditorManagerImpl : IBackupEditor, IDisposable
{
	/// <summary>
	/// Null means no open context; Close always sets it back to null, even when it was already
	/// null.
	/// </summary>
	protected BackupEditorContext* m_backupEditorContext;

	public BackupEditorManagerImpl()
	{
		m_backupEditorContext = null;
	}

	public virtual void Close()
	{
		BackupEditorContext* context = m_backupEditorContext;
		if (context != null)
		{
			NativeMethods.BackupEditorClose(context);
		}
		m_backupEditorContext = null;
	}

	/// <summary>
	/// Returns 0 with no native call when the context is null; otherwise it returns the native
	/// result cast to int.
	/// </summary>
	public virtual int StartEdit()
	{
		int result = 0;
		BackupEditorContext* context = m_backupEditorContext;
		if (context != null)
		{
			result = (int)NativeMethods.BackupEditorStartEdit(context);
		}
		return result;
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			Close();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
