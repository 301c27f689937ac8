internal partial class Module1
{
    /// <summary>
    /// Copies wide characters with wmemcpy_s. nDestLength is the destination capacity and
    /// nSrcLength the count to copy, both counted in characters, not bytes. Failures come back
    /// through AtlThrow, not through a return value.
    /// </summary>
    internal static unsafe void CopyWideChars(char* pszDest, int nDestLength, char* pszSrc, int nSrcLength)
    {
        // A source length of -1 means the null-terminated source is measured here. For "abc" the
        // scan stops after three characters, so length is 3 and nSrcLength becomes 4, which copies
        // the terminator too. A null source gives length 0 and a count of 1.
        if (nSrcLength == -1)
        {
            char* end;
            int length;
            if (pszSrc == null)
            {
                length = 0;
            }
            else
            {
                end = pszSrc;
                // The source is read two bytes at a time, so the walk stops at the first zero
                // wchar. An empty string leaves end at the start and gives length 0.
                if (*(short*)pszSrc != 0)
                {
                    do
                    {
                        end = (char*)((nint)end + 2);
                    }
                    while (*(short*)end != 0);
                }
                // The byte distance halved gives the count in characters, e.g. 6 bytes for "abc"
                // gives 3.
                length = (int)((nint)end - (nint)pszSrc >> 1);
            }
            nSrcLength = length + 1;
        }
        var error = wmemcpy_s(pszDest, (uint)nDestLength, pszSrc, (uint)nSrcLength);
        // Zero and the CRT truncation code 80 both return normally. Any other errno is passed to
        // AtlThrow as an HRESULT.
        if (error == 0 || error == 80)
        {
            return;
        }
        // errno 12 is matched here first and gets its own throw code. 22 and 34 share the next
        // one. Any other nonzero value falls through to the last AtlThrow.
        if (error == 12)
        {
            AtlThrow(-2147024882);
        }
        if (error == 12 || error == 22 || error == 34)
        {
            AtlThrow(-2147024809);
        }
        AtlThrow(-2147467259);
    }

    /// <summary>
    /// Returns the same address typed as the interface; no offset is applied.
    /// </summary>
    internal static unsafe ATL.IAtlStringMgr* AsStringManager(ATL.CAtlStringMgr* self)
    {
        return (ATL.IAtlStringMgr*)self;
    }

    internal static void EmptyInitializer()
    {
    }

    internal static unsafe void DestroyStringManager(ATL.CAtlStringMgr* self)
    {
    }

    internal static unsafe ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* ConstructStringManagerInitializer(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* self)
    {
        // GetStringManager is called only for its effect. The returned manager is dropped and the
        // initializer object comes back unchanged.
        GetStringManager();
        return self;
    }

    internal static unsafe void EnsureStringManager()
    {
        GetStringManager();
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReadWideChar(char* _Wchar, _iobuf* _File)
    {
        // fgetwc reports end of file or error as 0xFFFF, which is ushort.MaxValue. In that case
        // false is returned and *_Wchar is left untouched.
        ushort ch = fgetwc(_File);
        if (ch == ushort.MaxValue)
        {
            return false;
        }
        *(ushort*)_Wchar = ch;
        return true;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WriteWideChar([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char _Wchar, _iobuf* _File)
    {
        int written;
        // A 0xFFFF result from fputwc means the write failed, so true comes back only when the
        // character was written.
        if (fputwc(_Wchar, _File) == ushort.MaxValue)
        {
            written = 0;
        }
        else
        {
            written = 1;
        }
        return (byte)written != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool UnreadWideChar(char* _Wchar, _iobuf* _File)
    {
        int pushedBack;
        // ungetwc pushes the character back so that the next read from _File returns it. A 0xFFFF
        // result means the push-back was refused, and false is returned.
        if (ungetwc(*(ushort*)_Wchar, _File) == ushort.MaxValue)
        {
            pushedBack = 0;
        }
        else
        {
            pushedBack = 1;
        }
        return (byte)pushedBack != 0;
    }

    /// <summary>
    /// Finds the virtual base at a fixed 112-byte offset from self and runs two calls on it, bml
    /// and then dtk, in that order. The kx overload below does the same at offset 104 with bnd.
    /// </summary>
    internal static unsafe void DestroyStreamVirtualBase(std.kw* self)
    {
        std.kw* virtualBase = (std.kw*)((nint)self + 112);
        bml(virtualBase);
        dtk((std.ea*)virtualBase);
    }

    internal static unsafe void DestroyStreamVirtualBase(std.kx* self)
    {
        std.kx* virtualBase = (std.kx*)((nint)self + 104);
        bnd(virtualBase);
        dtk((std.ea*)virtualBase);
    }

    internal static unsafe rescle.e.ScopedFile* OpenScopedFile(rescle.e.ScopedFile* self, char* path)
    {
        *(int*)self = (int)CreateFileW(path, 2147483648u, 1u, null, 3u, 128u, null);
        return self;
    }

    internal static unsafe void CloseScopedFile(rescle.e.ScopedFile* self)
    {
        // Closes whatever handle value OpenScopedFile stored; the slot itself is not cleared
        // afterwards.
        CloseHandle((void*)(*(int*)self));
    }

    internal static unsafe void* GetScopedFileHandle(rescle.e.ScopedFile* self)
    {
        // Returns the stored value as it stands. If CreateFileW failed, that is
        // INVALID_HANDLE_VALUE, and it is not checked here.
        return (void*)(*(int*)self);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasFixedFileInfo(rescle.VersionInfo* self)
    {
        // The fixed-info block starts 24 bytes into the object. Its first field is compared with
        // the VS_FIXEDFILEINFO signature 0xFEEF04BD, which is -17890115 as a signed int, so a
        // zeroed or unfilled block reads as absent.
        return *(int*)((nint)self + 24) == -17890115;
    }

    internal static unsafe tagVS_FIXEDFILEINFO* GetFixedFileInfo(rescle.VersionInfo* self)
    {
        // Returns a pointer into self, not a copy. Writes through it change the VersionInfo
        // object, and it stays usable only while that object lives.
        return (tagVS_FIXEDFILEINFO*)((nint)self + 24);
    }

    internal static unsafe tagVS_FIXEDFILEINFO* GetFixedFileInfoConst(rescle.VersionInfo* self)
    {
        return (tagVS_FIXEDFILEINFO*)((nint)self + 24);
    }

    internal static unsafe void DestroyVersionStringTable(rescle.VersionStringTable* self)
    {
        // Only the entry vector at offset 4 is torn down; the first 4 bytes get no teardown call.
        bti((std.ou*)((nint)self + 4));
    }

    internal static unsafe rescle.VersionStringTable* ConstructVersionStringTable(rescle.VersionStringTable* self)
    {
        // Zeroing the vector's three pointers (begin, end, capacity end) gives an empty vector
        // with no storage. The table's first 4 bytes are left as they were.
        std.ou* entries = (std.ou*)((nint)self + 4);
        *(int*)entries = 0;
        *(int*)((nint)entries + 4) = 0;
        *(int*)((nint)entries + 8) = 0;
        return self;
    }

    /// <summary>
    /// Takes a version-resource block. Result gets a pointer just past the block's padded header,
    /// plus the byte count from there to the end of the block, as given by the 16-bit length at
    /// offset 0.
    /// </summary>
    internal static unsafe std.lc* GetChildrenData(rescle.VersionInfo* self, std.lc* result, byte* entryData)
    {
        byte* end;
        // The key string starts after three 16-bit header fields (6 bytes) and runs up to a zero
        // wchar.
        byte* key = entryData + 6;
        end = key;
        if (*(short*)key != 0)
        {
            do
            {
                end += 2;
            }
            while (*(short*)end != 0);
        }
        uint headerSize;
        // The header counts the 6-byte prefix, the key characters and the 2-byte terminator,
        // rounded up to a multiple of 4. For a 3-character key, 3*2+8 = 14, remainder 2, padding
        // 2, giving a 16-byte header.
        uint unpaddedSize = (uint)(int)(((nint)end - (nint)key >> 1) * 2 + 8);
        uint remainder = unpaddedSize & 3;
        uint padding;
        if (remainder > 0)
        {
            padding = 4 - remainder;
        }
        else
        {
            padding = 0u;
        }
        headerSize = padding + unpaddedSize;
        *(int*)result = (int)(headerSize + entryData);
        *(int*)((nint)result + 4) = *(ushort*)entryData - (int)headerSize;
        return result;
    }

    /// <summary>
    /// Computes the byte size of a value node and its whole subtree: header and key first, then its
    /// data, then each child. 4-byte alignment padding is inserted before the data and before each
    /// child, but none is added after the last one.
    /// </summary>
    internal static unsafe uint GetVersionStampLength(rescle.e.VersionStampValue* self)
    {
        // The int at offset 20 counts two-byte units. Doubling it and adding 8 covers those units
        // plus 8 further bytes, so a count of 4 gives 16.
        uint length = (uint)(*(int*)((nint)self + 20) * 2 + 8);
        rescle.e.VersionStampValue* child;
        uint childPadding;
        uint childRemainder;
        rescle.e.VersionStampValue* childrenEnd;
        std.ky* data;
        uint dataPadding;
        uint dataRemainder;
        std.ky* dataCheck;
        // The data buffer is a begin/end pointer pair at offset 28, and it adds to the length only
        // when begin and end differ.
        rescle.e.VersionStampValue* dataField = (rescle.e.VersionStampValue*)((nint)self + 28);
        dataCheck = (std.ky*)dataField;
        if (*(int*)dataCheck != *(int*)((nint)dataCheck + 4))
        {
            dataRemainder = length & 3;
            if (dataRemainder > 0)
            {
                dataPadding = 4 - dataRemainder;
            }
            else
            {
                dataPadding = 0u;
            }
            data = (std.ky*)dataField;
            // Example: at 16 bytes no padding is needed, so 6 data bytes bring the length to 22.
            length = (uint)(*(int*)((nint)data + 4) - *(int*)data) + dataPadding + length;
        }
        // Children are a begin/end pointer pair at offset 40, with elements 52 bytes apart. Each
        // child's size comes from recursing into this method, so the recursion goes as deep as the
        // tree does.
        child = (rescle.e.VersionStampValue*)(*(int*)((nint)self + 40));
        childrenEnd = (rescle.e.VersionStampValue*)(*(int*)((nint)self + 40 + 4));
        if (child != childrenEnd)
        {
            do
            {
                childRemainder = length & 3;
                if (childRemainder > 0)
                {
                    childPadding = 4 - childRemainder;
                }
                else
                {
                    childPadding = 0u;
                }
                // Continuing the example, 22 has remainder 2, so a 20-byte child adds 2 padding
                // bytes plus its 20 bytes, giving 44.
                length = GetVersionStampLength(child) + childPadding + length;
                child = (rescle.e.VersionStampValue*)((nint)child + 52);
            }
            while (child != childrenEnd);
        }
        return length;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFirstFieldSet(rescle.ResourceUpdater* self)
    {
        // Nonzero test on the 4-byte slot at offset 44; IsSecondFieldSet does the same at offset
        // 92.
        return *(int*)((nint)self + 44) != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSecondFieldSet(rescle.ResourceUpdater* self)
    {
        return *(int*)((nint)self + 92) != 0;
    }

    internal static unsafe rescle.f.__l2.jg* ConstructCapture(rescle.f.__l2.jg* self, uint* value)
    {
        *(int*)self = *(int*)value;
        return self;
    }

    /// <summary>
    /// Starts a resource update on filename, passing deleteOld to BeginUpdateResourceW as its
    /// delete-existing-resources flag. The committed flag at offset 4 starts at 0, so destroying
    /// the object without CommitUpdate discards the pending changes.
    /// </summary>
    internal static unsafe rescle.ScopedResourceUpdater* BeginScopedUpdate(rescle.ScopedResourceUpdater* self, char* filename, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool deleteOld)
    {
        *(int*)self = (int)BeginUpdateResourceW(filename, deleteOld ? 1 : 0);
        *(sbyte*)((nint)self + 4) = 0;
        return self;
    }

    internal static unsafe void DestroyScopedUpdate(rescle.ScopedResourceUpdater* self)
    {
        // Only an uncommitted update is ended here, and it is ended with discard. After
        // CommitUpdate the flag is 1 and nothing happens, so these two paths never end the same
        // update twice.
        if (*(byte*)((nint)self + 4) == 0)
        {
            EndUpdate(self, false);
        }
    }

    internal static unsafe void* GetUpdateHandle(rescle.ScopedResourceUpdater* self)
    {
        // The value is returned unchecked. It is null when BeginUpdateResourceW failed.
        return (void*)(*(int*)self);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CommitUpdate(rescle.ScopedResourceUpdater* self)
    {
        *(sbyte*)((nint)self + 4) = 1;
        return EndUpdate(self, true);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool EndUpdate(rescle.ScopedResourceUpdater* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool doesCommit)
    {
        int discardValue;
        // EndUpdateResourceW takes a discard flag, the inverse of doesCommit. False maps to 1,
        // which throws the changes away, and true maps to 0, which writes them.
        if (!doesCommit)
        {
            discardValue = 1;
        }
        else
        {
            discardValue = 0;
        }
        bool result;
        int discard = discardValue;
        int ended = EndUpdateResourceW((void*)(*(int*)self), discard);
        GetLastError();
        int succeeded;
        // A nonzero return from EndUpdateResourceW means the update ended successfully.
        if (ended == 0)
        {
            succeeded = 0;
        }
        else
        {
            succeeded = 1;
        }
        result = succeeded != 0;
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.lk* self, std.lk* _Right)
    {
        // Iterators are compared only by the node pointer in their first slot.
        return *(int*)self != *(int*)_Right;
    }

    internal static unsafe std.ll* IteratorValue(std.lk* self)
    {
        // The element sits 16 bytes into the node the iterator points to; the other IteratorValue
        // overloads use the same offset.
        return (std.ll*)(*(int*)self + 16);
    }

    internal static unsafe std.lk* EndIterator(std.lm* self, std.lk* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.ln* self, std.ln* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    internal static unsafe std.lo* IteratorValue(std.ln* self)
    {
        return (std.lo*)(*(int*)self + 16);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsEqual(std.kc* self, std.kc* _Right)
    {
        return *(int*)self == *(int*)_Right;
    }

    internal static unsafe uint ContainerSize(std.lq* self)
    {
        // The element count is kept in the slot after the head pointer, so no walk is needed.
        return (uint)(*(int*)((nint)self + 4));
    }

    internal static unsafe std.ln* EndIterator(std.lq* self, std.ln* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe std.lr* EndIterator(std.lq* self, std.lr* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe rescle.e.VersionStampValue* VectorEnd(std.ls* self)
    {
        return (rescle.e.VersionStampValue*)(*(int*)((nint)self + 4));
    }

    internal static unsafe rescle.e.VersionStampValue* VectorBegin(std.ls* self)
    {
        return (rescle.e.VersionStampValue*)(*(int*)self);
    }

    internal static unsafe void PushBack(std.ls* self, rescle.e.VersionStampValue* _Val)
    {
        EmplaceBack(self, _Val);
    }

    /// <summary>
    /// Grows by one 52-byte element. When end equals the capacity end, EmplaceReallocate reallocates. Otherwise
    /// the element is built in place at the old end.
    /// </summary>
    internal static unsafe void EmplaceBack(std.ls* self, rescle.e.VersionStampValue* value)
    {
        // Reads end (offset 4) and capacity end (offset 8); when they are equal the storage is
        // full.
        uint last = (uint)(*(int*)((nint)self + 4));
        int hasRoom;
        if (*(int*)((nint)self + 8) == (int)last)
        {
            hasRoom = 0;
        }
        else
        {
            hasRoom = 1;
        }
        if ((byte)hasRoom != 0)
        {
            // Builds the new element in the free slot at the old end, then moves end forward by
            // one 52-byte element.
            ConstructVersionStampValue(last, value);
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 52;
        }
        else
        {
            // Full storage: EmplaceReallocate gets the old end as the position for the new
            // element.
            EmplaceReallocate(self, last, value);
        }
    }

    /// <summary>
    /// Makes no capacity check. The caller must already know that end is short of capacity end, or
    /// the element is written past the storage.
    /// </summary>
    internal static unsafe void EmplaceBackUnchecked(std.ls* self, rescle.e.VersionStampValue* value)
    {
        ConstructVersionStampValue(*(int*)((nint)self + 4), value);
        *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 52;
    }

    internal static unsafe void DestroyVector(std.ls* self)
    {
        bpa(self);
    }

    internal static unsafe std.ls* ConstructVector(std.ls* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    internal static unsafe int GetEncoding(std.lt* self)
    {
        // Constant answers: 0 here, 6 from GetMaxLength and false from AlwaysNoConversion, with
        // self never read.
        return 0;
    }

    internal static unsafe int GetMaxLength(std.lt* self)
    {
        return 6;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AlwaysNoConversion(std.lt* self)
    {
        return false;
    }

    internal static unsafe int Unshift(std.lt* self, _Mbstatet* state, sbyte* _First2, sbyte* limit, sbyte** _Mid2)
    {
        *(int*)_Mid2 = (int)_First2;
        return 0;
    }

    internal static unsafe void DestroyString(ATL.mm* self)
    {
        // self is reinterpreted as the mn type with no offset, and that overload does the work.
        DestroyString((ATL.mn*)self);
    }

    internal static unsafe ATL.mm* ConstructString(ATL.mm* self)
    {
        ATL.IAtlStringMgr* manager = GetStringManager();
        // The new string is tied to whichever manager GetStringManager returns.
        ConstructString((ATL.mn*)self, manager);
        return self;
    }

    internal static unsafe char* GetWritableBuffer(ATL.mn* self)
    {
        // The character pointer in the first slot is preceded by a 16-byte header. Its int at
        // offset 4 is the length in characters and its int at offset 12 the reference count.
        ATL.CStringData* data = (ATL.CStringData*)(*(int*)self - 16);
        if (*(int*)((nint)data + 12) > 1)
        {
            // More than one reference means the buffer is shared. Fork gives this string its own
            // copy of the current length before a writable pointer is handed out; writing into a
            // shared buffer would change every sharer.
            Fork(self, *(int*)((nint)data + 4));
        }
        // The first slot is read after Fork, so the returned pointer is whatever buffer the string
        // holds at that point.
        return (char*)(*(int*)self);
    }

    internal static unsafe ushort* ElementAt(ATL.ng* self, int nIndex)
    {
        // The index must be in [0, count). Any other index takes the AtlRaiseException path and null is returned
        // after it.
        if (nIndex >= 0 && nIndex < *(int*)((nint)self + 4))
        {
            // Elements are 2 bytes wide, so index 3 on buffer p gives p+6.
            return (ushort*)(nIndex * 2 + *(int*)self);
        }
        // Flag 1 marks the exception as non-continuable. The null return is reached only if the
        // raise comes back.
        AtlRaiseException(3221225612u, 1u);
        return null;
    }

    internal static unsafe void RemoveAll(ATL.ng* self)
    {
        // An empty array has a null buffer, so free is skipped. The slots at 4 and 8 are zeroed in
        // both cases, which leaves the same state as ConstructArray.
        uint data = (uint)(*(int*)self);
        if (data != 0)
        {
            free((void*)data);
            *(int*)self = 0;
        }
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

    internal static unsafe int ArrayCount(ATL.ng* self)
    {
        return *(int*)((nint)self + 4);
    }

    internal static unsafe ATL.ng* ConstructArray(ATL.ng* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.kf* self, std.kf* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    internal static unsafe std.nn* Advance(std.nn* self)
    {
        // The step to the next node is done by bpl on the same pointer, reinterpreted as the kf
        // type. self is returned so that calls can chain.
        bpl((std.kf*)self);
        return self;
    }

    internal static unsafe std.no* IteratorValue(std.nn* self)
    {
        return (std.no*)(*(int*)self + 16);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsEqual(std.jt* self, std.jt* _Right)
    {
        return *(int*)self == *(int*)_Right;
    }

    internal static unsafe std.no* IteratorValue(std.jh* self)
    {
        return (std.no*)(*(int*)self + 16);
    }

    internal static unsafe std.nn* EndIterator(std.np* self, std.nn* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe std.jh* EndIterator(std.np* self, std.jh* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.nq* self, std.nq* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    internal static unsafe std.nr* Advance(std.nr* self)
    {
        bpw((std.nq*)self);
        return self;
    }

    internal static unsafe std.ns* IteratorValue(std.nr* self)
    {
        return (std.ns*)(*(int*)self + 16);
    }

    internal static unsafe std.ns* IteratorValue(std.nt* self)
    {
        return (std.ns*)(*(int*)self + 16);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEmpty(std.nu* self)
    {
        // Emptiness is read from the size slot at offset 4, not from the head pointer.
        return *(int*)((nint)self + 4) == 0;
    }

    internal static unsafe std.nr* EndIterator(std.nu* self, std.nr* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.nv* self, std.nv* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    internal static unsafe std.nw* Advance(std.nw* self)
    {
        bqi((std.nv*)self);
        return self;
    }

    internal static unsafe std.nx* IteratorValue(std.nw* self)
    {
        return (std.nx*)(*(int*)self + 16);
    }

    internal static unsafe std.nx* IteratorValue(std.ny* self)
    {
        return (std.nx*)(*(int*)self + 16);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEmpty(std.nz* self)
    {
        return *(int*)((nint)self + 4) == 0;
    }

    internal static unsafe std.nw* EndIterator(std.nz* self, std.nw* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.oa* self, std.oa* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    internal static unsafe std.ob* Advance(std.ob* self)
    {
        bqu((std.oa*)self);
        return self;
    }

    internal static unsafe std.oc* IteratorValue(std.ob* self)
    {
        return (std.oc*)(*(int*)self + 16);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.jw* self, std.jw* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    internal static unsafe std.oc* IteratorValue(std.od* self)
    {
        return (std.oc*)(*(int*)self + 16);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEmpty(std.oe* self)
    {
        return *(int*)((nint)self + 4) == 0;
    }

    internal static unsafe std.ob* EndIterator(std.oe* self, std.ob* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe std.od* EndIterator(std.oe* self, std.od* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe sbyte* CharAt(std.li* self, uint _Pos)
    {
        // There is no bounds check: _Pos is added to the begin pointer as a byte offset.
        return (sbyte*)(*(int*)self + (int)_Pos);
    }

    internal static unsafe uint ContainerSize(std.li* self)
    {
        // The byte count from begin to end, which for these 1-byte elements is also the element
        // count.
        return (uint)(*(int*)((nint)self + 4) - *(int*)self);
    }

    internal static unsafe std.ac.__l2.jn* ConstructGuard(std.ac.__l2.jn* self, std.li* _This)
    {
        *(int*)self = (int)_This;
        return self;
    }

    internal static unsafe void DestroyVector(std.li* self)
    {
        brg(self);
    }

    internal static unsafe std.li* ConstructVector(std.li* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// The fields are zeroed first, then the head sentinel node from AllocateHeadNode is stored at offset 0. The
    /// size at offset 4 stays 0.
    /// </summary>
    internal static unsafe std.lf* ConstructTree(std.lf* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)AllocateHeadNode((std.qd*)self);
        return self;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.of* self, std.of* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    internal static unsafe std.og* IteratorValue(std.of* self)
    {
        return (std.og*)(*(int*)self + 16);
    }

    internal static unsafe std.og* IteratorValue(std.oh* self)
    {
        return (std.og*)(*(int*)self + 16);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEmpty(std.oi* self)
    {
        return *(int*)((nint)self + 4) == 0;
    }

    internal static unsafe std.of* EndIterator(std.oi* self, std.of* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe std.lg* ConstructTree(std.lg* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)AllocateHeadNode((std.pz*)self);
        return self;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasValue(std.ol* self)
    {
        int present;
        // A null slot means no object is owned.
        if (*(int*)self == 0)
        {
            present = 0;
        }
        else
        {
            present = 1;
        }
        return (byte)present != 0;
    }

    internal static unsafe rescle.IconsValue* GetPointer(std.ol* self)
    {
        return (rescle.IconsValue*)(*(int*)self);
    }

    internal static unsafe void DestroyPointer(std.ol* self)
    {
        // Deletes the owned object through DestroyAndDelete with flag 1. The slot is not cleared
        // afterwards, so this fits only the end of the holder's life.
        int pointer = *(int*)self;
        if (pointer != 0)
        {
            DestroyAndDelete((rescle.IconsValue*)pointer, 1u);
        }
    }

    internal static unsafe std.ol* MoveAssign(std.ol* self, std.ol* _Right)
    {
        // The source is emptied and the new pointer stored before the old object is deleted.
        // Ownership therefore passes fully to self, and _Right ends up holding null.
        if (self != _Right)
        {
            rescle.IconsValue* old;
            rescle.IconsValue* taken = (rescle.IconsValue*)(*(int*)_Right);
            *(int*)_Right = 0;
            old = (rescle.IconsValue*)(*(int*)self);
            *(int*)self = (int)taken;
            if (old != null)
            {
                DestroyAndDelete(old, 1u);
            }
        }
        return self;
    }

    internal static unsafe std.ol* AssignNull(std.ol* self, void* nullValue)
    {
        // The slot is cleared before deletion, so it never holds a freed pointer while DestroyAndDelete runs.
        rescle.IconsValue* old = (rescle.IconsValue*)(*(int*)self);
        *(int*)self = 0;
        if (old != null)
        {
            DestroyAndDelete(old, 1u);
        }
        return self;
    }

    internal static unsafe std.ld* ConstructTree(std.ld* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)AllocateHeadNode((std.qj*)self);
        return self;
    }

    internal static unsafe std.le* ConstructTree(std.le* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)AllocateHeadNode((std.qg*)self);
        return self;
    }

    internal static unsafe std.wstring* At(std.lh* self, uint _Pos)
    {
        // Elements are 24 bytes and not bounds-checked, so position 2 is begin+48.
        return (std.wstring*)((int)(_Pos * 24) + *(int*)self);
    }

    internal static unsafe std.wstring* AtConst(std.lh* self, uint _Pos)
    {
        return (std.wstring*)((int)(_Pos * 24) + *(int*)self);
    }

    internal static unsafe void PushBack(std.lh* self, std.wstring* _Val)
    {
        EmplaceBack(self, _Val);
    }

    /// <summary>
    /// Same growth rule as above, with 24-byte elements. EmplaceReallocate handles the full-capacity case.
    /// </summary>
    internal static unsafe void EmplaceBack(std.lh* self, std.wstring* value)
    {
        uint last = (uint)(*(int*)((nint)self + 4));
        int hasRoom;
        if (*(int*)((nint)self + 8) == (int)last)
        {
            hasRoom = 0;
        }
        else
        {
            hasRoom = 1;
        }
        if ((byte)hasRoom != 0)
        {
            // dvf builds the element in the free slot at the old end, and end then moves forward
            // by 24 bytes.
            dvf(last, value);
            *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 24;
        }
        else
        {
            EmplaceReallocate(self, last, value);
        }
    }

    internal static unsafe void EmplaceBackUnchecked(std.lh* self, std.wstring* value)
    {
        // Like the 52-byte version, this makes no capacity check, so the caller must know room is
        // left.
        dvf(*(int*)((nint)self + 4), value);
        *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 24;
    }

    internal static unsafe void DestroyVector(std.lh* self)
    {
        brw(self);
    }

    internal static unsafe std.lh* MoveAssign(std.lh* self, std.lh* _Right)
    {
        if (self != _Right)
        {
            // Self's own elements are released through brw first. The source's three pointers are
            // then taken and zeroed, leaving the source empty and giving the storage a single
            // owner.
            brw(self);
            *(int*)self = *(int*)_Right;
            *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
            *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
            *(int*)_Right = 0;
            *(int*)((nint)_Right + 4) = 0;
            *(int*)((nint)_Right + 8) = 0;
        }
        return self;
    }

    internal static unsafe std.oo* AddressOf(std.oo* self)
    {
        return self;
    }

    internal static unsafe rescle.Translate* At(std.lb* self, uint _Pos)
    {
        // Elements are 4 bytes, with no bounds check, so position 3 is begin+12.
        return (rescle.Translate*)((int)(_Pos * 4) + *(int*)self);
    }

    internal static unsafe uint ContainerSize(std.lb* self)
    {
        // End minus begin in bytes, shifted right by 2: begin 0x1000 and end 0x100C give 3.
        return (uint)(*(int*)((nint)self + 4) - *(int*)self >> 2);
    }

    internal static unsafe void PushBack(std.lb* self, rescle.Translate* _Val)
    {
        bjs(self, _Val);
    }

    internal static unsafe void DestroyVector(std.lb* self)
    {
        bsh(self);
    }

    internal static unsafe std.lb* MoveAssign(std.lb* self, std.lb* _Right)
    {
        if (self != _Right)
        {
            // Same release-then-steal order as the wstring vector, with bsh freeing self's
            // elements.
            bsh(self);
            *(int*)self = *(int*)_Right;
            *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
            *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
            *(int*)_Right = 0;
            *(int*)((nint)_Right + 4) = 0;
            *(int*)((nint)_Right + 8) = 0;
        }
        return self;
    }

    internal static unsafe std.lb* ConstructVector(std.lb* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.op* self, std.op* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    internal static unsafe std.oq* Advance(std.oq* self)
    {
        *(int*)self = *(int*)self + 16;
        return self;
    }

    internal static unsafe rescle.VersionStringTable* Dereference(std.oq* self)
    {
        return (rescle.VersionStringTable*)(*(int*)self);
    }

    internal static unsafe rescle.VersionStringTable* AddressOf(rescle.VersionStringTable* _Ptr)
    {
        return _Ptr;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEmpty(std.la* self)
    {
        // The vector is empty when begin equals end; no capacity is consulted.
        return *(int*)self == *(int*)((nint)self + 4);
    }

    internal static unsafe rescle.VersionStringTable* VectorEnd(std.la* self)
    {
        return (rescle.VersionStringTable*)(*(int*)((nint)self + 4));
    }

    internal static unsafe rescle.VersionStringTable* VectorBegin(std.la* self)
    {
        return (rescle.VersionStringTable*)(*(int*)self);
    }

    internal static unsafe std.oq* EndIterator(std.la* self, std.oq* result)
    {
        *(int*)result = *(int*)((nint)self + 4);
        return result;
    }

    internal static unsafe std.oq* BeginIterator(std.la* self, std.oq* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe void PushBack(std.la* self, rescle.VersionStringTable* _Val)
    {
        bkh(self, _Val);
    }

    internal static unsafe void PushBackMove(std.la* self, rescle.VersionStringTable* _Val)
    {
        bkj(self, _Val);
    }

    internal static unsafe void DestroyVector(std.la* self)
    {
        bsv(self);
    }

    internal static unsafe std.la* MoveAssign(std.la* self, std.la* _Right)
    {
        if (self != _Right)
        {
            // Same release-then-steal order as the other MoveAssign overloads, with bsv freeing
            // self's elements.
            bsv(self);
            *(int*)self = *(int*)_Right;
            *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
            *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
            *(int*)_Right = 0;
            *(int*)((nint)_Right + 4) = 0;
            *(int*)((nint)_Right + 8) = 0;
        }
        return self;
    }

    internal static unsafe std.la* ConstructVector(std.la* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.os* self, std.os* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    internal static unsafe std.ot* Advance(std.ot* self)
    {
        *(int*)self = *(int*)self + 48;
        return self;
    }

    internal static unsafe std.kz* Dereference(std.ot* self)
    {
        return (std.kz*)(*(int*)self);
    }

    internal static unsafe std.kz* AddressOf(std.kz* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe std.kz* VectorEnd(std.ou* self)
    {
        return (std.kz*)(*(int*)((nint)self + 4));
    }

    internal static unsafe std.kz* VectorBegin(std.ou* self)
    {
        return (std.kz*)(*(int*)self);
    }

    internal static unsafe std.ot* EndIterator(std.ou* self, std.ot* result)
    {
        *(int*)result = *(int*)((nint)self + 4);
        return result;
    }

    internal static unsafe std.ot* BeginIterator(std.ou* self, std.ot* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe void PushBack(std.ou* self, std.kz* _Val)
    {
        bkx(self, _Val);
    }
}
