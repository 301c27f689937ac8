/*
 * Exposes a calendar manager to MEF consumers under ICalendarManager and follows the standard
 * Dispose pattern.
 */
using System;
using libts.service.ios.framework;
using System.ComponentModel.Composition;
using TS.Foundation;

[Export(typeof(ICalendarManager))]
public unsafe partial class CalendarManagerImpl : ICalendarManager, IDisposable
{
	public CalendarManagerImpl(TSCalendarManager* pCalendarManager)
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
