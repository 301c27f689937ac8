/*
 * Supplies the low-level pieces of several 32-bit containers, all working on raw addresses held in
 * ints. Binary-search-tree nodes keep a left link at offset 0, a right link at offset 8, a
 * sentinel byte at 13 and the stored value from offset 16. Lower-bound lookups, hinted
 * emplacement, node allocation and node freeing all rely on that layout. Array-style code appends
 * at an end pointer held at offset 4 and steps it by the element size. It counts elements as byte
 * distance over element size and copies plain elements with memmove. ConstructGuard, EmplaceBack
 * on the same guard, then ReleaseGuard or DestroyGuard manage a run of elements that is still
 * being built.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Builds a whole node with dgz from the piecewise key and value packs, then hands dha the
	/// hint, the node's value at node+16 and the node itself. dha fills result, and the caller's
	/// own result pointer is returned.
	/// </summary>
	internal static unsafe std.oh* EmplaceHint(std.oi* self, std.oh* result, std.kd _Where, std.piecewise_construct_t* piecewise, std.vt* keyArgs, std.di* valueArgs)
	{
		std.qk* node = dgz((std.qm*)self, piecewise, keyArgs, valueArgs);
		dha(self, result, _Where, (std.og*)((int)node + 16), node);
		return result;
	}

	/// <summary>
	/// Same two steps as the EmplaceHint above: build the node, then link it through the hint with
	/// its value taken from 16 bytes into the node.
	/// </summary>
	internal static unsafe std.od* EmplaceHint(std.oe* self, std.od* result, std.jw _Where, std.piecewise_construct_t* piecewise, std.vr* keyArgs, std.di* valueArgs)
	{
		std.qh* node = dhd((std.qj*)self, piecewise, keyArgs, valueArgs);
		dhe(self, result, _Where, (std.oc*)((int)node + 16), node);
		return result;
	}

	internal static unsafe std.ny* EmplaceHint(std.nz* self, std.ny* result, std.jv _Where, std.piecewise_construct_t* piecewise, std.vr* keyArgs, std.di* valueArgs)
	{
		std.qe* node = dhh((std.qg*)self, piecewise, keyArgs, valueArgs);
		dhi(self, result, _Where, (std.nx*)((int)node + 16), node);
		return result;
	}

	internal static unsafe std.lr* EmplaceHint(std.lq* self, std.lr* result, std.kc _Where, std.piecewise_construct_t* piecewise, std.vt* keyArgs, std.di* valueArgs)
	{
		std.pn* node = dhl((std.pp*)self, piecewise, keyArgs, valueArgs);
		dhm(self, result, _Where, (std.lo*)((int)node + 16), node);
		return result;
	}

	/// <summary>
	/// Returns its argument untouched. The many one-line pass-through and pointer-retyping helpers
	/// in this class work the same way and move no data.
	/// </summary>
	unsafe internal static std.oo* dby(std.oo* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Offset 4 of self is the current end address. The new 24-byte element is built there by atq
	/// before the end moves, so the slot filled is the old end. Nothing here checks capacity, so
	/// the caller must already have room for one more element.
	/// </summary>
	internal static unsafe void EmplaceBack(std.vq* self)
	{
		atq(*(int*)((int)self + 4));
		*(int*)((int)self + 4) += 24;
	}

	unsafe internal static std.qo* dcb(std.qo* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.qr* dcc(std.qr* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void EmplaceBack(std.vp* self)
	{
		// A 12-byte element is made by zeroing its three words in place, and the end pointer then
		// moves past it.
		std.ky* item = (std.ky*)*(int*)((int)self + 4);
		*(int*)item = 0;
		*(int*)((int)item + 4) = 0;
		*(int*)((int)item + 8) = 0;
		*(int*)((int)self + 4) += 12;
	}

	/// <summary>
	/// The allocator is not used; destroying an element only runs the value's own cleanup.
	/// </summary>
	internal static unsafe void DestroyElement(std.ps* allocator, rescle.e.VersionStampValue* _Ptr)
	{
		DestroyVersionStampValue(_Ptr);
	}

	internal static unsafe void DestroyElement(std.qr* allocator, rescle.VersionStringTable* _Ptr)
	{
		// Only the member at offset 4 of the 16-byte table is passed to bti; the first word gets
		// no cleanup here.
		bti((std.ou*)((int)_Ptr + 4));
	}

	internal static unsafe void DestroyElement(std.sd* allocator, std.ky* _Ptr)
	{
		btt(_Ptr);
	}

	unsafe internal static rescle.e.VersionStampValue* dcl(rescle.e.VersionStampValue* _Ptr)
	{
		return _Ptr;
	}

	unsafe internal static int dcm(rescle.e.VersionStampValue** _First, rescle.e.VersionStampValue** _Last, std.random_access_iterator_tag tag)
	{
		// Reads the two stored addresses and divides their distance by the 52-byte element size.
		// For example, pointers 104 bytes apart give 2 elements, and equal pointers give 0.
		return (*(int*)_Last - *(int*)_First) / 52;
	}

	unsafe internal static rescle.e.VersionStampValue* dcn(rescle.e.VersionStampValue* _Src, int unused)
	{
		return _Src;
	}

	internal static unsafe std._Unused_parameter* dcq(std._Unused_parameter* self, std.br* unused)
	{
		return self;
	}

	/// <summary>
	/// Writes the raw pointer back into the iterator slot, so the iterator and the pointer are the
	/// same word.
	/// </summary>
	internal static unsafe void dcr(rescle.e.VersionStampValue** _It, rescle.e.VersionStampValue* _UIt)
	{
		*(int*)_It = (int)_UIt;
	}

	unsafe internal static std.ps* dcs(std.ps* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Sets the first, last and end words to zero, which leaves an empty array. The allocator
	/// argument is ignored.
	/// </summary>
	internal static unsafe std.rk* dct(std.rk* self, std._One_then_variadic_args_t tag, std.ps* _Val1)
	{
		*(int*)self = 0;
		*(int*)((int)self + 4) = 0;
		*(int*)((int)self + 8) = 0;
		return self;
	}

	unsafe internal static std.wstring* dcu(std.wstring* _Ptr)
	{
		return _Ptr;
	}

	unsafe internal static int dcv(std.wstring** _First, std.wstring** _Last, std.random_access_iterator_tag tag)
	{
		// Element count for 24-byte strings: a distance of 72 bytes gives 3.
		return (*(int*)_Last - *(int*)_First) / 24;
	}

	unsafe internal static std.wstring* dcw(std.wstring* _Src, int unused)
	{
		return _Src;
	}

	internal static unsafe void dcz(std.wstring** _It, std.wstring* _UIt)
	{
		*(int*)_It = (int)_UIt;
	}

	unsafe internal static rescle.Translate* dda(rescle.Translate* _Ptr)
	{
		return _Ptr;
	}

	unsafe internal static int ddb(rescle.Translate** _First, rescle.Translate** _Last, std.random_access_iterator_tag tag)
	{
		// A shift by 2 divides by 4, so each Translate entry is 4 bytes; 12 bytes apart means 3
		// entries.
		return (*(int*)_Last - *(int*)_First) >> 2;
	}

	unsafe internal static rescle.Translate* ddc(rescle.Translate* _Src, int unused)
	{
		return _Src;
	}

	/// <summary>
	/// The tag object is returned as is; the first and last arguments only select this overload.
	/// </summary>
	internal static unsafe std._Really_trivial_ptr_iterator_tag* ddd(std._Really_trivial_ptr_iterator_tag* self, rescle.Translate** first, rescle.Translate** last)
	{
		return self;
	}

	unsafe internal static rescle.Translate* dde(rescle.Translate* _First, rescle.Translate* _Last, rescle.Translate* _Dest, std.qo* allocator, std._Really_trivial_ptr_iterator_tag tag, std.br trivial)
	{
		// The elements are plain data, so relocating them is one memmove of the byte span, and
		// memmove allows source and destination to overlap. The result is one past the last byte
		// written. For example, 3 entries (12 bytes) copied to address 1000 return 1012, and an
		// empty range returns _Dest.
		uint size = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, size);
		return (rescle.Translate*)((int)size + (int)_Dest);
	}

	internal static unsafe void ddf(rescle.Translate** _It, rescle.Translate* _UIt)
	{
		*(int*)_It = (int)_UIt;
	}

	unsafe internal static rescle.VersionStringTable* ddg(rescle.VersionStringTable* _Ptr)
	{
		return _Ptr;
	}

	unsafe internal static int ddh(rescle.VersionStringTable** _First, rescle.VersionStringTable** _Last, std.random_access_iterator_tag tag)
	{
		// A shift by 4 divides by the 16-byte table size: 48 bytes apart gives 3 tables.
		return (*(int*)_Last - *(int*)_First) >> 4;
	}

	unsafe internal static rescle.VersionStringTable* ddi(rescle.VersionStringTable* _Src, int unused)
	{
		return _Src;
	}

	internal static unsafe void ddl(rescle.VersionStringTable** _It, rescle.VersionStringTable* _UIt)
	{
		*(int*)_It = (int)_UIt;
	}

	unsafe internal static std.kz* ddm(std.kz* _Ptr)
	{
		return _Ptr;
	}

	unsafe internal static int ddn(std.kz** _First, std.kz** _Last, std.random_access_iterator_tag tag)
	{
		// 48-byte elements: 96 bytes apart gives 2.
		return (*(int*)_Last - *(int*)_First) / 48;
	}

	unsafe internal static std.kz* ddo(std.kz* _Src, int unused)
	{
		return _Src;
	}

	internal static unsafe void ddr(std.kz** _It, std.kz* _UIt)
	{
		*(int*)_It = (int)_UIt;
	}

	unsafe internal static sbyte* ddt(sbyte* _Src, int unused)
	{
		return _Src;
	}

	internal static unsafe std._Really_trivial_ptr_iterator_tag* ddu(std._Really_trivial_ptr_iterator_tag* self, sbyte** first, sbyte** last)
	{
		return self;
	}

	unsafe internal static sbyte* ddv(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.ew* allocator, std._Really_trivial_ptr_iterator_tag tag, std.br trivial)
	{
		// Same memmove relocation for single bytes, so the byte span and the element count are
		// equal.
		uint size = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, size);
		return (sbyte*)((int)size + (int)_Dest);
	}

	internal static unsafe void ddw(sbyte** _It, sbyte* _UIt)
	{
		*(int*)_It = (int)_UIt;
	}

	unsafe internal static std.ky* ddx(std.ky* _Ptr)
	{
		return _Ptr;
	}

	unsafe internal static int ddy(std.ky** _First, std.ky** _Last, std.random_access_iterator_tag tag)
	{
		// 12-byte elements: 36 bytes apart gives 3.
		return (*(int*)_Last - *(int*)_First) / 12;
	}

	unsafe internal static std.ky* ddz(std.ky* _Src, int unused)
	{
		return _Src;
	}

	internal static unsafe void dec(std.ky** _It, std.ky* _UIt)
	{
		*(int*)_It = (int)_UIt;
	}

	unsafe internal static byte* ded(byte* _Ptr)
	{
		return _Ptr;
	}

	unsafe internal static int dee(byte** _First, byte** _Last, std.random_access_iterator_tag tag)
	{
		// For bytes the distance already is the count, so no division is needed.
		return *(int*)_Last - *(int*)_First;
	}

	unsafe internal static byte* def(byte* _Src, int unused)
	{
		return _Src;
	}

	internal static unsafe std._Really_trivial_ptr_iterator_tag* deg(std._Really_trivial_ptr_iterator_tag* self, byte** first, byte** last)
	{
		return self;
	}

	unsafe internal static byte* deh(byte* _First, byte* _Last, byte* _Dest, std.ow* allocator, std._Really_trivial_ptr_iterator_tag tag, std.br trivial)
	{
		// Same memmove copy as the other relocation helpers, returning _Dest advanced by the
		// copied byte count.
		uint size = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, size);
		return (byte*)((int)size + (int)_Dest);
	}

	internal static unsafe void dei(byte** _It, byte* _UIt)
	{
		*(int*)_It = (int)_UIt;
	}

	unsafe internal static rescle.IconsValue._ICONENTRY* dej(rescle.IconsValue._ICONENTRY* _Ptr)
	{
		return _Ptr;
	}

	unsafe internal static int dek(rescle.IconsValue._ICONENTRY** _First, rescle.IconsValue._ICONENTRY** _Last, std.random_access_iterator_tag tag)
	{
		// Icon entries are 16 bytes, so a shift by 4 gives the count: 32 bytes apart means 2
		// entries.
		return (*(int*)_Last - *(int*)_First) >> 4;
	}

	unsafe internal static rescle.IconsValue._ICONENTRY* del(rescle.IconsValue._ICONENTRY* _Src, int unused)
	{
		return _Src;
	}

	internal static unsafe std._Really_trivial_ptr_iterator_tag* dem(std._Really_trivial_ptr_iterator_tag* self, rescle.IconsValue._ICONENTRY** first, rescle.IconsValue._ICONENTRY** last)
	{
		return self;
	}

	unsafe internal static rescle.IconsValue._ICONENTRY* den(rescle.IconsValue._ICONENTRY* _First, rescle.IconsValue._ICONENTRY* _Last, rescle.IconsValue._ICONENTRY* _Dest, std.sf* allocator, std._Really_trivial_ptr_iterator_tag tag, std.br trivial)
	{
		// Icon entries are copied bytewise with memmove; the returned pointer marks where the next
		// entry would go.
		uint size = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, size);
		return (rescle.IconsValue._ICONENTRY*)((int)size + (int)_Dest);
	}

	internal static unsafe void deo(rescle.IconsValue._ICONENTRY** _It, rescle.IconsValue._ICONENTRY* _UIt)
	{
		*(int*)_It = (int)_UIt;
	}

	unsafe internal static std.pi** dep(std.pi** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// The elements here are bare node pointers, which need no destruction, so the body is empty on
	/// purpose. The same holds for the next two overloads.
	/// </summary>
	internal static unsafe void DestroyElement(std.vh* allocator, std.pi** _Ptr)
	{
	}

	unsafe internal static std.pn** der(std.pn** _Val)
	{
		return _Val;
	}

	internal static unsafe void DestroyElement(std.vi* allocator, std.pn** _Ptr)
	{
	}

	unsafe internal static std.qk** det(std.qk** _Val)
	{
		return _Val;
	}

	internal static unsafe void DestroyElement(std.vj* allocator, std.qk** _Ptr)
	{
	}

	internal static unsafe std.px* FindLowerBound(std.np* self, ushort* _Keyval)
	{
		// The first word of the tree object is the head node, and the head's word at offset 4 is
		// the root. The head also serves as the result when no key qualifies.
		std.px* result = (std.px*)*(int*)self;
		std.px* node = (std.px*)*(int*)((int)result + 4);
		// A nonzero byte at offset 13 marks the sentinel that ends every downward path, so the
		// loop stops once it falls off a leaf.
		while (*((sbyte*)node + 13) == 0)
		{
			// If the node's key is below the search key, everything on its left is too, so the
			// walk goes right through offset 8.
			if (*(ushort*)((int)node + 16) < *_Keyval)
			{
				node = (std.px*)*(int*)((int)node + 8);
			}
			else
			{
				// Otherwise this node is a candidate, and the walk goes left through offset 0 to
				// look for a smaller key that still qualifies. Example: root 5 with children 3 and
				// 8, searching 6: 5 is less, go right; 8 qualifies and becomes the result; its
				// left is the sentinel, so 8 is returned. Searching 9 returns the head.
				result = node;
				node = (std.px*)*(int*)node;
			}
		}
		return result;
	}

	/// <summary>
	/// Same lower-bound walk and node layout as FindLowerBound, on another tree type.
	/// </summary>
	internal static unsafe std.qb* FindLowerBound(std.nu* self, ushort* _Keyval)
	{
		std.qb* result = (std.qb*)*(int*)self;
		std.qb* node = (std.qb*)*(int*)((int)result + 4);
		while (*((sbyte*)node + 13) == 0)
		{
			if (*(ushort*)((int)node + 16) < *_Keyval)
			{
				node = (std.qb*)*(int*)((int)node + 8);
			}
			else
			{
				result = node;
				node = (std.qb*)*(int*)node;
			}
		}
		return result;
	}

	/// <summary>
	/// Same lower-bound walk and node layout as FindLowerBound, on another tree type.
	/// </summary>
	internal static unsafe std.qe* FindLowerBound(std.nz* self, ushort* _Keyval)
	{
		std.qe* result = (std.qe*)*(int*)self;
		std.qe* node = (std.qe*)*(int*)((int)result + 4);
		while (*((sbyte*)node + 13) == 0)
		{
			if (*(ushort*)((int)node + 16) < *_Keyval)
			{
				node = (std.qe*)*(int*)((int)node + 8);
			}
			else
			{
				result = node;
				node = (std.qe*)*(int*)node;
			}
		}
		return result;
	}

	/// <summary>
	/// Same lower-bound walk and node layout as FindLowerBound, on another tree type.
	/// </summary>
	internal static unsafe std.qh* FindLowerBound(std.oe* self, ushort* _Keyval)
	{
		std.qh* result = (std.qh*)*(int*)self;
		std.qh* node = (std.qh*)*(int*)((int)result + 4);
		while (*((sbyte*)node + 13) == 0)
		{
			if (*(ushort*)((int)node + 16) < *_Keyval)
			{
				node = (std.qh*)*(int*)((int)node + 8);
			}
			else
			{
				result = node;
				node = (std.qh*)*(int*)node;
			}
		}
		return result;
	}

	/// <summary>
	/// Same lower-bound walk as FindLowerBound, except that the key at offset 16 is a 32-bit unsigned value.
	/// </summary>
	internal static unsafe std.qk* FindLowerBound(std.oi* self, uint* _Keyval)
	{
		std.qk* result = (std.qk*)*(int*)self;
		std.qk* node = (std.qk*)*(int*)((int)result + 4);
		while (*((sbyte*)node + 13) == 0)
		{
			if (*(uint*)((int)node + 16) < *_Keyval)
			{
				node = (std.qk*)*(int*)((int)node + 8);
			}
			else
			{
				result = node;
				node = (std.qk*)*(int*)node;
			}
		}
		return result;
	}

	unsafe internal static ushort* KeyOf(std.no* _Val)
	{
		// The key is the first field of the stored value, so the value's address is also the key's
		// address. This matches FindLowerBound reading the key at node+16, the value's start.
		return (ushort*)_Val;
	}

	unsafe internal static ushort* KeyOf(std.ns* _Val)
	{
		return (ushort*)_Val;
	}

	unsafe internal static ushort* KeyOf(std.nx* _Val)
	{
		return (ushort*)_Val;
	}

	unsafe internal static ushort* KeyOf(std.oc* _Val)
	{
		return (ushort*)_Val;
	}

	unsafe internal static uint* KeyOf(std.og* _Val)
	{
		return (uint*)_Val;
	}

	internal static unsafe void* DestroyAndDelete(rescle.e.VersionStampValue* self, uint flags)
	{
		// The value is always destroyed. Only bit 0 of flags decides whether its 52 bytes are also
		// handed to delete, so flags 0 destroys in place and flags 1 also frees. Other bits are
		// ignored, and self is returned either way.
		DestroyVersionStampValue(self);
		if ((flags & 1) != 0)
		{
			delete(self, 52);
		}
		return (void*)self;
	}

	internal static unsafe void* DestroyAndDelete(rescle.VersionStringTable* self, uint flags)
	{
		// Same flag rule for a 16-byte table: only the member at offset 4 is cleaned before the
		// optional free.
		bti((std.ou*)((int)self + 4));
		if ((flags & 1) != 0)
		{
			delete(self, 16);
		}
		return (void*)self;
	}

	internal static unsafe void* DestroyAndDelete(std.ky* self, uint flags)
	{
		// Same flag rule for a 12-byte element.
		btt(self);
		if ((flags & 1) != 0)
		{
			delete(self, 12);
		}
		return (void*)self;
	}

	/// <summary>
	/// Guard over a run of elements being constructed: offset 0 is the first slot, offset 4 is one
	/// past the last constructed slot, and offset 8 is the allocator. Setting first equal to
	/// current marks every element as kept, so the cleanup in DestroyGuard then destroys nothing. The return
	/// value is the end of the constructed run.
	/// </summary>
	internal static unsafe std.kz* ReleaseGuard(std.vz* self)
	{
		int last = *(int*)((int)self + 4);
		*(int*)self = last;
		return (std.kz*)last;
	}

	/// <summary>
	/// Destroys whatever lies between offset 0 and offset 4. Call ReleaseGuard first to keep the elements.
	/// </summary>
	internal static unsafe void DestroyGuard(std.vz* self)
	{
		// Passes the first word, the end word and the allocator to clx. After ReleaseGuard the two
		// addresses are equal, so the range is empty.
		clx(*(int*)self, *(int*)((int)self + 4), *(int*)((int)self + 8));
	}

	/// <summary>
	/// First and end both start at _Dest, so a fresh guard covers nothing. Each element built
	/// through the guard must advance the end word, which is what EmplaceBack on this guard type
	/// does.
	/// </summary>
	internal static unsafe std.vz* ConstructGuard(std.vz* self, std.kz* _Dest, std.qu* _Al_)
	{
		*(int*)self = (int)_Dest;
		*(int*)((int)self + 4) = (int)_Dest;
		*(int*)((int)self + 8) = (int)_Al_;
		return self;
	}

	/// <summary>
	/// Same release rule as ReleaseGuard, for 16-byte VersionStringTable elements.
	/// </summary>
	internal static unsafe rescle.VersionStringTable* ReleaseGuard(std.wa* self)
	{
		int last = *(int*)((int)self + 4);
		*(int*)self = last;
		return (rescle.VersionStringTable*)last;
	}

	internal static unsafe void DestroyGuard(std.wa* self)
	{
		clw(*(int*)self, *(int*)((int)self + 4), *(int*)((int)self + 8));
	}

	internal static unsafe std.wa* ConstructGuard(std.wa* self, rescle.VersionStringTable* _Dest, std.qr* _Al_)
	{
		*(int*)self = (int)_Dest;
		*(int*)((int)self + 4) = (int)_Dest;
		*(int*)((int)self + 8) = (int)_Al_;
		return self;
	}

	/// <summary>
	/// Same release rule as ReleaseGuard, for 52-byte VersionStampValue elements.
	/// </summary>
	internal static unsafe rescle.e.VersionStampValue* ReleaseGuard(std.wb* self)
	{
		int last = *(int*)((int)self + 4);
		*(int*)self = last;
		return (rescle.e.VersionStampValue*)last;
	}

	internal static unsafe void DestroyGuard(std.wb* self)
	{
		// Tears down the 52-byte elements one by one from first up to end. If ReleaseGuard has
		// run, first equals end and the loop body never executes.
		rescle.e.VersionStampValue* last = (rescle.e.VersionStampValue*)*(int*)((int)self + 4);
		rescle.e.VersionStampValue* current;
		// The loop only stops on an exact match, so end minus first must be a whole multiple of
		// 52.
		for (current = (rescle.e.VersionStampValue*)*(int*)self; current != last; current = (rescle.e.VersionStampValue*)((int)current + 52))
		{
			DestroyVersionStampValue(current);
		}
	}

	internal static unsafe std.wb* ConstructGuard(std.wb* self, rescle.e.VersionStampValue* _Dest, std.ps* _Al_)
	{
		*(int*)self = (int)_Dest;
		*(int*)((int)self + 4) = (int)_Dest;
		*(int*)((int)self + 8) = (int)_Al_;
		return self;
	}

	unsafe internal static std.py* dwl(std.pz* self)
	{
		return (std.py*)self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool KeyLess(std.np* self, ushort* _Left, ushort* _Right)
	{
		// Strict less-than on 16-bit keys: equal keys compare false both ways, the same test that
		// FindLowerBound uses on node keys.
		return *_Left < *_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool KeyLess(std.nu* self, ushort* _Left, ushort* _Right)
	{
		return *_Left < *_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool KeyLess(std.nz* self, ushort* _Left, ushort* _Right)
	{
		return *_Left < *_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool KeyLess(std.oe* self, ushort* _Left, ushort* _Right)
	{
		return *_Left < *_Right;
	}

	/// <summary>
	/// Same ordering as KeyLess, but on 32-bit unsigned keys.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool KeyLess(std.oi* self, uint* _Left, uint* _Right)
	{
		// Keys are compared as unsigned 32-bit numbers, so a key with the high bit set sorts after
		// every smaller unsigned value.
		return *_Left < *_Right;
	}

	unsafe internal static std.rn* dxv(std.rm* self)
	{
		return (std.rn*)self;
	}

	unsafe internal static std.py* dxw(std.rn* self)
	{
		return (std.py*)self;
	}

	/// <summary>
	/// Retypes the same address as another container view; no field is read or written.
	/// </summary>
	unsafe internal static std.qa* ead(std.pz* self)
	{
		return (std.qa*)self;
	}

	unsafe internal static std.qa* eae(std.qd* self)
	{
		return (std.qa*)self;
	}

	unsafe internal static std.qa* eaf(std.qg* self)
	{
		return (std.qa*)self;
	}

	unsafe internal static std.qa* eag(std.qj* self)
	{
		return (std.qa*)self;
	}

	unsafe internal static std.pq* eah(std.qm* self)
	{
		return (std.pq*)self;
	}

	unsafe internal static std.qa* eai(std.rm* self)
	{
		return (std.qa*)self;
	}

	unsafe internal static std.qa* eaj(std.ro* self)
	{
		return (std.qa*)self;
	}

	unsafe internal static std.qa* eak(std.rq* self)
	{
		return (std.qa*)self;
	}

	unsafe internal static std.qa* eal(std.rs* self)
	{
		return (std.qa*)self;
	}

	unsafe internal static std.pq* eam(std.ru* self)
	{
		return (std.pq*)self;
	}

	internal static unsafe rescle.IconsValue._ICONENTRY* dfy(rescle.IconsValue._ICONENTRY* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe std.fo* dfz(std.fo* self, std._Zero_then_variadic_args_t tag, std._Facet_base** source)
	{
		*(int*)self = *(int*)source;
		return self;
	}

	internal static unsafe std.rd* dga(std.rd* self, std._Zero_then_variadic_args_t tag, rescle.IconsValue** source)
	{
		*(int*)self = *(int*)source;
		return self;
	}

	internal static unsafe int dgb(byte* _First, byte* _Last, std.random_access_iterator_tag tag)
	{
		// Byte distance between two raw pointers, which is also the element count for bytes.
		return (int)((int)_Last - (int)_First);
	}

	internal static unsafe byte* dgc(byte* _First, byte* _Last, byte* _Dest, std.ow* _Al)
	{
		// Same bytewise memmove as deh, but without the tag and trivial-type arguments.
		uint size = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, size);
		return (byte*)((int)size + (int)_Dest);
	}

	internal static unsafe int dgd(byte** _First, byte** _Last)
	{
		// The arguments are addresses of pointer variables, so their stored values are read and
		// subtracted.
		return *(int*)_Last - *(int*)_First;
	}

	internal static unsafe std.vr* dge(std.vr* self, ushort* _This_arg)
	{
		*(int*)self = (int)_This_arg;
		return self;
	}

	unsafe internal static std.piecewise_construct_t* dgf(std.piecewise_construct_t* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.vr* dgg(std.vr* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.di* dgh(std.di* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.nt* dgk(std.nt* _Arg)
	{
		return _Arg;
	}

	unsafe internal static bool* dgl(bool* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.nt* dgm(std.nt* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.jh* dgp(std.jh* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.jh* dgq(std.jh* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same address-storing pattern as dge, here for an int argument.
	/// </summary>
	internal static unsafe std.vs* dgr(std.vs* self, int* _This_arg)
	{
		*(int*)self = (int)_This_arg;
		return self;
	}

	unsafe internal static std.vs* dgs(std.vs* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.pk* dgv(std.pk* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.pk* dgw(std.pk* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same address-storing pattern for a 32-bit unsigned key. The resulting pack is the kind of
	/// key argument the EmplaceHint overloads take.
	/// </summary>
	internal static unsafe std.vt* dgx(std.vt* self, uint* _This_arg)
	{
		*(int*)self = (int)_This_arg;
		return self;
	}

	unsafe internal static std.vt* dgy(std.vt* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.oh* dhb(std.oh* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.oh* dhc(std.oh* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.od* dhf(std.od* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.od* dhg(std.od* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.ny* dhj(std.ny* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.ny* dhk(std.ny* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.lr* dhn(std.lr* _Arg)
	{
		return _Arg;
	}

	unsafe internal static std.lr* dho(std.lr* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void ConstructElement(std.oo* allocator, std.wstring* _Ptr)
	{
		// The 24-byte string slot is built in place by atq; the allocator is not used.
		atq(_Ptr);
	}

	internal static unsafe void ConstructElement(std.sd* allocator, std.ky* _Ptr)
	{
		*(int*)_Ptr = 0;
		*(int*)((int)_Ptr + 4) = 0;
		*(int*)((int)_Ptr + 8) = 0;
	}

	internal static unsafe void EmplaceBack(std.wb* self, rescle.e.VersionStampValue* value)
	{
		// The guard's end word at offset 4 is where the copy from value is built, and it then
		// grows by 52. Each call therefore widens the range that DestroyGuard would tear down if
		// the run is abandoned.
		ConstructVersionStampValue(*(int*)((int)self + 4), value);
		*(int*)((int)self + 4) += 52;
	}

	/// <summary>
	/// Constructs at the current end, then advances by 24 bytes, the size of one std.wstring.
	/// </summary>
	internal static unsafe void EmplaceBack(std.vq* self, std.wstring* value)
	{
		dvf(*(int*)((int)self + 4), value);
		*(int*)((int)self + 4) += 24;
	}

	internal static unsafe rescle.Translate* dhu(rescle.Translate* _First, rescle.Translate* _Last, rescle.Translate* _Dest)
	{
		// Plain memmove copy of Translate entries with no tag dispatch; the return value is the
		// end of the written range.
		uint size = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, size);
		return (rescle.Translate*)((int)size + (int)_Dest);
	}

	internal static unsafe sbyte* dhz(sbyte* _First, sbyte* _Last, sbyte* _Dest)
	{
		uint size = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, size);
		return (sbyte*)((int)size + (int)_Dest);
	}

	internal static unsafe void EmplaceBack(std.vp* self, std.ky* value)
	{
		// The new 12-byte element is built from value by blp at the current end before the end
		// pointer advances.
		blp(*(int*)((int)self + 4), value);
		*(int*)((int)self + 4) += 12;
	}

	internal static unsafe byte* dib(byte* _First, byte* _Last, byte* _Dest)
	{
		// Same memmove copy for bytes.
		uint size = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, size);
		return (byte*)((int)size + (int)_Dest);
	}

	internal static unsafe rescle.IconsValue._ICONENTRY* dic(rescle.IconsValue._ICONENTRY* _First, rescle.IconsValue._ICONENTRY* _Last, rescle.IconsValue._ICONENTRY* _Dest)
	{
		// Same memmove copy for icon entries.
		uint size = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, size);
		return (rescle.IconsValue._ICONENTRY*)((int)size + (int)_Dest);
	}

	internal static unsafe std.kb* did(std.kb* self)
	{
		// Runs djh on the same object viewed as another type and returns the original pointer for
		// chaining.
		djh((std.lk*)self);
		return self;
	}

	internal static unsafe std.kb* ConstructIterator(std.kb* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe void FreeNodeStorage(std.pl* self, std.pi* _Pnode)
	{
		// Only hands the node memory back; the value inside the node is not destroyed first.
		DeallocateNode((std.vh*)self, _Pnode);
	}

	/// <summary>
	/// The pair's mapped part is at offset 4 of the value at node+16, and it is destroyed before
	/// the node memory is released. Plain FreeNodeStorage skips this step, so it only suits nodes whose value
	/// holds nothing to destroy.
	/// </summary>
	internal static unsafe void FreeNode(std.lm* self, std.pi* _Newnode)
	{
		std.ll* value = (std.ll*)((int)_Newnode + 16);
		btt((std.ky*)((int)value + 4));
		DeallocateNode((std.vh*)self, _Newnode);
	}

	unsafe internal static uint dih(std.lm* self)
	{
		// Returns the second word of the object, read as unsigned.
		return (uint)*(int*)((int)self + 4);
	}

	internal static unsafe std.kc* dii(std.kc* self)
	{
		djk((std.ln*)self);
		return self;
	}

	internal static unsafe std.kc* ConstructIterator(std.kc* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe void FreeNodeStorage(std.pp* self, std.pn* _Pnode)
	{
		DeallocateNode((std.vi*)self, _Pnode);
	}

	internal static unsafe void FreeNode(std.lq* self, std.pn* _Newnode)
	{
		// Before the memory is released, the member at offset 4 of the node's value is passed to
		// brw.
		std.lo* value = (std.lo*)((int)_Newnode + 16);
		brw((std.lh*)((int)value + 4));
		DeallocateNode((std.vi*)self, _Newnode);
	}

	internal static unsafe std.jt* dim(std.jt* self)
	{
		djn((std.kf*)self);
		return self;
	}

	internal static unsafe std.jt* ConstructIterator(std.jt* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe void FreeNodeStorage(std.pz* self, std.px* _Pnode)
	{
		DeallocateNode((std.si*)self, _Pnode);
	}

	internal static unsafe void FreeNode(std.np* self, std.px* _Newnode)
	{
		// The node's value at node+16 is passed to cmt with a zero flag word, and only then is the
		// node memory deallocated.
		cmt((std.no*)((int)_Newnode + 16), 0u);
		DeallocateNode((std.si*)self, _Newnode);
	}

	unsafe internal static uint diq(std.np* self)
	{
		return (uint)*(int*)((int)self + 4);
	}

	internal static unsafe std.ju* dir(std.ju* self)
	{
		djo((std.nq*)self);
		return self;
	}

	internal static unsafe std.ju* ConstructIterator(std.ju* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe void FreeNodeStorage(std.qd* self, std.qb* _Pnode)
	{
		DeallocateNode((std.sj*)self, _Pnode);
	}

	internal static unsafe void FreeNode(std.nu* self, std.qb* _Newnode)
	{
		// Same order as the other FreeNode overloads: the value at node+16 goes to cmu with a zero
		// flag first, then the memory.
		cmu((std.ns*)((int)_Newnode + 16), 0u);
		DeallocateNode((std.sj*)self, _Newnode);
	}

	internal static unsafe std.jv* div(std.jv* self)
	{
		djp((std.nv*)self);
		return self;
	}

	internal static unsafe std.jv* ConstructIterator(std.jv* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe void FreeNodeStorage(std.qg* self, std.qe* _Pnode)
	{
		DeallocateNode((std.sk*)self, _Pnode);
	}

	internal static unsafe void FreeNode(std.nz* self, std.qe* _Newnode)
	{
		// The value at node+16 goes to cmv with a zero flag word before the node memory is
		// released.
		cmv((std.nx*)((int)_Newnode + 16), 0u);
		DeallocateNode((std.sk*)self, _Newnode);
	}

	internal static unsafe std.jw* diz(std.jw* self)
	{
		djq((std.oa*)self);
		return self;
	}

	internal static unsafe std.jw* ConstructIterator(std.jw* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe void FreeNodeStorage(std.qj* self, std.qh* _Pnode)
	{
		DeallocateNode((std.sl*)self, _Pnode);
	}

	internal static unsafe std.kd* djd(std.kd* self)
	{
		djr((std.of*)self);
		return self;
	}

	internal static unsafe std.kd* ConstructIterator(std.kd* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe void FreeNodeStorage(std.qm* self, std.qk* _Pnode)
	{
		DeallocateNode((std.vj*)self, _Pnode);
	}

	/// <summary>
	/// The value at node+16 is passed to DestroyPair before the node is freed.
	/// </summary>
	internal static unsafe void FreeNode(std.oi* self, std.qk* _Newnode)
	{
		// The value at node+16 must be destroyed before the memory, since after DeallocateNode the
		// value's storage is gone.
		DestroyPair((std.og*)((int)_Newnode + 16));
		DeallocateNode((std.vj*)self, _Newnode);
	}

	internal static unsafe std.lk* ConstructIterator(std.lk* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe std.pi* AllocateNodes(std.vh* self, uint _Count)
	{
		// Each node is 32 bytes.
		uint size = _Count * 32;
		// 134217727 nodes is the most whose size fits in 32 bits (4294967264 bytes). One more
		// would wrap to 0, so larger counts ask for uint.MaxValue bytes instead of a wrapped,
		// smaller request.
		if (134217727 < _Count)
		{
			size = uint.MaxValue;
		}
		void* block;
		// Requests of 4096 bytes or more go through awf and smaller nonzero ones through @new. For
		// example, 128 nodes (4096 bytes) take the awf path and 127 nodes (4064 bytes) take @new.
		if (size >= 4096)
		{
			block = awf(size);
		}
		else if (size != 0)
		{
			block = @new(size);
		}
		else
		{
			// A count of zero allocates nothing and yields null.
			block = null;
		}
		return (std.pi*)block;
	}

	internal static unsafe std.ln* ConstructIterator(std.ln* self)
	{
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Same sizing and allocation rules as AllocateNodes: 32-byte nodes, an overflow cap above 134217727, the
	/// 4096-byte split and null for zero.
	/// </summary>
	internal static unsafe std.pn* AllocateNodes(std.vi* self, uint _Count)
	{
		// Same 32-byte multiply as the first AllocateNodes, with the same cap, so the size cannot
		// wrap to a small value.
		uint size = _Count * 32;
		if (134217727 < _Count)
		{
			size = uint.MaxValue;
		}
		void* block;
		if (size >= 4096)
		{
			block = awf(size);
		}
		else if (size != 0)
		{
			block = @new(size);
		}
		else
		{
			block = null;
		}
		return (std.pn*)block;
	}

	internal static unsafe std.kf* ConstructIterator(std.kf* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe std.nq* ConstructIterator(std.nq* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe std.nv* ConstructIterator(std.nv* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe std.oa* ConstructIterator(std.oa* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal static unsafe std.of* ConstructIterator(std.of* self)
	{
		*(int*)self = 0;
		return self;
	}
}
