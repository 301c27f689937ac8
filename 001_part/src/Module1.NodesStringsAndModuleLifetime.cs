/*
 * Low-level helpers for a module that mixes native and managed code, working on raw memory as
 * 32-bit words at fixed offsets. AllocateNodes sizes storage for 24-byte elements and guards
 * against the count overflowing. The ConstructPair, ConstructTree and ConstructVector families
 * build keys, two-word tree containers and three-word all-zero values in place, and the trees get
 * their first word from AllocateHeadNode. The wide and narrow string helpers find the characters
 * by testing the word at offset 20 and read the length from offset 16, and StringEquals counts a
 * zero-terminated string before it compares. The remaining functions forward to Win32 file calls,
 * convert error codes and GUIDs, and manage load and unload: InitializeUninitializer registers
 * DomainUnload, and DomainUnload and Cleanup share the counter arg, so only the last unload runs
 * drb.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using CrtImplementationDetails;

internal partial class Module1
{
    /// <summary>
    /// Multiplies _Count by the 24-byte element size and picks an allocation path from the
    /// resulting byte count; h is not read.
    /// </summary>
    internal static unsafe std.qk* AllocateNodes(std.vj* h, uint _Count)
    {
        uint _Bytes = unchecked(_Count * 24u);
        void* _Vec;
        // 178956970 is the largest count whose product with 24 fits in 32 bits (178956970 × 24 =
        // 4294967280). One more element would wrap the product to 8, so larger counts are forced
        // to uint.MaxValue and take the awf path instead of a small wrapped size.
        if (178956970u < _Count)
        {
            _Bytes = uint.MaxValue;
        }

        // 4096 bytes is the cut-over. For example, 200 elements give 4800 bytes and go to awf, 10
        // elements give 240 bytes and go to @new, and 0 elements give a null result with nothing
        // allocated.
        if (_Bytes >= 4096u)
        {
            _Vec = awf(_Bytes);
        }
        else if (_Bytes != 0u)
        {
            _Vec = @new(_Bytes);
        }
        else
        {
            _Vec = null;
        }

        return (std.qk*)_Vec;
    }

    /// <summary>
    /// Returns its argument unchanged. Many of the one-argument functions below that take and
    /// return the same pointer type follow this pattern and do no work.
    /// </summary>
    internal static unsafe std._Facet_base** dju(std._Facet_base** _Arg)
    {
        return _Arg;
    }

    internal static unsafe rescle.IconsValue** djv(rescle.IconsValue** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads both arguments as 32-bit addresses and returns Last minus First in bytes; the tag
    /// argument only selects this overload.
    /// </summary>
    internal static unsafe int djw(byte** _First, byte** _Last, std.random_access_iterator_tag __unnamed002)
    {
        return *(int*)_Last - *(int*)_First;
    }

    /// <summary>
    /// Returns h unchanged; the two byte-pointer arguments are not read.
    /// </summary>
    internal static unsafe std._Really_trivial_ptr_iterator_tag* djx(std._Really_trivial_ptr_iterator_tag* h, byte** A_0, byte** A_1)
    {
        return h;
    }

    /// <summary>
    /// Copies the bytes in [_First, _Last) to _Dest with memmove, so overlapping ranges still copy
    /// correctly, and returns the position just past the last byte written. A 5-byte range returns
    /// _Dest + 5, and an empty range copies nothing and returns _Dest.
    /// </summary>
    internal static unsafe byte* djy(byte* _First, byte* _Last, byte* _Dest, std.ow* __unnamed003, std._Really_trivial_ptr_iterator_tag __unnamed004, std.br __unnamed005)
    {
        uint _Count = (uint)(_Last - _First);
        memmove(_Dest, _First, _Count);
        return _Dest + _Count;
    }

    /// <summary>
    /// Stores the address of _This_arg in the first word of h, so h holds a reference to the
    /// caller's key, not a copy of it; dof reads that address back.
    /// </summary>
    internal static unsafe std.vr* djz(std.vr* h, std._Exact_args_t __unnamed000, ushort* _This_arg)
    {
        *(int*)h = (int)_This_arg;
        return h;
    }

    internal static unsafe std.ns* dkb(std.ns* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.no* dkf(std.no* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same layout as djz for an int key; doh returns the stored pointer.
    /// </summary>
    internal static unsafe std.vs* dki(std.vs* h, std._Exact_args_t __unnamed000, int* _This_arg)
    {
        *(int*)h = (int)_This_arg;
        return h;
    }

    internal static unsafe std.ll* dkk(std.ll* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same layout for a uint key; doj returns the stored pointer.
    /// </summary>
    internal static unsafe std.vt* dkn(std.vt* h, std._Exact_args_t __unnamed000, uint* _This_arg)
    {
        *(int*)h = (int)_This_arg;
        return h;
    }

    internal static unsafe std.og* dkp(std.og* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.oc* dkt(std.oc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.nx* dkx(std.nx* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.lo* dlb(std.lo* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Constructs a copy of n through cms at the address held in the word at offset 4, then
    /// advances that word by 48 bytes, one element. No capacity is checked here, so the caller must
    /// already have room past that address.
    /// </summary>
    internal static unsafe void EmplaceBack(std.vz* h, std.kz* n)
    {
        cms((std.kz*)(*(int*)((nint)h + 4)), n);
        *(int*)((nint)h + 4) = *(int*)((nint)h + 4) + 48;
    }

    internal static unsafe std.ky* dlf(std.ky* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Passes the destination first and the source second to blp; the first argument is not read.
    /// </summary>
    internal static unsafe void ConstructElement(std.sd* __unnamed000, std.ky* _Ptr, std.ky* h)
    {
        blp(_Ptr, h);
    }

    /// <summary>
    /// Copies one 32-bit word, the node pointer held in *h, into the slot at _Ptr. The next two
    /// overloads do the same for their node types.
    /// </summary>
    internal static unsafe void ConstructElement(std.vh* __unnamed000, std.pi** _Ptr, std.pi** h)
    {
        *(int*)_Ptr = *(int*)h;
    }

    internal static unsafe void ConstructElement(std.vi* __unnamed000, std.pn** _Ptr, std.pn** h)
    {
        *(int*)_Ptr = *(int*)h;
    }

    internal static unsafe void ConstructElement(std.vj* __unnamed000, std.qk** _Ptr, std.qk** h)
    {
        *(int*)_Ptr = *(int*)h;
    }

    /// <summary>
    /// Calls djh on the same address viewed as another type and returns the original pointer, so
    /// the call can be chained. dlp through dlz repeat this, each with its own helper.
    /// </summary>
    internal static unsafe std.pk* dln(std.pk* h)
    {
        djh((std.lk*)h);
        return h;
    }

    /// <summary>
    /// Returns a fixed element limit whatever h points to. Every MaxSize overload in this file
    /// returns a constant and ignores its argument.
    /// </summary>
    internal static unsafe uint MaxSize(std.lm* h)
    {
        return 134217727u;
    }

    internal static unsafe std.lr* dlp(std.lr* h)
    {
        djk((std.ln*)h);
        return h;
    }

    internal static unsafe uint MaxSize(std.lq* h)
    {
        return 134217727u;
    }

    internal static unsafe std.jh* dlr(std.jh* h)
    {
        djn((std.kf*)h);
        return h;
    }

    internal static unsafe uint MaxSize(std.np* h)
    {
        return 153391689u;
    }

    internal static unsafe std.nt* dlt(std.nt* h)
    {
        djo((std.nq*)h);
        return h;
    }

    internal static unsafe uint MaxSize(std.nu* h)
    {
        return 134217727u;
    }

    internal static unsafe std.ny* dlv(std.ny* h)
    {
        djp((std.nv*)h);
        return h;
    }

    internal static unsafe uint MaxSize(std.nz* h)
    {
        return 153391689u;
    }

    internal static unsafe std.od* dlx(std.od* h)
    {
        djq((std.oa*)h);
        return h;
    }

    internal static unsafe uint MaxSize(std.oe* h)
    {
        return 44739242u;
    }

    internal static unsafe std.oh* dlz(std.oh* h)
    {
        djr((std.of*)h);
        return h;
    }

    /// <summary>
    /// Same limit that AllocateNodes uses to guard 24-byte elements.
    /// </summary>
    internal static unsafe uint MaxSize(std.oi* h)
    {
        return 178956970u;
    }

    internal static unsafe uint MaxSize(std.vh* A_0)
    {
        return 134217727u;
    }

    /// <summary>
    /// Reinterprets the pointer as another type without adding an offset, so both views share one
    /// address; the other one-line casts that follow work the same way.
    /// </summary>
    internal static unsafe std.vh* dzx(std.pl* h)
    {
        return (std.vh*)h;
    }

    internal static unsafe uint MaxSize(std.vi* A_0)
    {
        return 134217727u;
    }

    internal static unsafe std.vi* dzy(std.pp* h)
    {
        return (std.vi*)h;
    }

    internal static unsafe uint MaxSize(std.si* A_0)
    {
        return 153391689u;
    }

    internal static unsafe std.si* dza(std.pz* h)
    {
        return (std.si*)h;
    }

    internal static unsafe uint MaxSize(std.sj* A_0)
    {
        return 134217727u;
    }

    internal static unsafe std.sj* dzb(std.qd* h)
    {
        return (std.sj*)h;
    }

    internal static unsafe uint MaxSize(std.sk* A_0)
    {
        return 153391689u;
    }

    internal static unsafe std.sk* dzc(std.qg* h)
    {
        return (std.sk*)h;
    }

    internal static unsafe uint MaxSize(std.sl* A_0)
    {
        return 44739242u;
    }

    internal static unsafe std.sl* dzd(std.qj* h)
    {
        return (std.sl*)h;
    }

    /// <summary>
    /// Matches the 24-byte bound checked in AllocateNodes, the allocator for this same type.
    /// </summary>
    internal static unsafe uint MaxSize(std.vj* A_0)
    {
        return 178956970u;
    }

    internal static unsafe std.vj* dzz(std.qm* h)
    {
        return (std.vj*)h;
    }

    internal static unsafe std.vh* eaa(std.rf* h)
    {
        return (std.vh*)h;
    }

    internal static unsafe std.vi* eab(std.rj* h)
    {
        return (std.vi*)h;
    }

    internal static unsafe std.si* dzk(std.rn* h)
    {
        return (std.si*)h;
    }

    internal static unsafe std.sj* dzl(std.rp* h)
    {
        return (std.sj*)h;
    }

    internal static unsafe std.sk* dzm(std.rr* h)
    {
        return (std.sk*)h;
    }

    internal static unsafe std.sl* dzn(std.rt* h)
    {
        return (std.sl*)h;
    }

    internal static unsafe std.vj* eac(std.rv* h)
    {
        return (std.vj*)h;
    }

    /// <summary>
    /// Same byte copy as djy without the overload-selecting parameters: memmove of Last minus First
    /// bytes, returning _Dest advanced by that count.
    /// </summary>
    internal static unsafe byte* dmi(byte* _First, byte* _Last, byte* _Dest)
    {
        uint _Count = (uint)(_Last - _First);
        memmove(_Dest, _First, _Count);
        return _Dest + _Count;
    }

    /// <summary>
    /// Returns h without writing to it, so whatever h held stays as it was.
    /// </summary>
    internal static unsafe std.di* dmj(std.di* h, std._Exact_args_t A_0)
    {
        return h;
    }

    /// <summary>
    /// Stores the address of _Arg in the first word of h, as djz does.
    /// </summary>
    internal static unsafe std.wc* dmk(std.wc* h, ushort* _Arg)
    {
        *(int*)h = (int)_Arg;
        return h;
    }

    /// <summary>
    /// Returns _Node unchanged and ignores the container and value arguments; dmo, dmr, dmu, dmw,
    /// dmy and dna do the same for their node types.
    /// </summary>
    internal static unsafe std.qb* dmm(std.nu* h, std.qb* _Node, std.ns* __unnamed001)
    {
        return _Node;
    }

    /// <summary>
    /// Builds a key/value pair in place at h. The 16-bit key is copied from the address held in
    /// _Val1's first word, the value at offset 4 is a two-word container, and _Val2 is not read.
    /// </summary>
    internal static unsafe std.no* ConstructPair(std.no* h, std.piecewise_construct_t __unnamed000, std.vr* _Val1, std.di* _Val2)
    {
        std.oj* n;
        ushort* p = (ushort*)(*(int*)_Val1);
        *(short*)h = *(short*)p;
        // Both words of the container are zeroed first, and then the first word is replaced by
        // what AllocateHeadNode returns; the second word stays zero.
        n = (std.oj*)((nint)h + 4);
        *(int*)n = 0;
        *(int*)((nint)n + 4) = 0;
        *(int*)n = (int)AllocateHeadNode((std.pl*)n);
        return h;
    }

    internal static unsafe std.px* dmo(std.np* h, std.px* _Node, std.no* __unnamed001)
    {
        return _Node;
    }

    internal static unsafe std.wd* dmp(std.wd* h, int* _Arg)
    {
        *(int*)h = (int)_Arg;
        return h;
    }

    /// <summary>
    /// Copies a 32-bit key, then zeroes the words at offsets 4, 8 and 12, which gives the value the
    /// same all-zero state that ConstructVector produces.
    /// </summary>
    internal static unsafe std.ll* ConstructPair(std.ll* h, std.piecewise_construct_t __unnamed000, std.vs* _Val1, std.di* _Val2)
    {
        std.ky* n;
        int* p = (int*)(*(int*)_Val1);
        *(int*)h = *p;
        n = (std.ky*)((nint)h + 4);
        *(int*)n = 0;
        *(int*)((nint)n + 4) = 0;
        *(int*)((nint)n + 8) = 0;
        return h;
    }

    internal static unsafe std.pi* dmr(std.lm* h, std.pi* _Node, std.ll* __unnamed001)
    {
        return _Node;
    }

    internal static unsafe std.we* dms(std.we* h, uint* _Arg)
    {
        *(int*)h = (int)_Arg;
        return h;
    }

    /// <summary>
    /// Copies the 32-bit key read through _Val1's stored pointer and sets the single word at offset
    /// 4 to zero, the same value ConstructPointer writes.
    /// </summary>
    internal static unsafe std.og* ConstructPair(std.og* h, std.piecewise_construct_t __unnamed000, std.vt* _Val1, std.di* _Val2)
    {
        uint* n = (uint*)(*(int*)_Val1);
        *(int*)h = *(int*)n;
        *(int*)((nint)h + 4) = 0;
        return h;
    }

    internal static unsafe std.qk* dmu(std.oi* h, std.qk* _Node, std.og* __unnamed001)
    {
        return _Node;
    }

    /// <summary>
    /// Copies the 16-bit key, then constructs a VersionInfo in place at offset 4 through ConstructVersionInfo.
    /// </summary>
    internal static unsafe std.oc* ConstructPair(std.oc* h, std.piecewise_construct_t __unnamed000, std.vr* _Val1, std.di* _Val2)
    {
        ushort* n = (ushort*)(*(int*)_Val1);
        *(short*)h = *(short*)n;
        ConstructVersionInfo((rescle.VersionInfo*)((nint)h + 4));
        return h;
    }

    internal static unsafe std.qh* dmw(std.oe* h, std.qh* _Node, std.oc* __unnamed001)
    {
        return _Node;
    }

    /// <summary>
    /// Same shape as the std.no pair: a 16-bit key, then a two-word container at offset 4 whose
    /// first word gets a head node from the std.pp overload of AllocateHeadNode.
    /// </summary>
    internal static unsafe std.nx* ConstructPair(std.nx* h, std.piecewise_construct_t __unnamed000, std.vr* _Val1, std.di* _Val2)
    {
        std.om* n;
        ushort* p = (ushort*)(*(int*)_Val1);
        *(short*)h = *(short*)p;
        n = (std.om*)((nint)h + 4);
        *(int*)n = 0;
        *(int*)((nint)n + 4) = 0;
        *(int*)n = (int)AllocateHeadNode((std.pp*)n);
        return h;
    }

    internal static unsafe std.qe* dmy(std.nz* h, std.qe* _Node, std.nx* __unnamed001)
    {
        return _Node;
    }

    /// <summary>
    /// Same shape as the std.ll pair, but the key is read as a uint; the three value words start at
    /// zero.
    /// </summary>
    internal static unsafe std.lo* ConstructPair(std.lo* h, std.piecewise_construct_t __unnamed000, std.vt* _Val1, std.di* _Val2)
    {
        std.lh* n;
        uint* p = (uint*)(*(int*)_Val1);
        *(int*)h = *(int*)p;
        n = (std.lh*)((nint)h + 4);
        *(int*)n = 0;
        *(int*)((nint)n + 4) = 0;
        *(int*)((nint)n + 8) = 0;
        return h;
    }

    internal static unsafe std.pn* dna(std.lq* h, std.pn* _Node, std.lo* __unnamed001)
    {
        return _Node;
    }

    internal static unsafe std.kz* dnb(std.kz* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Forwards to cms with the destination first, the same construction EmplaceBack uses; the
    /// first argument is not read.
    /// </summary>
    internal static unsafe void ConstructElement(std.qu* __unnamed000, std.kz* _Ptr, std.kz* h)
    {
        cms(_Ptr, h);
    }

    internal static unsafe std.pi** dnd(std.pi** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.pn** dne(std.pn** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.qk** dnf(std.qk** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same body as the piecewise overload for std.no above; the trailing tag arguments only select
    /// this signature. The next five overloads mirror their piecewise counterparts in the same way.
    /// </summary>
    internal static unsafe std.no* ConstructPair(std.no* h, std.vr* _Val1, std.di* _Val2, std.kh __unnamed002, std.kg __unnamed003)
    {
        std.oj* n;
        ushort* p = (ushort*)(*(int*)_Val1);
        *(short*)h = *(short*)p;
        n = (std.oj*)((nint)h + 4);
        *(int*)n = 0;
        *(int*)((nint)n + 4) = 0;
        *(int*)n = (int)AllocateHeadNode((std.pl*)n);
        return h;
    }

    internal static unsafe std.ll* ConstructPair(std.ll* h, std.vs* _Val1, std.di* _Val2, std.kh __unnamed002, std.kg __unnamed003)
    {
        std.ky* n;
        int* p = (int*)(*(int*)_Val1);
        *(int*)h = *p;
        n = (std.ky*)((nint)h + 4);
        *(int*)n = 0;
        *(int*)((nint)n + 4) = 0;
        *(int*)((nint)n + 8) = 0;
        return h;
    }

    internal static unsafe std.og* ConstructPair(std.og* h, std.vt* _Val1, std.di* _Val2, std.kh __unnamed002, std.kg __unnamed003)
    {
        uint* n = (uint*)(*(int*)_Val1);
        *(int*)h = *(int*)n;
        *(int*)((nint)h + 4) = 0;
        return h;
    }

    internal static unsafe std.oc* ConstructPair(std.oc* h, std.vr* _Val1, std.di* _Val2, std.kh __unnamed002, std.kg __unnamed003)
    {
        ushort* n = (ushort*)(*(int*)_Val1);
        *(short*)h = *(short*)n;
        ConstructVersionInfo((rescle.VersionInfo*)((nint)h + 4));
        return h;
    }

    internal static unsafe std.nx* ConstructPair(std.nx* h, std.vr* _Val1, std.di* _Val2, std.kh __unnamed002, std.kg __unnamed003)
    {
        std.om* n;
        ushort* p = (ushort*)(*(int*)_Val1);
        *(short*)h = *(short*)p;
        n = (std.om*)((nint)h + 4);
        *(int*)n = 0;
        *(int*)((nint)n + 4) = 0;
        *(int*)n = (int)AllocateHeadNode((std.pp*)n);
        return h;
    }

    internal static unsafe std.lo* ConstructPair(std.lo* h, std.vt* _Val1, std.di* _Val2, std.kh __unnamed002, std.kg __unnamed003)
    {
        std.lh* n;
        uint* p = (uint*)(*(int*)_Val1);
        *(int*)h = *(int*)p;
        n = (std.lh*)((nint)h + 4);
        *(int*)n = 0;
        *(int*)((nint)n + 4) = 0;
        *(int*)((nint)n + 8) = 0;
        return h;
    }

    /// <summary>
    /// Zeroes the leading word, then sets up the container at offset 4 the same way ConstructTree does.
    /// </summary>
    internal static unsafe rescle.ResourceUpdater.IconResInfo* ConstructIconResInfo(rescle.ResourceUpdater.IconResInfo* h)
    {
        *(int*)h = 0;
        std.ok* n = (std.ok*)((nint)h + 4);
        *(int*)n = 0;
        *(int*)((nint)n + 4) = 0;
        *(int*)n = (int)AllocateHeadNode((std.qm*)n);
        return h;
    }

    /// <summary>
    /// Zeroes both words before the head node is stored, so the second word starts at zero. If
    /// AllocateHeadNode does not return, the object is left all zero instead of holding stale
    /// words.
    /// </summary>
    internal static unsafe std.oj* ConstructTree(std.oj* h)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)h = (int)AllocateHeadNode((std.pl*)h);
        return h;
    }

    internal static unsafe std.ok* ConstructTree(std.ok* h)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)h = (int)AllocateHeadNode((std.qm*)h);
        return h;
    }

    internal static unsafe std.om* ConstructTree(std.om* h)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)h = (int)AllocateHeadNode((std.pp*)h);
        return h;
    }

    /// <summary>
    /// Sets three words to zero and allocates nothing, so an empty value needs no head node, unlike
    /// the tree constructors.
    /// </summary>
    internal static unsafe std.lh* ConstructVector(std.lh* h)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)((nint)h + 8) = 0;
        return h;
    }

    /// <summary>
    /// _Parg is not read; the std.lm container is set up as a std.pl tree with its own head node.
    /// </summary>
    internal static unsafe std.lm* ConstructTree(std.lm* h, std.ve* _Parg)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)h = (int)AllocateHeadNode((std.pl*)h);
        return h;
    }

    /// <summary>
    /// Produces the same three zero words as ConstructVector, for a different type.
    /// </summary>
    internal static unsafe std.pm* dns(std.pm* h)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)((nint)h + 8) = 0;
        return h;
    }

    internal static unsafe std.lq* ConstructTree(std.lq* h, std.pq* _Parg)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)h = (int)AllocateHeadNode((std.pp*)h);
        return h;
    }

    internal static unsafe std.oi* ConstructTree(std.oi* h, std.pq* _Parg)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)h = (int)AllocateHeadNode((std.qm*)h);
        return h;
    }

    internal static unsafe std.pl* ConstructTree(std.pl* h, std.ve* _Parg)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)h = (int)AllocateHeadNode(h);
        return h;
    }

    internal static unsafe std.pp* ConstructTree(std.pp* h, std.pq* _Parg)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)h = (int)AllocateHeadNode(h);
        return h;
    }

    internal static unsafe std.qm* ConstructTree(std.qm* h, std.pq* _Parg)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)h = (int)AllocateHeadNode(h);
        return h;
    }

    /// <summary>
    /// Replaces only the first word with a newly allocated head node; the second word is untouched
    /// and the earlier first word is overwritten without being read.
    /// </summary>
    internal static unsafe void dny(std.pl* h)
    {
        *(int*)h = (int)AllocateHeadNode(h);
    }

    internal static unsafe void dnz(std.pp* h)
    {
        *(int*)h = (int)AllocateHeadNode(h);
    }

    internal static unsafe void doa(std.qm* h)
    {
        *(int*)h = (int)AllocateHeadNode(h);
    }

    internal static unsafe std.ol* ConstructPointer(std.ol* h)
    {
        *(int*)h = 0;
        return h;
    }

    internal static unsafe std.vr* doe(std.vr* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the pointer that djz stored in the tuple's first word, typed as the 16-bit key it
    /// points to.
    /// </summary>
    internal static unsafe ushort* dof(std.vr* _Tuple)
    {
        return (ushort*)(*(int*)_Tuple);
    }

    internal static unsafe std.vs* dog(std.vs* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads back the int pointer that dki stored.
    /// </summary>
    internal static unsafe int* doh(std.vs* _Tuple)
    {
        return (int*)(*(int*)_Tuple);
    }

    internal static unsafe std.vt* doi(std.vt* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads back the uint pointer that dkn stored.
    /// </summary>
    internal static unsafe uint* doj(std.vt* _Tuple)
    {
        return (uint*)(*(int*)_Tuple);
    }

    /// <summary>
    /// Zeroes three words; the tag argument only selects this overload.
    /// </summary>
    internal static unsafe std.rg* dok(std.rg* h, std._Zero_then_variadic_args_t A_0)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        *(int*)((nint)h + 8) = 0;
        return h;
    }

    /// <summary>
    /// Zeroes the first two words of h. _Val1 is not read, so the result is the same whatever it
    /// points to, and dom and don behave the same way.
    /// </summary>
    internal static unsafe std.re* dol(std.re* h, std._One_then_variadic_args_t __unnamed000, std.ve* _Val1, std._Zero_then_variadic_args_t* n)
    {
        std._Zero_then_variadic_args_t a = *n;
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        return h;
    }

    internal static unsafe std.ri* dom(std.ri* h, std._One_then_variadic_args_t __unnamed000, std.pq* _Val1, std._Zero_then_variadic_args_t* n)
    {
        std._Zero_then_variadic_args_t a = *n;
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        return h;
    }

    internal static unsafe std.ru* don(std.ru* h, std._One_then_variadic_args_t __unnamed000, std.pq* _Val1, std._Zero_then_variadic_args_t* n)
    {
        std._Zero_then_variadic_args_t a = *n;
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        return h;
    }

    internal static unsafe std.ve* doo(std.ve* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.rf* dop(std.rf* h, std._Zero_then_variadic_args_t A_0)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        return h;
    }

    internal static unsafe std.pq* doq(std.pq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.rj* dor(std.rj* h, std._Zero_then_variadic_args_t A_0)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        return h;
    }

    internal static unsafe std.rv* dos(std.rv* h, std._Zero_then_variadic_args_t A_0)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        return h;
    }

    internal static unsafe std.pj* dot(std.pj* h)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        return h;
    }

    internal static unsafe std.vh* dou(std.vh* h)
    {
        return h;
    }

    internal static unsafe std.po* dov(std.po* h)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        return h;
    }

    internal static unsafe std.vi* dow(std.vi* h)
    {
        return h;
    }

    internal static unsafe std.ql* dox(std.ql* h)
    {
        *(int*)h = 0;
        *(int*)((nint)h + 4) = 0;
        return h;
    }

    internal static unsafe std.vj* doy(std.vj* h)
    {
        return h;
    }

    /// <summary>
    /// Converts a Win32 error code to an HRESULT: zero passes through, and any positive code keeps
    /// its low 16 bits and gets the 0x80070000 prefix, which is the failure bit plus the Win32
    /// facility. For example, 5 becomes 0x80070005, and 0 stays 0, so success stays success.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x)
    {
        uint x2;
        // The cast to int makes any value with the top bit set count as non-positive, so a value
        // that already carries the failure bit, such as 0x80004005, is returned as is and not
        // rebuilt.
        if ((int)x <= 0)
        {
            x2 = x;
        }
        else
        {
            x2 = ((x & 65535u) | 2147942400u);
        }

        return (int)x2;
    }

    internal static unsafe Common* dpc(Common* h)
    {
        return h;
    }

    internal static unsafe void dpd(Common* h)
    {
    }

    /// <summary>
    /// Finds the character buffer the same way BeginIterator does and writes the buffer address
    /// plus the length times two into n, because each character takes two bytes. A length of 3
    /// stored inline gives the object address plus 6.
    /// </summary>
    internal static unsafe std.qy* EndIterator(std.wstring* h, std.qy* n)
    {
        char* p = (char*)h;
        // The word at offset 20 decides where the characters live. Above 7, offset 0 holds a
        // pointer to separate storage; at 7 or less, the characters sit inside the object,
        // starting at offset 0.
        if (7u < (uint)(*(int*)((nint)h + 20)))
        {
            p = (char*)(*(int*)h);
        }

        *(int*)n = (int)(*(int*)((nint)h + 16) * 2 + (nint)p);
        return n;
    }

    /// <summary>
    /// Writes the start of the character buffer into n using the same offset-20 test as
    /// EndIterator, so the two results bracket the same buffer.
    /// </summary>
    internal static unsafe std.qy* BeginIterator(std.wstring* h, std.qy* n)
    {
        char* p = (char*)h;
        if (7u < (uint)(*(int*)((nint)h + 20)))
        {
            p = (char*)(*(int*)h);
        }

        *(int*)n = (int)p;
        return n;
    }

    /// <summary>
    /// Passes the character to bui and returns h, so calls can be chained.
    /// </summary>
    internal static unsafe std.wstring* bul(std.wstring* h, [MarshalAs(UnmanagedType.U2)] char _Ch)
    {
        bui(h, _Ch);
        return h;
    }

    /// <summary>
    /// Stores the character pointer as the iterator's only word; the container argument is not
    /// used, so the iterator carries no link back to its string.
    /// </summary>
    internal static unsafe std.qy* dph(std.qy* h, char* _Parg, std._Container_base0* _Pstring)
    {
        *(int*)h = (int)_Parg;
        return h;
    }

    internal static unsafe std.jr* dpi(std.jr* h, char* _Parg, std._Container_base0* _Pstring)
    {
        *(int*)h = (int)_Parg;
        return h;
    }

    /// <summary>
    /// Inequality: the negation of StringEquals, with the operands in reverse order.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringDiffers(char* _Left, std.wstring* _Right)
    {
        return !StringEquals(_Right, _Left);
    }

    /// <summary>
    /// Returns the raw character pointer held in the iterator's first word.
    /// </summary>
    internal static unsafe char* dpl(std.qy* _It)
    {
        return (char*)(*(int*)_It);
    }

    /// <summary>
    /// Returns Last minus First in characters, because the shift halves the byte difference.
    /// Addresses 0x1000 and 0x100A give 5.
    /// </summary>
    internal static unsafe int dpm(char** _First, char** _Last)
    {
        return *(int*)_Last - *(int*)_First >> 1;
    }

    internal static unsafe char* dpn(std.qy* _It, int _Off)
    {
        return (char*)(*(int*)_It);
    }

    internal static unsafe char* dpp(char* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void dpq(std.jr* h, int _Off)
    {
    }

    internal static unsafe char* dpr(std.qy* h)
    {
        return (char*)(*(int*)h);
    }

    internal static unsafe char* dps(char* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Equality with the wide text on the left; it delegates to StringEquals.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringEquals(char* _Left, std.wstring* _Right)
    {
        return StringEquals(_Right, _Left);
    }

    internal static unsafe void dpt(std.qy* _First, std.qy* _Last)
    {
    }

    /// <summary>
    /// Same character distance as dpm; the tag argument only selects this overload.
    /// </summary>
    internal static unsafe int dpu(char** _First, char** _Last, std.random_access_iterator_tag __unnamed002)
    {
        return *(int*)_Last - *(int*)_First >> 1;
    }

    /// <summary>
    /// Copies the raw pointer into the iterator's word, the reverse of dpl.
    /// </summary>
    internal static unsafe void dpv(std.qy* _It, char** _UIt)
    {
        *(int*)_It = *(int*)_UIt;
    }

    internal static unsafe void dpw(std.jr* h, char* _It)
    {
        *(int*)h = (int)_It;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringEquals(std.wstring* h, char* _Ptr)
    {
        // Counts the characters of _Ptr up to its terminating zero. For "ab", q steps twice and
        // ends 4 bytes past _Ptr, so length is 2; an empty string skips the loop and gives 0. _Ptr
        // is read without a null check, so callers must pass a valid string.
        char* q = _Ptr;
        if (*(short*)_Ptr != 0)
        {
            do
            {
                q = (char*)((nint)q + 2);
            }
            while (*(short*)q != 0);
        }

        int length = (int)((nint)q - (nint)_Ptr >> 1);
        // Same buffer choice as BeginIterator: when the offset-20 word is above 7, the characters
        // are reached through the pointer at offset 0.
        char* p = (char*)h;
        if (7u < (uint)(*(int*)((nint)h + 20)))
        {
            p = (char*)(*(int*)h);
        }

        uint size = (uint)(*(int*)((nint)h + 16));
        // CompareChars compares exactly size characters, and both sides hold that many only once the
        // lengths match. The length test therefore has to come first.
        return (int)size == length && CompareChars(p, _Ptr, size) == 0;
    }

    internal static unsafe void dpx(std.qy* A_0, std.qy* A_1, std.cg A_2)
    {
    }

    /// <summary>
    /// Forwards to CopyFileW, whose result is nonzero on success and zero on failure; a nonzero
    /// bFailIfExists makes the copy fail when lpNewFileName already exists.
    /// </summary>
    internal static unsafe int CopyFile(char* lpExistingFileName, char* lpNewFileName, int bFailIfExists)
    {
        return CopyFileW(lpExistingFileName, lpNewFileName, bFailIfExists);
    }

    /// <summary>
    /// Forwards to DeleteFileW and returns its nonzero-on-success result unchanged.
    /// </summary>
    internal static unsafe int DeleteFile(char* lpFileName)
    {
        return DeleteFileW(lpFileName);
    }

    /// <summary>
    /// Forwards to CreateDirectoryW and returns its nonzero-on-success result unchanged.
    /// </summary>
    internal static unsafe int CreateDirectory(char* lpPathName, _SECURITY_ATTRIBUTES* lpSecurityAttributes)
    {
        return CreateDirectoryW(lpPathName, lpSecurityAttributes);
    }

    /// <summary>
    /// Returns the length word at offset 16, the same position the wide-string functions read their
    /// length from.
    /// </summary>
    internal static unsafe uint ContainerSize(std.@string* h)
    {
        return (uint)(*(int*)((nint)h + 16));
    }

    internal static unsafe sbyte* CharAt(std.@string* h, uint _Off)
    {
        sbyte* p = (sbyte*)h;
        // The threshold here is 15, against 7 for the wide-string functions; at or below it, the
        // characters start at the object's own address.
        if (15u < (uint)(*(int*)((nint)h + 20)))
        {
            p = (sbyte*)(*(int*)h);
        }

        // _Off is not checked here; the caller must keep it within the length returned by ContainerSize.
        return p + _Off;
    }

    /// <summary>
    /// Always throws, so a call to it never returns normally; the message is fixed, and both
    /// exceptions travel inside the thrown object.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException(
            "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n",
            innerException,
            nestedException);
    }

    /// <summary>
    /// Both ThrowModuleLoadException overloads always throw; the second one keeps innerException as
    /// the cause.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to ModuleUninitializer._ModuleUninitializer; InitializeUninitializer uses
    /// this to register DomainUnload.
    /// </summary>
    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [SecuritySafeCritical]
    internal static unsafe Guid FromGUID(_GUID* guid)
    {
        // Reads the native GUID field by field: a 32-bit value at offset 0, 16-bit values at
        // offsets 4 and 6, and single bytes at offsets 8 through 15, passed in that order to the
        // System.Guid constructor.
        Guid result = new Guid(
            (uint)(*(int*)guid),
            *(ushort*)((nint)guid + 4),
            *(ushort*)((nint)guid + 6),
            *(byte*)((nint)guid + 8),
            *(byte*)((nint)guid + 9),
            *(byte*)((nint)guid + 10),
            *(byte*)((nint)guid + 11),
            *(byte*)((nint)guid + 12),
            *(byte*)((nint)guid + 13),
            *(byte*)((nint)guid + 14),
            *(byte*)((nint)guid + 15));
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // True only when the stored reason value is 2 or more; 0 and 1 give false.
        return __scrt_native_dllmain_reason > 1u;
    }

    [SecuritySafeCritical]
    internal static unsafe int DoNothing(void* cookie)
    {
        // Keeps a boxed value alive and returns 0; the cookie is not read and no field is changed.
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool dqi()
    {
        // True in either of two cases: dqg holds and arf is clear, or dqh holds, arm is clear and
        // the native startup state is zero. UninitializeDefaultDomain clears arf and arm, so after
        // it runs only dqg, dqh and the startup state decide the result.
        return (dqg() && !arf) || (dqh() && !arm && __scrt_current_native_startup_state == 0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool dqj()
    {
        return ard;
    }

    /// <summary>
    /// Clearing arh makes DomainUnload skip its body on any later call, because the body runs only
    /// while arh is nonzero.
    /// </summary>
    internal static void dql()
    {
        arh = 0;
    }

    /// <summary>
    /// Resetting arb to 0 lets the next DomainUnload call win the Interlocked.Exchange again, so
    /// the handler body can run once more.
    /// </summary>
    internal static void dqm()
    {
        arb = 0;
    }

    internal static void dqn()
    {
        ark = false;
    }

    /// <summary>
    /// dqo through dqr each reset one Progress field to its default value.
    /// </summary>
    internal static void dqo()
    {
        arl = default(Progress);
    }

    internal static void dqp()
    {
        ari = default(Progress);
    }

    internal static void dqq()
    {
        aqz = default(Progress);
    }

    internal static void dqr()
    {
        arc = default(Progress);
    }

    [SecuritySafeCritical]
    internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* h)
    {
        // dri receives the message for this step before dqk is called.
        dri((aat*)h, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        dqk();
    }

    /// <summary>
    /// Registers DomainUnload for the unload events. The message given to dri names this registration step.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(LanguageSupport* h)
    {
        dri((aat*)h, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(DomainUnload);
    }

    [SecurityCritical]
    internal static void UninitializeAppDomain()
    {
        // DomainUnload and Cleanup both call this; it only calls _app_exit_callback.
        _app_exit_callback();
    }

    [SecurityCritical]
    internal static unsafe int UninitializeDefaultDomain(void* cookie)
    {
        // The exit callback runs before any flag changes. arf and arm are cleared unconditionally,
        // while _cexit and the reset of the native startup state to the zero value that dqi tests
        // for happen only when arj is set. arj is cleared with them, so a second call skips that
        // step, and the result is always 0.
        _exit_callback();
        arf = false;
        if (arj)
        {
            _cexit();
            __scrt_current_native_startup_state = default(__scrt_native_startup_state);
            arj = false;
        }

        arm = false;
        return 0;
    }

    /// <summary>
    /// Handler for the unload events registered by InitializeUninitializer. It may be raised more than once, and its
    /// body must run at most once.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [PrePrepareMethod]
    internal static void DomainUnload(object A_0, EventArgs A_1)
    {
        // Both conditions are needed. arh must be nonzero, and Interlocked.Exchange sets arb to 1
        // and returns its old value, so only the first caller that sees 0 enters. Later raises,
        // and any raise after dql has cleared arh, return without doing anything.
        if (arh != 0 && Interlocked.Exchange(ref arb, 1) == 0)
        {
            // The count is decremented before UninitializeAppDomain runs, so whether this is the last unload is
            // decided first. Only that last caller runs drb, while UninitializeAppDomain runs for every caller that
            // gets this far.
            bool lastUnload = Interlocked.Decrement(ref arg) == 0;
            UninitializeAppDomain();
            if (lastUnload)
            {
                drb();
            }
        }
    }

    /// <summary>
    /// Failure-path counterpart of DomainUnload. It runs the same decrement and callbacks without the
    /// arh/arb guard, and it turns any cleanup error into an exception that keeps both failures.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(LanguageSupport* h, Exception innerException)
    {
        try
        {
            bool lastUnload = Interlocked.Decrement(ref arg) == 0;
            UninitializeAppDomain();
            if (lastUnload)
            {
                drb();
            }
        }
        catch (Exception ex)
        {
            // ThrowNestedModuleLoadException always throws, so the original failure travels out as the inner exception with
            // this one as the nested exception.
            ThrowNestedModuleLoadException(innerException, ex);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [SecurityCritical]
    internal static unsafe LanguageSupport* ConstructLanguageSupport(LanguageSupport* h)
    {
        // ConstructLanguageSupport and DestroyLanguageSupport pass the same object, viewed as aat,
        // to drk and drj respectively, one call each.
        drk((aat*)h);
        return h;
    }

    [SecurityCritical]
    internal static unsafe void DestroyLanguageSupport(LanguageSupport* h)
    {
        drj((aat*)h);
    }
}
