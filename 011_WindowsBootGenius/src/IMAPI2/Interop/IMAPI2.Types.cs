// The project's own COM interop declarations for IMAPI2 / IMAPI2FS (imapi2.dll, imapi2fs.dll): called members only.
namespace IMAPI2.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Physical media type (IMAPI_MEDIA_PHYSICAL_TYPE in imapi2.h). MAX equals BDRE (0x13) there.
    /// </summary>
    public enum IMAPI_MEDIA_PHYSICAL_TYPE
    {
        IMAPI_MEDIA_TYPE_UNKNOWN = 0x00,
        IMAPI_MEDIA_TYPE_CDROM = 0x01,
        IMAPI_MEDIA_TYPE_CDR = 0x02,
        IMAPI_MEDIA_TYPE_CDRW = 0x03,
        IMAPI_MEDIA_TYPE_DVDROM = 0x04,
        IMAPI_MEDIA_TYPE_DVDRAM = 0x05,
        IMAPI_MEDIA_TYPE_DVDPLUSR = 0x06,
        IMAPI_MEDIA_TYPE_DVDPLUSRW = 0x07,
        IMAPI_MEDIA_TYPE_DVDPLUSR_DUALLAYER = 0x08,
        IMAPI_MEDIA_TYPE_DVDDASHR = 0x09,
        IMAPI_MEDIA_TYPE_DVDDASHRW = 0x0A,
        IMAPI_MEDIA_TYPE_DVDDASHR_DUALLAYER = 0x0B,
        IMAPI_MEDIA_TYPE_DISK = 0x0C,
        IMAPI_MEDIA_TYPE_DVDPLUSRW_DUALLAYER = 0x0D,
        IMAPI_MEDIA_TYPE_HDDVDROM = 0x0E,
        IMAPI_MEDIA_TYPE_HDDVDR = 0x0F,
        IMAPI_MEDIA_TYPE_HDDVDRAM = 0x10,
        IMAPI_MEDIA_TYPE_BDROM = 0x11,
        IMAPI_MEDIA_TYPE_BDR = 0x12,
        IMAPI_MEDIA_TYPE_BDRE = 0x13,
        IMAPI_MEDIA_TYPE_MAX = 0x13,
    }

    /// <summary>
    /// Lists the unique ids of the optical recorders on the system.
    /// </summary>
    [ComImport, Guid("27354130-7F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDiscMaster2
    {
        /// <summary>Unique id of the recorder at the index (DISPID_VALUE).</summary>
        [DispId(0)]
        string this[int index] { get; }

        [DispId(1)]
        int Count { get; }
    }

    /// <summary>
    /// One optical recorder, opened from a unique id given by IDiscMaster2.
    /// </summary>
    [ComImport, Guid("27354133-7F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDiscRecorder2
    {
        [DispId(0x102)]
        void AcquireExclusiveAccess([In] bool force, [In, MarshalAs(UnmanagedType.BStr)] string clientName);

        [DispId(0x103)]
        void ReleaseExclusiveAccess();

        [DispId(0x106)]
        void InitializeDiscRecorder([In, MarshalAs(UnmanagedType.BStr)] string recorderUniqueId);

        [DispId(0x201)]
        string VendorId { get; }

        [DispId(0x202)]
        string ProductId { get; }

        /// <summary>Drive paths of the recorder, such as "E:\"; IMAPI2 returns them as VARIANTs.</summary>
        [DispId(0x205)]
        object[] VolumePathNames { get; }
    }

    /// <summary>
    /// Data writer. IsRecorderSupported and IsCurrentMediaSupported come from the base IDiscFormat2.
    /// </summary>
    [ComImport, Guid("27354153-9F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDiscFormat2Data
    {
        [DispId(0x800)]
        bool IsRecorderSupported([In, MarshalAs(UnmanagedType.Interface)] IDiscRecorder2 recorder);

        [DispId(0x801)]
        bool IsCurrentMediaSupported([In, MarshalAs(UnmanagedType.Interface)] IDiscRecorder2 recorder);

        [DispId(0x100)]
        IDiscRecorder2 Recorder { [param: In, MarshalAs(UnmanagedType.Interface)] set; }

        [DispId(0x10F)]
        IMAPI_MEDIA_PHYSICAL_TYPE CurrentPhysicalMediaType { get; }

        /// <summary>Write speeds in sectors per second, each element a boxed int.</summary>
        [DispId(0x115)]
        object[] SupportedWriteSpeeds { get; }
    }

    /// <summary>
    /// Eraser for rewritable media.
    /// </summary>
    [ComImport, Guid("27354156-8F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDiscFormat2Erase
    {
        [DispId(0x100)]
        IDiscRecorder2 Recorder { [param: In, MarshalAs(UnmanagedType.Interface)] set; }

        [DispId(0x101)]
        bool FullErase { set; }

        [DispId(0x103)]
        string ClientName { [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x201)]
        void EraseMedia();
    }

    /// <summary>
    /// File system image builder from imapi2fs.dll, used here only to size the media.
    /// </summary>
    [ComImport, Guid("2C941FE1-975B-59BE-A960-9A2A262853A5"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFileSystemImage
    {
        /// <summary>Free 2048-byte blocks on the media chosen by ChooseImageDefaultsForMediaType.</summary>
        [DispId(2)]
        int FreeMediaBlocks { get; }

        [DispId(33)]
        void ChooseImageDefaultsForMediaType([In] IMAPI_MEDIA_PHYSICAL_TYPE value);
    }

    /// <summary>
    /// Erase progress callback. Dual (IDispatch-derived, one method), so the sink answers vtable and Invoke calls.
    /// </summary>
    [ComImport, Guid("2735413A-7F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface DDiscFormat2EraseEvents
    {
        [DispId(0x200)]
        void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In] int elapsedTime, [In] int estimatedTotalSeconds);
    }

    /// <summary>
    /// Data-write progress callback. args is an IDiscFormat2DataEventArgs.
    /// </summary>
    [ComImport, Guid("2735413C-7F64-5B0F-8F00-5D77AFBE261E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface DDiscFormat2DataEvents
    {
        [DispId(0x200)]
        void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.IDispatch)] object args);
    }

    public delegate void DiscFormat2Erase_EventsHandler([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In] int elapsedTime, [In] int estimatedTotalSeconds);

    public delegate void DiscFormat2Data_EventsHandler([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.IDispatch)] object args);

    /// <summary>
    /// .NET event view of DDiscFormat2EraseEvents, implemented by DiscFormat2Erase_EventsProvider.
    /// </summary>
    public interface DiscFormat2Erase_Events
    {
        event DiscFormat2Erase_EventsHandler Update;
    }

    /// <summary>
    /// .NET event view of DDiscFormat2DataEvents, implemented by DiscFormat2Data_EventsProvider.
    /// </summary>
    public interface DiscFormat2Data_Events
    {
        event DiscFormat2Data_EventsHandler Update;
    }

    /// <summary>
    /// MsftDiscMaster2 coclass.
    /// </summary>
    [ComImport, Guid("2735412E-7F64-5B0F-8F00-5D77AFBE261E"), ClassInterface(ClassInterfaceType.None)]
    public class MsftDiscMaster2Class : IDiscMaster2
    {
        [DispId(0)]
        public virtual extern string this[int index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1)]
        public virtual extern int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
    }

    /// <summary>
    /// MsftDiscRecorder2 coclass.
    /// </summary>
    [ComImport, Guid("2735412D-7F64-5B0F-8F00-5D77AFBE261E"), ClassInterface(ClassInterfaceType.None)]
    public class MsftDiscRecorder2Class : IDiscRecorder2
    {
        [DispId(0x102)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AcquireExclusiveAccess([In] bool force, [In, MarshalAs(UnmanagedType.BStr)] string clientName);

        [DispId(0x103)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void ReleaseExclusiveAccess();

        [DispId(0x106)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void InitializeDiscRecorder([In, MarshalAs(UnmanagedType.BStr)] string recorderUniqueId);

        [DispId(0x201)]
        public virtual extern string VendorId { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(0x202)]
        public virtual extern string ProductId { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(0x205)]
        public virtual extern object[] VolumePathNames { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
    }

    /// <summary>
    /// MsftDiscFormat2Data coclass. Its members are also called directly on the class.
    /// </summary>
    [ComImport, Guid("2735412A-7F64-5B0F-8F00-5D77AFBE261E"), ClassInterface(ClassInterfaceType.None)]
    public class MsftDiscFormat2DataClass : IDiscFormat2Data
    {
        [DispId(0x800)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool IsRecorderSupported([In, MarshalAs(UnmanagedType.Interface)] IDiscRecorder2 recorder);

        [DispId(0x801)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool IsCurrentMediaSupported([In, MarshalAs(UnmanagedType.Interface)] IDiscRecorder2 recorder);

        [DispId(0x100)]
        public virtual extern IDiscRecorder2 Recorder { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][param: In, MarshalAs(UnmanagedType.Interface)] set; }

        [DispId(0x10F)]
        public virtual extern IMAPI_MEDIA_PHYSICAL_TYPE CurrentPhysicalMediaType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(0x115)]
        public virtual extern object[] SupportedWriteSpeeds { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
    }

    /// <summary>
    /// MsftDiscFormat2Erase coclass.
    /// </summary>
    [ComImport, Guid("2735412B-7F64-5B0F-8F00-5D77AFBE261E"), ClassInterface(ClassInterfaceType.None)]
    public class MsftDiscFormat2EraseClass : IDiscFormat2Erase
    {
        [DispId(0x100)]
        public virtual extern IDiscRecorder2 Recorder { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][param: In, MarshalAs(UnmanagedType.Interface)] set; }

        [DispId(0x101)]
        public virtual extern bool FullErase { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(0x103)]
        public virtual extern string ClientName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x201)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void EraseMedia();
    }

    /// <summary>
    /// MsftFileSystemImage coclass (imapi2fs.dll).
    /// </summary>
    [ComImport, Guid("2C941FC5-975B-59BE-A960-9A2A262853A5"), ClassInterface(ClassInterfaceType.None)]
    public class MsftFileSystemImageClass : IFileSystemImage
    {
        [DispId(2)]
        public virtual extern int FreeMediaBlocks { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(33)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void ChooseImageDefaultsForMediaType([In] IMAPI_MEDIA_PHYSICAL_TYPE value);
    }
}
