/*
 * Serves IBookManager over a native book manager and converts between BookInfoWrapper and
 * fixed-layout native book records. Native records are allocated on the process heap and must be
 * released with DestroyBookInfoObject. The class also owns an info callback and a progress
 * callback, and ReleaseCallbacks frees both when the object is disposed.
 */
using System;
using TS.Foundation;
using TS.Foundation.Data.Book;
using libts.iOS;
using libts.service.ios;
using System.ComponentModel.Composition;

[Export(typeof(IBookManager))]
public unsafe partial class BookManagerImpl : IBookManager, IDisposable
{
	private TSBookManager* m_pBookManager;
	private BookProgressCallback* m_pBookProgressCallback;
	private BookInfoCallback* m_pBookInfoCallback;

	/// <summary>
	/// The progress callback's guard lock lives inside the callback's own memory at offset 12, so
	/// it is destroyed before the object is deleted; reversing the order would touch freed memory.
	/// </summary>
	private void ReleaseCallbacks()
	{
		BookInfoCallback* infoCallback = m_pBookInfoCallback;
		if (infoCallback != null)
		{
			NativeMethods.Delete(infoCallback, 8u);
			m_pBookInfoCallback = null;
		}
		BookProgressCallback* progressCallback = m_pBookProgressCallback;
		if (progressCallback != null)
		{
			NativeMethods.DestroyGuardLock((libts.core.TSGuardLock*)((byte*)progressCallback + 12));
			NativeMethods.Delete(progressCallback, 40u);
			m_pBookProgressCallback = null;
		}
	}

	/// <summary>
	/// Allocates a 1656-byte record from the process heap and fills it from the wrapper; if the
	/// allocation fails it returns null and copies nothing.
	/// </summary>
	private iBookInfo* CreateBookInfoObject(BookInfoWrapper bookInfo)
	{
		iBookInfo* pBookObject = (iBookInfo*)NativeMethods.HeapAlloc(NativeMethods.GetProcessHeap(), 8u, 1656u);
		if (pBookObject == null)
		{
			return null;
		}
		CopyBookObjectFromBookInfo(ref bookInfo, pBookObject);
		return pBookObject;
	}

	/// <summary>
	/// Takes the address of the record pointer and frees the record it points to; a null outer
	/// pointer returns 0 without touching the heap.
	/// </summary>
	private int DestroyBookInfoObject(iBookInfo** pBookObject)
	{
		if (pBookObject == null)
		{
			return 0;
		}
		return NativeMethods.HeapFree(NativeMethods.GetProcessHeap(), 8u, *pBookObject);
	}

	/// <summary>
	/// Strings sit inline in the record and are read in place: name at 0, original name at 1040,
	/// author at 1240, path at 1441. Type is an int at 1024, and size and timestamp are longs at
	/// 1032 and 1648.
	/// </summary>
	private void CopyBookInfoFromBookObject(iBookInfo* pBookObject, ref BookInfoWrapper bookInfo)
	{
		byte* book = (byte*)pBookObject;
		bookInfo.Name = StringConverter.ToCSharpString((sbyte*)book, 65001u);
		bookInfo.Type = (BookType)(*(int*)(book + 1024));
		bookInfo.Size = *(long*)(book + 1032);
		bookInfo.OriginalName = StringConverter.ToCSharpString((sbyte*)(book + 1040), 65001u);
		bookInfo.Author = StringConverter.ToCSharpString((sbyte*)(book + 1240), 65001u);
		bookInfo.Path = StringConverter.ToCSharpString((sbyte*)(book + 1441), 65001u);
		bookInfo.Timestamp = *(long*)(book + 1648);
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			ReleaseCallbacks();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
