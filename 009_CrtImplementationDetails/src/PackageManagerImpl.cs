/*
 * Holds native pointers for a package manager and its download, install and uninstall callback
 * objects, and frees the three callback objects on explicit disposal. Dispose() calls
 * Dispose(true) and then suppresses finalization. Each callback pointer is passed to
 * Module1.delete and then set to null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using CYSAREX.Foundation;

public class PackageManagerImpl : IPackageManager, IDisposable
{
    #region IPackageManager

    #endregion

    #region Protected Method

    /// <summary>
    /// Cleanup runs only when bIsDisposing is true. Because each pointer is nulled after deletion,
    /// a second Dispose call finds them null and deletes nothing again. Dispose(false) frees
    /// nothing.
    /// </summary>
    protected virtual unsafe void Dispose(Boolean bIsDisposing)
    {
        if (bIsDisposing)
        {
            //如果Dispose方法是被调用者调用，则Dispose方法将托管和非托管对象清除

            if (m_pUninstallCallback != null)
            {
                // The pointer and the constant 4u are handed to Module1.delete. The null
                // assignment that follows must stay, or a repeated Dispose would pass the same
                // pointer a second time.
                Module1.delete(m_pUninstallCallback, 4u);
                m_pUninstallCallback = null;
            }

            if (m_pInstallCallback != null)
            {
                Module1.delete(m_pInstallCallback, 4u);
                m_pInstallCallback = null;
            }

            if (m_pDownloadCallback != null)
            {
                Module1.delete(m_pDownloadCallback, 4u);
                m_pDownloadCallback = null;
            }
        }
    }

    public void Dispose()
    {
        Dispose(true);

        // Called after cleanup so the garbage collector will not run a finalizer for this object.
        GC.SuppressFinalize(this);
    }

    #endregion

    #region Private Member

    /// <summary>
    /// Dispose does not touch m_pDownloadHandle or m_pPackageManager.
    /// </summary>
    private unsafe void*                       m_pDownloadHandle;
    private unsafe libts.service.itunes.TSPackageManager*
                                              m_pPackageManager;
    private unsafe libts.service.itunes.TSPackageDownloadCallback*
                                              m_pDownloadCallback;
    private unsafe libts.service.itunes.TSPackageInstallCallback*
                                              m_pInstallCallback;
    private unsafe libts.service.itunes.TSPackageUninstallCallback*
                                              m_pUninstallCallback;
    #endregion
}
