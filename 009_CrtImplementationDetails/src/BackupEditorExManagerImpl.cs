/*
 * Drives a native backup-editor context through IBackupEditorEx. StartEdit and Close touch native
 * code only while a context is held. EndEdit sends its commit flag as 1 or 0, and disposing closes
 * the context.
 */
using System;
using System.ComponentModel.Composition;
using TS.Foundation;

[Export(typeof(IBackupEditorEx))]
public unsafe partial class BackupEditorExManagerImpl : IBackupEditorEx, IDisposable
{
	/// <summary>
	/// Stays null until a context is assigned; Close resets it to null, so later Close or StartEdit
	/// calls become no-ops.
	/// </summary>
	protected void* m_backupEditorContext;

	public BackupEditorExManagerImpl()
	{
		m_backupEditorContext = null;
	}

	public virtual void Close()
	{
		void* context = m_backupEditorContext;
		if (context != null)
		{
			NativeMethods.BackupEditorExClose(context);
		}
		m_backupEditorContext = null;
	}

	/// <summary>
	/// Returns 0 without calling native code when no context is held.
	/// </summary>
	public virtual int StartEdit()
	{
		int result = 0;
		void* context = m_backupEditorContext;
		if (context != null)
		{
			result = (int)NativeMethods.BackupEditorExStartEdit(context);
		}
		return result;
	}

	public virtual int EndEdit(bool isCommit)
	{
		return (int)NativeMethods.BackupEditorExEndEdit(m_backupEditorContext, isCommit ? 1 : 0);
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
