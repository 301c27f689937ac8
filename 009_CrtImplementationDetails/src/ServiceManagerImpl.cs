/*
 * Exported through MEF as IServiceManager. The constructor accepts a native service manager
 * pointer but stores nothing, and disposal only suppresses finalization.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel.Composition;
using CYSAREX.Foundation;

[Export(typeof(IServiceManager))]
public class ServiceManagerImpl : IServiceManager, IDisposable
{
    #region IServiceManager

    #endregion

    #region Ctors

    /// <summary>
    /// The pointer argument is not kept.
    /// </summary>
    public unsafe ServiceManagerImpl(libts.service.ios.TSServiceManager* pServiceManager)
    {
    }

    #endregion

    #region Protected Method

    protected virtual void Dispose(Boolean bIsDisposing)
    {
        if (bIsDisposing)
        {
        }
    }

    public void Dispose()
    {
        Dispose(true);

        GC.SuppressFinalize(this);
    }

    #endregion
}
