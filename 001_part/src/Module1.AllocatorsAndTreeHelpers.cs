/*
 * Provides low-level helpers that work on raw memory at fixed byte offsets, for tree containers,
 * contiguous element arrays and construction guards. Tree nodes keep links at offsets 0 and 8, a
 * sentinel flag byte at 13 and the stored value from offset 16. EraseSubtree, FindLowerBound,
 * NodeKey and EmplaceHint all rely on that layout, and the LowerBound wrappers write the found
 * node into an iterator's first word. The array helpers turn byte distances into element counts by
 * dividing by a fixed element size, cap byte sizes so they cannot overflow 32 bits, copy ranges
 * with memmove and tear down elements by stepping a byte pointer. The guard trio tracks a start
 * and an end pointer, and after ReleaseGuard makes them equal, DestroyGuard has nothing left to
 * destroy.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
    /// <summary>
    /// Copies only the first 32-bit word of the tree object into the result iterator and returns
    /// that iterator. Nothing past that word is read.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.oh* EndIterator(std.oi* self, std.oh* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    /// <summary>
    /// These one-line helpers reinterpret a pointer as another type and do no work. The object must
    /// really have the target layout at offset 0, because nothing is converted or checked.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.qo* dyf(std.rw* self)
    {
        return (std.qo*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qr* dyj(std.ry* self)
    {
        return (std.qr*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qu* dym(std.rz* self)
    {
        return (std.qu*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.sd* dzh(std.sn* self)
    {
        return (std.sd*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.sf* dzj(std.so* self)
    {
        return (std.sf*)self;
    }

    /// <summary>
    /// The object's own first word is treated as a facet-pointer slot, so the returned address is
    /// the object itself.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std._Facet_base** dzv(std.fo* self)
    {
        return (std._Facet_base**)self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.rf* dxk(std.re* self)
    {
        return (std.rf*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.pj* dxl(std.rf* self)
    {
        return (std.pj*)self;
    }

    /// <summary>
    /// Only _Pnode is stored, in the iterator's first word, which is the word that IteratorsDiffer
    /// and IteratorsEqual compare.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.pk* csz(std.pk* self, std.pi* _Pnode, std.pj* _Plist)
    {
        *(std.pi**)self = _Pnode;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.vh* cta(std.pl* self)
    {
        return (std.vh*)self;
    }

    /// <summary>
    /// Two iterators differ when their first 32-bit words differ. When that word is a node pointer,
    /// this tests whether both refer to the same node, not whether the stored values are equal.
    /// </summary>
    [CLSCompliant(false)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.kc* self, std.kc* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    [CLSCompliant(false)]
    internal static unsafe std.vi* cte(std.pp* self)
    {
        return (std.vi*)self;
    }

    [CLSCompliant(false)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.kd* self, std.kd* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    /// <summary>
    /// This is the exact negation of IteratorsDiffer for the same type, so both must change
    /// together if the iterator layout changes.
    /// </summary>
    [CLSCompliant(false)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsEqual(std.kd* self, std.kd* _Right)
    {
        return *(int*)self == *(int*)_Right;
    }

    [CLSCompliant(false)]
    internal static unsafe std.vj* ctj(std.qm* self)
    {
        return (std.vj*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.vh* ctl(std.rf* self)
    {
        return (std.vh*)self;
    }

    /// <summary>
    /// Runs bfa on the iterator reinterpreted as std.lk and returns the same iterator, so callers
    /// can use the result in place, as with a prefix operator.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.kb* csy(std.kb* self)
    {
        bfa((std.lk*)self);
        return self;
    }

    /// <summary>
    /// Follows the container's first word to its head node and returns the address of the link at
    /// offset 8, a slot callers can write through rather than a copy of the pointer. cto below does
    /// the same for offset 4.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.pi** ctn(std.pj* self)
    {
        return (std.pi**)(*(byte**)self + 8);
    }

    /// <summary>
    /// Offset 4 of the head is the link that FindLowerBound starts its descent from.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.pi** cto(std.pj* self)
    {
        return (std.pi**)(*(byte**)self + 4);
    }

    /// <summary>
    /// Frees a whole subtree by recursing only into right links at offset 8 and looping down left
    /// links at offset 0. Recursion depth therefore follows chains of right links, not the total
    /// node count. A node whose flag byte at offset 13 is nonzero is the sentinel and ends the
    /// walk, so passing the sentinel itself returns at once.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void EraseSubtree(std.lm* self, std.pi* _Rootnode)
    {
        std.pi* next = _Rootnode;
        if (*((sbyte*)_Rootnode + 13) == 0)
        {
            do
            {
                // The right subtree is gone before the current node is freed.
                EraseSubtree(self, *(std.pi**)((byte*)next + 8));
                // The left link must be read before DeallocateNode releases the node, since
                // afterwards the node's memory is no longer valid.
                next = *(std.pi**)next;
                // The value starts at offset 16, and btt tears down its member at offset 4 before
                // the 32-byte node is freed. Example: for a node with left child A and no right
                // child, the recursion on the sentinel right link returns immediately, the node is
                // freed, and the loop repeats on A.
                std.ll* value = (std.ll*)((byte*)_Rootnode + 16);
                btt((std.ky*)((byte*)value + 4));
                DeallocateNode((std.vh*)self, _Rootnode);
                _Rootnode = next;
            }
            while (*((sbyte*)next + 13) == 0);
        }
    }

    [CLSCompliant(false)]
    internal static unsafe std.vi* ctq(std.rj* self)
    {
        return (std.vi*)self;
    }

    /// <summary>
    /// Same pattern as csy: bff runs on the iterator seen as std.ln, and the iterator itself is
    /// returned.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.kc* ctd(std.kc* self)
    {
        bff((std.ln*)self);
        return self;
    }

    /// <summary>
    /// Same head-link slots as ctn and cto, at offsets 8 and 4 of the head node, for std.po
    /// containers.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.pn** cts(std.po* self)
    {
        return (std.pn**)(*(byte**)self + 8);
    }

    [CLSCompliant(false)]
    internal static unsafe std.pn** ctt(std.po* self)
    {
        return (std.pn**)(*(byte**)self + 4);
    }

    /// <summary>
    /// Uses the same erase walk as the std.lm overload. Here the value's member at offset 4 goes
    /// through brw, and nodes are still freed as 32 bytes.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void EraseSubtree(std.lq* self, std.pn* _Rootnode)
    {
        std.pn* next = _Rootnode;
        if (*((sbyte*)_Rootnode + 13) == 0)
        {
            do
            {
                EraseSubtree(self, *(std.pn**)((byte*)next + 8));
                next = *(std.pn**)next;
                std.lo* value = (std.lo*)((byte*)_Rootnode + 16);
                brw((std.lh*)((byte*)value + 4));
                DeallocateNode((std.vi*)self, _Rootnode);
                _Rootnode = next;
            }
            while (*((sbyte*)next + 13) == 0);
        }
    }

    [CLSCompliant(false)]
    internal static unsafe std.vj* ctv(std.rv* self)
    {
        return (std.vj*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.kd* cti(std.kd* self)
    {
        bin((std.of*)self);
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qk** ctx(std.ql* self)
    {
        return (std.qk**)(*(byte**)self + 8);
    }

    [CLSCompliant(false)]
    internal static unsafe std.qk** cty(std.ql* self)
    {
        return (std.qk**)(*(byte**)self + 4);
    }

    /// <summary>
    /// Differs from the other two overloads in teardown: DestroyPair handles the whole value at
    /// offset 16, and DeallocateNode frees 24-byte nodes.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void EraseSubtree(std.oi* self, std.qk* _Rootnode)
    {
        std.qk* next = _Rootnode;
        if (*((sbyte*)_Rootnode + 13) == 0)
        {
            do
            {
                EraseSubtree(self, *(std.qk**)((byte*)next + 8));
                next = *(std.qk**)next;
                DestroyPair((std.og*)((byte*)_Rootnode + 16));
                DeallocateNode((std.vj*)self, _Rootnode);
                _Rootnode = next;
            }
            while (*((sbyte*)next + 13) == 0);
        }
    }

    /// <summary>
    /// Stores the facet pointer in the wrapper's first word and returns the wrapper. daq below does
    /// the same for std.fl.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.fk* cuj(std.fk* self, std._Facet_base* _Ptr)
    {
        *(std._Facet_base**)self = _Ptr;
        return self;
    }

    /// <summary>
    /// Returns a newly calloc'd copy of a NUL-terminated byte string, terminator included.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe sbyte* DuplicateString(sbyte* _Ptr, sbyte* __unnamed001, _Cvtvec* __unnamed002)
    {
        uint _Count;
        sbyte* _End = _Ptr;
        // The scan starts only when the first byte is nonzero, so an empty string leaves _End
        // equal to _Ptr.
        if (*_Ptr != 0)
        {
            do
            {
                ++_End;
            }
            while (*_End != 0);
        }

        // The count includes the terminator. For "ab" the scan stops two bytes past _Ptr, giving
        // 3. For an empty string the count is 1.
        _Count = (uint)(_End - _Ptr + 1);
        sbyte* _Dest = (sbyte*)calloc(_Count, 1u);
        // ThrowBadAlloc is called when calloc fails; the copy below assumes _Dest is non-null.
        if (_Dest == null)
            ThrowBadAlloc();

        sbyte* _Next = _Dest;
        // Copies _Count bytes one at a time while counting down, so the terminator is the last
        // byte written.
        for (; 0 < _Count; --_Count, ++_Next, ++_Ptr)
            *_Next = *_Ptr;

        return (_Dest);
    }

    /// <summary>
    /// These pass-through helpers return their argument unchanged and touch no memory.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe a.ht* cun(a.ht* _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe byte** cuo(byte** _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe uint* cup(uint* _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std.wstring* cuq(std.wstring* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// This overload has an empty body, so the range is left as it is.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void cur(std.jh* _First, std.jh* _Last)
    {
    }

    /// <summary>
    /// Stores the IconsValue pointer in the holder's first word without touching the pointed-to
    /// object. das below does the same for std.pg.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.ol* ConstructPointer(std.ol* self, rescle.IconsValue* _Ptr)
    {
        *(rescle.IconsValue**)self = _Ptr;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe void cuu(byte** _First, byte** _Last)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe byte* cuv(byte* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// First passes the byte count _Last - _First to cqs, then hands the same range to the cux
    /// overload that takes an input-iterator tag. Example: a 10-byte range passes 10 to cqs.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void cux(std.wstring* self, byte* _First, byte* _Last, std.forward_iterator_tag __unnamed002)
    {
        cqs(self, (uint)(_Last - _First));
        std.input_iterator_tag _Cat = default(std.input_iterator_tag);
        cux(self, _First, _Last, _Cat);
    }

    [CLSCompliant(false)]
    internal static unsafe sbyte* cuy(sbyte* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Reads the pointers stored at _First and _Last and returns their distance in bytes. The tag
    /// only selects this overload.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe int cuz(sbyte** _First, sbyte** _Last, std.random_access_iterator_tag __unnamed002)
    {
        return (int)(*_Last - *_First);
    }

    [CLSCompliant(false)]
    internal static unsafe std.oo* cvh(std.oo* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes zero to three consecutive 32-bit words, 12 bytes in all, starting at self, and
    /// returns self. cvk, cvm, cvo, cwy, cxs, cxx, cyz, dab and dad follow the same pattern for
    /// their types.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.rg* cvi(std.rg* self, std._One_then_variadic_args_t __unnamed000, std.oo* _Val1)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qu* cvj(std.qu* _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std.rz* cvk(std.rz* self, std._One_then_variadic_args_t __unnamed000, std.qu* _Val1)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.ow* cvl(std.ow* _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std.sa* cvm(std.sa* self, std._One_then_variadic_args_t __unnamed000, std.ow* _Val1)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.ow* cvn(std.ow* _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std.sa* cvo(std.sa* self, std._One_then_variadic_args_t __unnamed000, std.ow* _Val1)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        return self;
    }

    /// <summary>
    /// These overloads have empty bodies, so the given range is left untouched. The std.br tag only
    /// selects the overload.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void ckb(std.oo* _Left, std.oo* _Right, std.br __unnamed002)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe void ckh(std.qo* _Left, std.qo* _Right, std.br __unnamed002)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe void ckj(std.qr* _Left, std.qr* _Right, std.br __unnamed002)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe void ckm(std.ow* _Left, std.ow* _Right, std.br __unnamed002)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyRange(byte* _First, byte* _Last, std.ow* _Al, std.br _Cat)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe void cks(std.et* _Left, std.et* _Right, std.br __unnamed002)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe void ckt(std.et* _First, std.et* _Last, std.cg _Cat)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe std.et* cvv(std.et* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Destroys each element of [_First, _Last) in order, stepping by 52 bytes, the same element
    /// size that cww and cxa use. _Last must be reachable from _First in 52-byte steps, or the loop
    /// never reaches equality. Example: with _Last = _First + 104, two elements are destroyed.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void DestroyRange(rescle.e.VersionStampValue* _First, rescle.e.VersionStampValue* _Last, std.ps* _Al, std.cg __unnamed003)
    {
        // An empty range skips the loop, so DestroyVersionStampValue is never called when _First
        // equals _Last.
        if (_First != _Last)
            do
            {
                DestroyVersionStampValue(_First);
                _First = (rescle.e.VersionStampValue*)((byte*)_First + 52);
            }
            while (_First != _Last);
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyElement(std.si* __unnamed000, std.px** _Ptr)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe std.qa* cvz(std.qa* _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std._Zero_then_variadic_args_t* cwa(std._Zero_then_variadic_args_t* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Clears two 32-bit words, 8 bytes, and returns self. cwd, cwf, cwh, czc, czh, czm and czr do
    /// the same for their types.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.rn* cwb(std.rn* self, std._Zero_then_variadic_args_t _Tag)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyElement(std.sj* __unnamed000, std.qb** _Ptr)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe std.rp* cwd(std.rp* self, std._Zero_then_variadic_args_t _Tag)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyElement(std.sk* __unnamed000, std.qe** _Ptr)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe std.rr* cwf(std.rr* self, std._Zero_then_variadic_args_t _Tag)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyElement(std.sl* __unnamed000, std.qh** _Ptr)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe std.rt* cwh(std.rt* self, std._Zero_then_variadic_args_t _Tag)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyRange(sbyte* _First, sbyte* _Last, std.ew* _Al, std.br _Cat)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyRange(rescle.Translate* _First, rescle.Translate* _Last, std.qo* _Al, std.br _Cat)
    {
    }

    /// <summary>
    /// Steps through 16-byte elements, the same size cxh and cxi use, and applies bti to the member
    /// at offset 4 of each. The first 4 bytes of an element get no teardown here.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void DestroyRange(rescle.VersionStringTable* _First, rescle.VersionStringTable* _Last, std.qr* _Al, std.cg __unnamed003)
    {
        if (_First != _Last)
            do
            {
                bti((std.ou*)((byte*)_First + 4));
                _First = (rescle.VersionStringTable*)((byte*)_First + 16);
            }
            while (_First != _Last);
    }

    [CLSCompliant(false)]
    internal static unsafe sbyte* cwn(sbyte* _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std.px** cwo(std.px** _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qb** cwp(std.qb** _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qe** cwq(std.qe** _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qh** cwr(std.qh** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Each 12-byte std.ky element goes through btt, the same call that EraseSubtree applies to the
    /// value member at offset 4. cxu and cxn use the same 12-byte size.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void DestroyRange(std.ky* _First, std.ky* _Last, std.sd* _Al, std.cg __unnamed003)
    {
        if (_First != _Last)
            do
            {
                btt(_First);
                _First = (std.ky*)((byte*)_First + 12);
            }
            while (_First != _Last);
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyRange(rescle.IconsValue._ICONENTRY* _First, rescle.IconsValue._ICONENTRY* _Last, std.sf* _Al, std.br _Cat)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe std.pj* cwu(std.pj* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Divides the byte gap between the two stored pointers by 52 to get an element count, so a
    /// 156-byte gap gives 3. Both pointers must lie in the same array.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe int cww(rescle.e.VersionStampValue** _First, rescle.e.VersionStampValue** _Last)
    {
        return (int)((byte*)*_Last - (byte*)*_First) / 52;
    }

    [CLSCompliant(false)]
    internal static unsafe std.ps* cwx(std.ps* _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std.pr* cwy(std.pr* self, std.ps* _Al)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.ls* cwz(std.ls* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the byte size of _Count 52-byte elements, or uint.MaxValue once the product no
    /// longer fits in 32 bits. 82595524 * 52 = 4294967248 still fits, while one more element would
    /// give 4294967300 and wrap.
    /// </summary>
    [CLSCompliant(false)]
    internal static uint cxa(uint _Count)
    {
        uint _Size = _Count * 52u;
        return ((_Count <= 82595524u) ? (_Size) : (uint.MaxValue));
    }

    /// <summary>
    /// Counts 24-byte elements, so a 72-byte gap gives 3 strings.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe int cxc(std.wstring** _First, std.wstring** _Last)
    {
        return (int)((byte*)*_Last - (byte*)*_First) / 24;
    }

    /// <summary>
    /// Copies the range with memmove, so source and destination may overlap, and returns the
    /// address just past the last byte written. Example: three 4-byte Translate elements copy 12
    /// bytes and return _Dest + 12.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe rescle.Translate* cxd(rescle.Translate* _First, rescle.Translate* _Last, rescle.Translate* _Dest, std.qo* _Al)
    {
        uint _Size = (uint)((byte*)_Last - (byte*)_First);
        memmove(_Dest, _First, _Size);
        return (rescle.Translate*)((byte*)_Dest + _Size);
    }

    /// <summary>
    /// Shifting right by 2 divides the byte gap by the 4-byte Translate size.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe int cxe(rescle.Translate** _First, rescle.Translate** _Last)
    {
        return (int)((byte*)*_Last - (byte*)*_First) >> 2;
    }

    /// <summary>
    /// 1073741823 * 4 = 4294967292 is the largest product that fits, so larger counts return
    /// uint.MaxValue instead of the wrapped shift.
    /// </summary>
    [CLSCompliant(false)]
    internal static uint cxf(uint _Count)
    {
        uint _Size = _Count << 2;
        return ((_Count <= 1073741823u) ? (_Size) : (uint.MaxValue));
    }

    /// <summary>
    /// Shifting right by 4 divides the byte gap by the 16-byte element size.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe int cxh(rescle.VersionStringTable** _First, rescle.VersionStringTable** _Last)
    {
        return (int)((byte*)*_Last - (byte*)*_First) >> 4;
    }

    /// <summary>
    /// 268435455 * 16 = 4294967280 fits, while 268435456 would wrap to 0, so counts above the limit
    /// return uint.MaxValue.
    /// </summary>
    [CLSCompliant(false)]
    internal static uint cxi(uint _Count)
    {
        uint _Size = _Count * 16u;
        return ((_Count <= 268435455u) ? (_Size) : (uint.MaxValue));
    }

    /// <summary>
    /// Counts 48-byte std.kz elements, so a 96-byte gap gives 2.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe int cxk(std.kz** _First, std.kz** _Last)
    {
        return (int)((byte*)*_Last - (byte*)*_First) / 48;
    }

    /// <summary>
    /// Forwards to dds with self reinterpreted as the allocator type. The copying itself happens in
    /// dds.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.kz* cxl(std.ou* self, std.kz* _First, std.kz* _Last, std.kz* _Dest)
    {
        return dds(_First, _Last, _Dest, (std.qu*)self);
    }

    /// <summary>
    /// 89478485 * 48 = 4294967280 is the largest product that fits in 32 bits.
    /// </summary>
    [CLSCompliant(false)]
    internal static uint cxm(uint _Count)
    {
        uint _Size = _Count * 48u;
        return ((_Count <= 89478485u) ? (_Size) : (uint.MaxValue));
    }

    /// <summary>
    /// 357913941 * 12 = 4294967292 is the largest product that fits in 32 bits.
    /// </summary>
    [CLSCompliant(false)]
    internal static uint cxn(uint _Count)
    {
        uint _Size = _Count * 12u;
        return ((_Count <= 357913941u) ? (_Size) : (uint.MaxValue));
    }

    /// <summary>
    /// Lengths are compared first, so CompareChars runs only on equal-length inputs and reads
    /// _Left_size characters from each. Example: "ab" against "abc" returns false without reading
    /// either buffer.
    /// </summary>
    [CLSCompliant(false)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringEquals(char* _Left, uint _Left_size, char* _Right, uint _Right_size)
    {
        return (_Left_size == _Right_size && CompareChars(_Left, _Right, _Left_size) == 0);
    }

    /// <summary>
    /// Returns the first node whose int key at offset 16 is not less than *_Keyval, or the head
    /// node when every key is smaller. It descends from the head's offset 4 link, going right past
    /// smaller keys and remembering each node that is not smaller before going left. The last node
    /// remembered is therefore the lowest one that qualifies.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.pi* FindLowerBound(std.lm* self, int* _Keyval)
    {
        // FIND FIRST ELEMENT NOT LESS THAN _KEYVAL
        std.pi* _Pnext = *(std.pi**)self;
        std.pi* _Pnode = *(std.pi**)((byte*)_Pnext + 4);
        // In an empty tree the starting link is already the sentinel, so the loop is skipped and
        // the head is returned.
        if (*((sbyte*)_Pnode + 13) == 0)
        {
            int _Key = *_Keyval;
            do
            {
                // Example: with keys 5, 10 and 15 and 10 at the top, searching for 7 remembers 10
                // and goes left to 5. Since 5 is less, the walk goes right to the sentinel, and 10
                // is returned. Searching for 20 never remembers a node, so the head comes back.
                if (*(int*)((byte*)_Pnode + 16) < _Key)
                    _Pnode = *(std.pi**)((byte*)_Pnode + 8);
                else
                {
                    _Pnext = _Pnode;
                    _Pnode = *(std.pi**)_Pnode;
                }
            }
            while (*((sbyte*)_Pnode + 13) == 0);
        }

        return _Pnext;
    }

    /// <summary>
    /// Same memmove copy as cxd, for single bytes, so a 5-byte range returns _Dest + 5. cxv does
    /// the same, and cxy does it for 16-byte ICONENTRY elements.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe sbyte* cxr(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.ew* _Al)
    {
        uint _Size = (uint)(_Last - _First);
        memmove(_Dest, _First, _Size);
        return (_Dest + _Size);
    }

    [CLSCompliant(false)]
    internal static unsafe std.sn* cxs(std.sn* self, std._Zero_then_variadic_args_t _Tag)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe int cxu(std.ky** _First, std.ky** _Last)
    {
        return (int)((byte*)*_Last - (byte*)*_First) / 12;
    }

    [CLSCompliant(false)]
    internal static unsafe byte* cxv(byte* _First, byte* _Last, byte* _Dest, std.ow* _Al)
    {
        uint _Size = (uint)(_Last - _First);
        memmove(_Dest, _First, _Size);
        return (_Dest + _Size);
    }

    /// <summary>
    /// For one-byte elements the byte distance is the element count.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe int cxw(byte** _First, byte** _Last)
    {
        return (int)(*_Last - *_First);
    }

    [CLSCompliant(false)]
    internal static unsafe std.so* cxx(std.so* self, std._Zero_then_variadic_args_t _Tag)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe rescle.IconsValue._ICONENTRY* cxy(rescle.IconsValue._ICONENTRY* _First, rescle.IconsValue._ICONENTRY* _Last, rescle.IconsValue._ICONENTRY* _Dest, std.sf* _Al)
    {
        uint _Size = (uint)((byte*)_Last - (byte*)_First);
        memmove(_Dest, _First, _Size);
        return (rescle.IconsValue._ICONENTRY*)((byte*)_Dest + _Size);
    }

    /// <summary>
    /// Shifting right by 4 divides by the 16-byte ICONENTRY size, so a 48-byte gap gives 3.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe int cxz(rescle.IconsValue._ICONENTRY** _First, rescle.IconsValue._ICONENTRY** _Last)
    {
        return (int)((byte*)*_Last - (byte*)*_First) >> 4;
    }

    /// <summary>
    /// Frees the node as 32 bytes. The std.vi overload also uses 32 and the std.vj one 24, so any
    /// change to a node's layout must be matched in these sizes.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void DeallocateNode(std.vh* _Al, std.pi* _Ptr)
    {
        delete(_Ptr, 32u);
    }

    [CLSCompliant(false)]
    internal static unsafe int* cyb(std.ll* _Val)
    {
        return (int*)_Val;
    }

    [CLSCompliant(false)]
    internal static unsafe std.pj* cyc(std.pj* _Val)
    {
        return _Val;
    }

    [CLSCompliant(false)]
    internal static unsafe void DeallocateNode(std.vi* _Al, std.pn* _Ptr)
    {
        delete(_Ptr, 32u);
    }

    [CLSCompliant(false)]
    internal static unsafe void DeallocateNode(std.vj* _Al, std.qk* _Ptr)
    {
        delete(_Ptr, 24u);
    }

    /// <summary>
    /// Tears down only the member at offset 4 of the value, as EraseSubtree does inline. The
    /// value's own memory is not freed here.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void DestroyElement(std.vh* __unnamed000, std.ll* _Ptr)
    {
        btt((std.ky*)((byte*)_Ptr + 4));
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyElement(std.vi* __unnamed000, std.lo* _Ptr)
    {
        brw((std.lh*)((byte*)_Ptr + 4));
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyElement(std.vj* __unnamed000, std.og* _Ptr)
    {
        DestroyPair(_Ptr);
    }

    /// <summary>
    /// Destroys the member at offset 4, then frees 16 bytes only when bit 0 of _Flags is set. With
    /// _Flags 0 the object is destroyed in place and its storage is kept. The original address is
    /// returned either way.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void* DestroyAndDelete(std.ll* self, uint _Flags)
    {
        btt((std.ky*)((byte*)self + 4));
        if ((_Flags & 1u) != 0u)
            delete(self, 16u);
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe void* DestroyAndDelete(std.lo* self, uint _Flags)
    {
        brw((std.lh*)((byte*)self + 4));
        if ((_Flags & 1u) != 0u)
            delete(self, 16u);
        return self;
    }

    /// <summary>
    /// Same flag rule as the overloads above, but the freed block is 8 bytes.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void* DestroyAndDelete(std.og* self, uint _Flags)
    {
        DestroyPair(self);
        if ((_Flags & 1u) != 0u)
            delete(self, 8u);
        return (self);
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyPair(std.ll* self)
    {
        btt((std.ky*)((byte*)self + 4));
    }

    [CLSCompliant(false)]
    internal static unsafe void DestroyPair(std.lo* self)
    {
        brw((std.lh*)((byte*)self + 4));
    }

    /// <summary>
    /// A zero word at offset 4 skips teardown, so a pair whose second field is zero is left as it
    /// is.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void DestroyPair(std.og* self)
    {
        int z = *(int*)((byte*)self + 4);
        if (z != 0)
            DestroyAndDelete(z, 1u);
    }

    /// <summary>
    /// Copies the end pointer at offset 4 over the start pointer at offset 0 and returns it. This
    /// leaves the guarded range empty, so a later teardown has nothing to destroy.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe rescle.IconsValue._ICONENTRY* ReleaseGuard(std.vo* self)
    {
        rescle.IconsValue._ICONENTRY* _Last = *(rescle.IconsValue._ICONENTRY**)((byte*)self + 4);

        *(rescle.IconsValue._ICONENTRY**)self = _Last;
        return _Last;
    }

    /// <summary>
    /// The body is empty, so this guard does nothing on destruction whether or not it was released.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void DestroyGuard(std.vo* self)
    {
    }

    /// <summary>
    /// Starts with both the start pointer at offset 0 and the end pointer at offset 4 set to _Dest,
    /// an empty range, and keeps the allocator pointer at offset 8.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.vo* ConstructGuard(std.vo* self, rescle.IconsValue._ICONENTRY* _Dest, std.sf* _Al_)
    {
        *(rescle.IconsValue._ICONENTRY**)self = _Dest;
        *(rescle.IconsValue._ICONENTRY**)((byte*)self + 4) = _Dest;
        *(std.sf**)((byte*)self + 8) = _Al_;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.ky* ReleaseGuard(std.vp* self)
    {
        std.ky* _Last = *(std.ky**)((byte*)self + 4);
        *(std.ky**)self = _Last;
        return _Last;
    }

    /// <summary>
    /// Runs btt on every 12-byte element from the start pointer up to the end pointer. After
    /// ReleaseGuard the two are equal and nothing is destroyed. Example: a start of S and an end of
    /// S + 24 destroy two elements.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe void DestroyGuard(std.vp* self)
    {
        std.ky* _Last = *(std.ky**)((byte*)self + 4);
        std.ky* _First = *(std.ky**)self;
        if (_First != _Last)
        {
            do
            {
                btt(_First);
                _First = (std.ky*)((byte*)_First + 12);
            }
            while (_First != _Last);
        }
    }

    [CLSCompliant(false)]
    internal static unsafe std.vp* ConstructGuard(std.vp* self, std.ky* _Dest, std.sd* _Al_)
    {
        *(std.ky**)self = _Dest;
        *(std.ky**)((byte*)self + 4) = _Dest;
        *(std.sd**)((byte*)self + 8) = _Al_;
        return self;
    }

    /// <summary>
    /// Same release step as for std.vo, here over 24-byte wstring elements.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.wstring* ReleaseGuard(std.vq* self)
    {
        std.wstring* _Last = *(std.wstring**)((byte*)self + 4);
        *(std.wstring**)self = _Last;
        return _Last;
    }

    [CLSCompliant(false)]
    internal static unsafe std.vq* ConstructGuard(std.vq* self, std.wstring* _Dest, std.oo* _Al_)
    {
        *(std.wstring**)self = _Dest;
        *(std.wstring**)((byte*)self + 4) = _Dest;
        *(std.oo**)((byte*)self + 8) = _Al_;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.ve* dzu(std.pl* self)
    {
        return (std.ve*)self;
    }

    /// <summary>
    /// Uses plain &lt; on ints, so equal keys are not less in either order. That is what lets
    /// FindLowerBound stop on a node whose key equals the one searched.
    /// </summary>
    [CLSCompliant(false)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool KeyLess(std.lm* self, int* _Left, int* _Right)
    {
        return *_Left < *_Right;
    }

    /// <summary>
    /// Stores the node returned by FindLowerBound in the iterator's first word and returns the
    /// iterator. When no key qualifies, the iterator holds the head.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.pk* LowerBound(std.lm* self, std.pk* _Pnode, int* _Keyval)
    {
        *(std.pi**)_Pnode = FindLowerBound(self, _Keyval);
        return _Pnode;
    }

    [CLSCompliant(false)]
    internal static unsafe std.rh* cyz(std.rh* self)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.py* czc(std.py* self)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.si* czd(std.si* self)
    {
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qa* cze(std.pz* self)
    {
        return (std.qa*)self;
    }

    /// <summary>
    /// The key sits at the start of the value at offset 16, the same offset that FindLowerBound
    /// reads keys from and EmplaceHint passes as the value.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe ushort* NodeKey(std.np* self, std.px* _Pnode)
    {
        return (ushort*)((byte*)_Pnode + 16);
    }

    /// <summary>
    /// This overload and the two like it below search with an unsigned 16-bit key. Only the
    /// resulting node pointer is written into the iterator.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.jh* LowerBound(std.np* self, std.jh* _Pnode, ushort* _Keyval)
    {
        *(void**)_Pnode = FindLowerBound(self, _Keyval);
        return _Pnode;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qc* czh(std.qc* self)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.sj* czi(std.sj* self)
    {
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qa* czj(std.qd* self)
    {
        return (std.qa*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe ushort* NodeKey(std.nu* self, std.qb* _Pnode)
    {
        return (ushort*)((byte*)_Pnode + 16);
    }

    [CLSCompliant(false)]
    internal static unsafe std.nt* LowerBound(std.nu* self, std.nt* _Pnode, ushort* _Keyval)
    {
        *(void**)_Pnode = FindLowerBound(self, _Keyval);
        return _Pnode;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qf* czm(std.qf* self)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.sk* czn(std.sk* self)
    {
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qa* czo(std.qg* self)
    {
        return (std.qa*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe ushort* NodeKey(std.nz* self, std.qe* _Pnode)
    {
        return (ushort*)((byte*)_Pnode + 16);
    }

    [CLSCompliant(false)]
    internal static unsafe std.ny* LowerBound(std.nz* self, std.ny* _Pnode, ushort* _Keyval)
    {
        *(void**)_Pnode = FindLowerBound(self, _Keyval);
        return _Pnode;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qi* czr(std.qi* self)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.sl* czs(std.sl* self)
    {
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qa* czt(std.qj* self)
    {
        return (std.qa*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe ushort* NodeKey(std.oe* self, std.qh* _Pnode)
    {
        return (ushort*)((byte*)_Pnode + 16);
    }

    [CLSCompliant(false)]
    internal static unsafe std.od* LowerBound(std.oe* self, std.od* _Pnode, ushort* _Keyval)
    {
        *(void**)_Pnode = FindLowerBound(self, _Keyval);
        return _Pnode;
    }

    [CLSCompliant(false)]
    internal static unsafe std.pq* czx(std.qm* self)
    {
        return (std.pq*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe uint* NodeKey(std.oi* self, std.qk* _Pnode)
    {
        return (uint*)((byte*)_Pnode + 16);
    }

    [CLSCompliant(false)]
    internal static unsafe std.oh* LowerBound(std.oi* self, std.oh* _Pnode, uint* _Keyval)
    {
        *(void**)_Pnode = FindLowerBound(self, _Keyval);
        return _Pnode;
    }

    /// <summary>
    /// Compares unsigned 16-bit keys, so 65535 orders after 1 and is never treated as negative.
    /// </summary>
    [CLSCompliant(false)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool KeyLess(std.qa* self, ushort* _Left, ushort* _Right)
    {
        return *_Left < *_Right;
    }

    [CLSCompliant(false)]
    internal static unsafe std.sc* dab(std.sc* self)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.sd* dac(std.sd* self)
    {
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.se* dad(std.se* self)
    {
        *(int*)self = 0;
        *((int*)self + 1) = 0;
        *((int*)self + 2) = 0;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.sf* dae(std.sf* self)
    {
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.ve* dzw(std.re* self)
    {
        return (std.ve*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qa* daf(std.rm* self)
    {
        return (std.qa*)self;
    }

    /// <summary>
    /// The key is the value's first field, so the value pointer itself serves as the key pointer.
    /// This must agree with NodeKey reading at offset 16 of the node.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe ushort* KeyOf(std.np* self, std.no* _Val)
    {
        return (ushort*)_Val;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qa* dah(std.ro* self)
    {
        return (std.qa*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe ushort* KeyOf(std.nu* self, std.ns* _Val)
    {
        return (ushort*)_Val;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qa* daj(std.rq* self)
    {
        return (std.qa*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe ushort* KeyOf(std.nz* self, std.nx* _Val)
    {
        return (ushort*)_Val;
    }

    [CLSCompliant(false)]
    internal static unsafe std.qa* dal(std.rs* self)
    {
        return (std.qa*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe ushort* KeyOf(std.oe* self, std.oc* _Val)
    {
        return (ushort*)_Val;
    }

    [CLSCompliant(false)]
    internal static unsafe std.pq* dan(std.ru* self)
    {
        return (std.pq*)self;
    }

    [CLSCompliant(false)]
    internal static unsafe uint* KeyOf(std.oi* self, std.og* _Val)
    {
        return (uint*)_Val;
    }

    [CLSCompliant(false)]
    internal static unsafe std.ky* dap(std.ky* _Ptr)
    {
        return _Ptr;
    }

    [CLSCompliant(false)]
    internal static unsafe std.fl* daq(std.fl* self, std._Facet_base* _Ptr)
    {
        *(std._Facet_base**)self = _Ptr;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe void dar(std.jh* _First, std.jh* _Last, std.cg _Cat)
    {
    }

    [CLSCompliant(false)]
    internal static unsafe std.pg* das(std.pg* self, rescle.IconsValue* _Ptr)
    {
        *(rescle.IconsValue**)self = _Ptr;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe void dat(byte** _First, byte** _Last, std.cg _Cat)
    {
    }

    /// <summary>
    /// Returns the byte distance between two byte pointers, which is also their element count.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe int dau(byte* _First, byte* _Last)
    {
        return (int)(_Last - _First);
    }

    /// <summary>
    /// Forwards to dgc with self reinterpreted as the allocator type.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe byte* dav(std.ky* self, byte* _First, byte* _Last, byte* _Dest)
    {
        return dgc(_First, _Last, _Dest, (std.ow*)self);
    }

    [CLSCompliant(false)]
    internal static unsafe ushort* daw(ushort* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores only the key pointer in the holder's first word, and the key itself is not copied.
    /// dbg and dbl do the same for int and uint keys.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.vr* dax(std.vr* self, ushort* _Val)
    {
        *(ushort**)self = _Val;
        return self;
    }

    [CLSCompliant(false)]
    internal static unsafe std.di* day(std.di* self)
    {
        return self;
    }

    /// <summary>
    /// Builds a node with dgi from the packed arguments, then passes dgj the hint, the new node and
    /// its value at offset 16, where NodeKey reads keys. _Result goes to dgj and is then returned.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.nt* EmplaceHint(std.nu* self, std.nt* _Result, std.ju _Where, std.piecewise_construct_t* _Tag, std.vr* _Args1, std.di* _Args2)
    {
        std.qb* _Newnode = dgi((std.qd*)self, _Tag, _Args1, _Args2);
        dgj(self, _Result, _Where, (std.ns*)((byte*)_Newnode + 16), _Newnode);
        return _Result;
    }

    [CLSCompliant(false)]
    internal static unsafe std.jh* EmplaceHint(std.np* self, std.jh* _Result, std.jt _Where, std.piecewise_construct_t* _Tag, std.vr* _Args1, std.di* _Args2)
    {
        std.px* _Newnode = dgn((std.pz*)self, _Tag, _Args1, _Args2);
        dgo(self, _Result, _Where, (std.no*)((byte*)_Newnode + 16), _Newnode);
        return _Result;
    }

    [CLSCompliant(false)]
    internal static unsafe int* dbf(int* _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std.vs* dbg(std.vs* self, int* _Val)
    {
        *(int**)self = _Val;
        return self;
    }

    /// <summary>
    /// Same two steps as the other EmplaceHint overloads, using dgt and dgu with an int key holder
    /// of type std.vs.
    /// </summary>
    [CLSCompliant(false)]
    internal static unsafe std.pk* EmplaceHint(std.lm* self, std.pk* _Result, std.kb _Where, std.piecewise_construct_t* _Tag, std.vs* _Args1, std.di* _Args2)
    {
        std.pi* _Newnode = dgt((std.pl*)self, _Tag, _Args1, _Args2);
        dgu(self, _Result, _Where, (std.ll*)((byte*)_Newnode + 16), _Newnode);
        return _Result;
    }

    [CLSCompliant(false)]
    internal static unsafe uint* dbk(uint* _Arg)
    {
        return _Arg;
    }

    [CLSCompliant(false)]
    internal static unsafe std.vt* dbl(std.vt* self, uint* _Val)
    {
        *(uint**)self = _Val;
        return self;
    }
}
