using System;
using libts.service.ios;
using System.ComponentModel.Composition;
using TS.Foundation;

[Export(typeof(IInfoManager))]
public unsafe partial class InfoManagerImpl : IInfoManager, IDisposable
{
	/// <summary>
	/// The native manager pointer passed here is not stored.
	/// </summary>
	public InfoManagerImpl(TSInfoManager* pInfoManager)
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
