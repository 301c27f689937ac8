/*
 * Exposes a local media manager to MEF consumers under ILocalMediaManager and keeps a pointer to
 * the native manager it wraps.
 */
using System;
using libts.service.itunes;
using libts.service.ios;
using TS.Foundation;
using TS.Foundation.Data.Media;
using System.ComponentModel.Composition;

[Export(typeof(ILocalMediaManager))]
public unsafe partial class LocalMediaManagerImpl : ILocalMediaManager, IDisposable
{
	private TSLocalMediaManager* m_pLocalMediaManager;

	protected virtual void Dispose(bool disposing)
	{
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
