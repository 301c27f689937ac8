/*
 * Exported through MEF as IPhotoManager. It holds a native photo manager pointer, a native photo
 * sync callback and an id-to-string map. Explicit disposal frees the sync callback once and nulls
 * it, so repeated calls are harmless.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel.Composition;
using CYSAREX.Foundation;

[Export(typeof(IPhotoManager))]
public class PhotoManagerImpl : IPhotoManager, IDisposable
{
    #region IPhotoManager

    #endregion

    #region Protected Members

    protected virtual unsafe void Dispose(Boolean bIsDisposing)
    {
        if (bIsDisposing)
        {
            //如果Dispose方法是被调用者调用，则Dispose方法将托管和非托管对象清除

            if (m_pPhotoSyncCallback != null)
            {
                // The pointer is nulled right after deletion so that a later Dispose skips it.
                Module1.delete(m_pPhotoSyncCallback, 4u);
                m_pPhotoSyncCallback = null;
            }
        }
    }

    public void Dispose()
    {
        Dispose(true);

        GC.SuppressFinalize(this);
    }

    #endregion

    private unsafe libts.service.ios.TSPhotoManager* m_pPhotoManager;
    private unsafe libts.service.ios.TSPhotoSyncCallback* m_pPhotoSyncCallback;
    /// <summary>
    /// Maps Int32 ids to strings. Being readonly, the dictionary reference itself cannot be
    /// replaced after construction.
    /// </summary>
    private readonly Dictionary<Int32, string> m_idToUUid;
}
