using System;
using libts.service.ios.framework;
using System.ComponentModel.Composition;
using TS.Foundation;

[Export(typeof(INoteManager))]
public unsafe partial class NoteManagerImpl : INoteManager, IDisposable
{
	/// <summary>
	/// The native manager pointer passed here is not stored.
	/// </summary>
	public NoteManagerImpl(TSNoteManager* pNoteManager)
	{
	}

	/// <summary>
	/// Holds no resources, so there is nothing to release.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
