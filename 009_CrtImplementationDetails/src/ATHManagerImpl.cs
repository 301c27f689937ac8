/*
 * Exposes an ATH manager to MEF consumers under IATHManager and follows the standard Dispose
 * pattern, so finalization is suppressed after an explicit Dispose.
 */
using System;
using libts.core;
using libts.service.ios;
using System.ComponentModel.Composition;
using TS.Foundation;

[Export(typeof(IATHManager))]
public unsafe partial class ATHManagerImpl : IATHManager, IDisposable
{
	public ATHManagerImpl(TSATHManager* pATHManager)
	{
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
