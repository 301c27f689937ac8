/*
 * Process-wide context, exported through MEF as ISystemContext and built only through GetInstance,
 * that hands out lazily created subsystem objects. Each getter uses the same double-checked
 * pattern: a null check without locking, a wait on that subsystem's own Mutex, a second null
 * check, construction, and release in a finally block. Messages reach the event aggregator through
 * DispatchMessage, which publishes only while the disposed flag is zero. Dispose(true) delegates
 * native cleanup to ReleaseNativeResources.
 */
using System;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.ComponentModel.Composition;
using CYSAREX.Foundation;

[Export(typeof(ISystemContext))]
public partial class SystemContextImpl : ISystemContext
{
    #region Static Operation

    /// <summary>
    /// The eventAggregator argument matters only on the first successful call. Later calls return
    /// the existing instance and ignore the argument. If the constructor throws, the finally block
    /// still releases the mutex and m_pInstance stays null, so the next call tries again.
    /// </summary>
    public static SystemContextImpl GetInstance(IEventAggregator eventAggregator)
    {
        if (null == m_pInstance)
        {
            // The second check inside the lock stops two threads that both saw null from each
            // building an instance.
            m_cInstanceLock.WaitOne();
            try
            {
                if (null == m_pInstance)
                {
                    m_pInstance = new SystemContextImpl(eventAggregator);
                }
            }
            finally
            {
                // ReleaseMutex must come from the thread that called WaitOne; keeping both in the
                // same method and thread satisfies that.
                m_cInstanceLock.ReleaseMutex();
            }
        }
        return m_pInstance;
    }
    static SystemContextImpl m_pInstance = null;
    /// <summary>
    /// Unnamed Mutex, so it is local to this process and guards only instance creation.
    /// </summary>
    static Mutex m_cInstanceLock = new Mutex();

    #endregion

    #region ISystemContext

    #region Analyzer Manager

    /// <summary>
    /// The first caller builds the analyzer while holding m_pMediaAnalysizerLock. Every later
    /// caller gets the same object without taking the lock.
    /// </summary>
    public virtual IMediaAnalysizer GetMediaAnalysizer()
    {
        if (null == m_pMediaAnalysizer)
        {
            m_pMediaAnalysizerLock.WaitOne();
            try
            {
                if (null == m_pMediaAnalysizer)
                    m_pMediaAnalysizer = new MediaAnalysizerImpl();
            }
            finally
            {
                m_pMediaAnalysizerLock.ReleaseMutex();
            }
        }

        return m_pMediaAnalysizer;
    }

    #endregion

    #region Media Converter

    /// <summary>
    /// Unlike the other getters, this one can return null. The converter is stored only if Init
    /// reports 0. For example, if Init returns 1, m_pMediaConverter stays null, null is returned,
    /// and the next call builds and initializes a new MediaConverterImpl.
    /// </summary>
    public virtual IMediaConverter GetMediaConverter()
    {
        if (null == m_pMediaConverter)
        {
            m_pMediaConverterLock.WaitOne();
            try
            {
                if (null == m_pMediaConverter)
                {
                    MediaConverterImpl pImpl = new MediaConverterImpl();
                    // The executable path is resolved against the AppDomain base directory, so
                    // ffconver.exe is expected beside the application's files rather than in the
                    // working directory.
                    if (0 == pImpl.Init(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ffconver.exe")))
                        m_pMediaConverter = pImpl;
                }
            }
            finally
            {
                m_pMediaConverterLock.ReleaseMutex();
            }
        }

        return m_pMediaConverter;
    }

    #endregion

    #region Heic Converter 

    /// <summary>
    /// Same lazy pattern with its own lock, so creating a HEIC converter never waits on the media
    /// converter's lock.
    /// </summary>
    public virtual IHeicConverter GetHeicConverter()
    {
        if (null == m_pHeicConverter)
        {
            m_pHeicConverterLock.WaitOne();
            try
            {
                if (null == m_pHeicConverter)
                {                    
                    m_pHeicConverter = new HeicConverterImpl();
                }
            }
            finally
            {
                m_pHeicConverterLock.ReleaseMutex();
            }
        }

        return m_pHeicConverter;        
    }

    #endregion

    #region Backup Editor Manager

    /// <summary>
    /// Lazily creates one BackupEditorManagerImpl, guarded by m_pBackupEditorManagerLock.
    /// </summary>
    public virtual IBackupEditor GetBackupEditor()
    {
        if (null == m_pBackupEditorManager)
        {
            m_pBackupEditorManagerLock.WaitOne();
            try
            {
                if (null == m_pBackupEditorManager)
                {
                    m_pBackupEditorManager = new BackupEditorManagerImpl();
                }
            }
            finally
            {
                m_pBackupEditorManagerLock.ReleaseMutex();
            }
        }

        return m_pBackupEditorManager;
    }

    /// <summary>
    /// Separate from GetBackupEditor with its own field and lock, so the two editors are created
    /// and cached independently.
    /// </summary>
    public virtual IBackupEditorEx GetBackupEditorEx()
    {
        if (null == m_pBackupEditorExManager)
        {
            m_pBackupEditorExManagerLock.WaitOne();
            try
            {
                if (null == m_pBackupEditorExManager)
                {
                    m_pBackupEditorExManager = new BackupEditorExManagerImpl();
                }
            }
            finally
            {
                m_pBackupEditorExManagerLock.ReleaseMutex();
            }
        }

        return m_pBackupEditorExManager;
    }

    #endregion

    #region Backup Decrypter

    public virtual unsafe iTunesBackupDecrypter GetBackupDecrypter()
    {
        if (null == m_iTunesBackupDecrypter)
        {
            m_iTunesDecrypterLock.WaitOne();
            try
            {
                if (null == m_iTunesBackupDecrypter)
                {
                    // Passes whatever m_pfnDispatchMessageCallback holds at first creation; the
                    // constructor initializes it to null. The decrypter is cached after that, so a
                    // later value of the field does not reach it.
                    m_iTunesBackupDecrypter = new iTunesDecryptImpl(m_pfnDispatchMessageCallback);
                }
            }
            finally
            {
                m_iTunesDecrypterLock.ReleaseMutex();
            }
        }

        return m_iTunesBackupDecrypter;
    }

    #endregion
    #endregion

    #region Private Members

    /// <summary>
    /// Private, so instances come only from GetInstance. Every cached subsystem starts null and
    /// gets its own Mutex, so getters for different subsystems never block each other. m_bDisposed
    /// starts at 0, which DispatchMessage treats as live.
    /// </summary>
    private unsafe SystemContextImpl(IEventAggregator eventAggregator)
    {
        m_pFactory                        = null;
        m_pSystemContext                  = null;

        m_pCrashCallback                  = null;

        m_pfnDispatchMessageCallback      = null;

        m_EventAggregator                 = eventAggregator;

        m_pDispatchMessageDelegate        = null;

        m_pDeviceManager                  = null;
        m_pDeviceManagerLock              = new Mutex();

        m_pPackageManager                 = null;
        m_pPackageManagerLock             = new Mutex();

        m_pServiceManager                 = null;
        m_pServiceManagerLock             = new Mutex();

        m_pDesktopManager                 = null;
        m_pDesktopManagerLock             = new Mutex();

        m_pATHManager                     = null;
        m_pATHManagerLock                 = new Mutex();

        m_pInfoManager                    = null;
        m_pInfoManagerLock                = new Mutex();

        m_pFileManager                    = null;
        m_pFileManagerLock                = new Mutex();

        m_pAppManager                     = null;
        m_pAppManagerLock                 = new Mutex();

        m_pBookManager                    = null;
        m_pBookManagerLock                = new Mutex();

        m_pBookmarkManager                = null;
        m_pBookmarkManagerLock            = new Mutex();

        m_pCalendarManager                = null;
        m_pCalendarManagerLock            = new Mutex();

        m_pContactManager                 = null;
        m_pContactManagerLock             = new Mutex();

        m_pPhotoManager                   = null;
        m_pPhotoManagerLock               = new Mutex();

        m_pDeviceMediaManager             = null;
        m_pDeviceMediaManagerLock         = new Mutex();

        m_pLocalMediaManager              = null;
        m_pLocalMediaManagerLock          = new Mutex();

        m_pNoteManager                    = null;
        m_pNoteManagerLock                = new Mutex();

        m_pMediaAnalysizer                = null;
        m_pMediaAnalysizerLock            = new Mutex();

        m_pMediaConverter                 = null;
        m_pMediaConverterLock             = new Mutex();

        m_pHeicConverter                  = null;
        m_pHeicConverterLock              = new Mutex();

        m_pRegisterManagerLock            = new Mutex();

        m_pBackupEditorManager            = null;
        m_pBackupEditorManagerLock        = new Mutex();

        m_pBackupEditorExManager          = null;
        m_pBackupEditorExManagerLock      = new Mutex();

        m_iTunesBackupDecrypter           = null;
        m_iTunesDecrypterLock             = new Mutex();

        m_iTunesEnvFitManagerLock         = new Mutex();

        m_bDisposed                       = 0;
        m_pDisposeLock                    = new Mutex();
    }

    /// <summary>
    /// Publishing happens on the calling thread while m_pDisposeLock is held, so concurrent
    /// dispatches run one at a time and a slow subscriber delays the others. Once m_bDisposed is
    /// nonzero, messages are dropped silently.
    /// </summary>
    private void DispatchMessage(Object message)
    {
        // Guards against the lock field being null; in that case the message is dropped without
        // publishing.
        if (null != m_pDisposeLock)
        {
            m_pDisposeLock.WaitOne();
            try
            {
                if (0 == m_bDisposed)
                {
                    m_EventAggregator.Publish(message);
                }
            }
            finally
            {
                m_pDisposeLock.ReleaseMutex();
            }
        }
    }

    /// <summary>
    /// With bIsDisposing false nothing is released; only the explicit Dispose path passes true.
    /// </summary>
    protected virtual void Dispose(Boolean bIsDisposing)
    {
        if (bIsDisposing)
        {
            //如果Dispose方法是被调用者调用，则Dispose方法将托管和非托管对象清除
            ReleaseNativeResources();
        }
    }

    public void Dispose()
    {
        Dispose(true);

        // Suppresses finalization after Dispose(true) has run its cleanup.
        GC.SuppressFinalize(this);
    }

    #endregion

    #region Private Fields

    private unsafe libts.service.ios.TSSystemFactory* m_pFactory;
    private unsafe libts.service.ios.TSSystemContext* m_pSystemContext;
    private unsafe libts.client.TSCrashCallback*      m_pCrashCallback;
    /// <summary>
    /// Not assigned in the constructor, so it starts as a default, unallocated GCHandle.
    /// </summary>
    private GCHandle                                   m_hDispatchMessageDelegateHandle;
    private IEventAggregator                           m_EventAggregator;
    private DispatchMessageDelegate                    m_pDispatchMessageDelegate;
    private IDeviceManager                             m_pDeviceManager;
    private Mutex                                      m_pDeviceManagerLock;
    private IPackageManager                            m_pPackageManager;
    private Mutex                                      m_pPackageManagerLock;
    private IServiceManager                            m_pServiceManager;
    private Mutex                                      m_pServiceManagerLock;
    private IDesktopManager                            m_pDesktopManager;
    private Mutex                                      m_pDesktopManagerLock;
    private IATHManager                                m_pATHManager;
    private Mutex                                      m_pATHManagerLock;
    private IInfoManager                               m_pInfoManager;
    private Mutex                                      m_pInfoManagerLock;
    private IFileManager                               m_pFileManager;
    private Mutex                                      m_pFileManagerLock;
    private IAppManager                                m_pAppManager;
    private Mutex                                      m_pAppManagerLock;
    private IBookManager                               m_pBookManager;
    private Mutex                                      m_pBookManagerLock;
    private IBookmarkManager                           m_pBookmarkManager;
    private Mutex                                      m_pBookmarkManagerLock;
    private ICalendarManager                           m_pCalendarManager;
    private Mutex                                      m_pCalendarManagerLock;
    private IContactManager                            m_pContactManager;
    private Mutex                                      m_pContactManagerLock;
    private IPhotoManager                              m_pPhotoManager;
    private Mutex                                      m_pPhotoManagerLock;
    private IDeviceMediaManager                        m_pDeviceMediaManager;
    private Mutex                                      m_pDeviceMediaManagerLock;
    private ILocalMediaManager                         m_pLocalMediaManager;
    private Mutex                                      m_pLocalMediaManagerLock;
    private INoteManager                               m_pNoteManager;
    private Mutex                                      m_pNoteManagerLock;
    private IMediaAnalysizer                           m_pMediaAnalysizer;
    private Mutex                                      m_pMediaAnalysizerLock;
    private IMediaConverter                            m_pMediaConverter;
    private Mutex                                      m_pMediaConverterLock;
    private IHeicConverter                             m_pHeicConverter;
    private Mutex                                      m_pHeicConverterLock;
    private Mutex                                      m_pRegisterManagerLock;
    private IBackupEditor                              m_pBackupEditorManager;
    private Mutex                                      m_pBackupEditorManagerLock;
    private IBackupEditorEx                            m_pBackupEditorExManager;
    private Mutex                                      m_pBackupEditorExManagerLock;
    private iTunesBackupDecrypter                      m_iTunesBackupDecrypter;
    private Mutex                                      m_iTunesDecrypterLock;
    private Mutex                                      m_iTunesEnvFitManagerLock;
    /// <summary>
    /// Integer flag: 0 means live. DispatchMessage publishes only when it equals 0.
    /// </summary>
    private Int32                                      m_bDisposed;
    /// <summary>
    /// Shared by DispatchMessage to check m_bDisposed and publish as one locked step.
    /// </summary>
    private Mutex                                      m_pDisposeLock;

    #endregion
}
