/*
 * Serves IBookmarkManager by gathering native bookmark and folder records into one flat list of
 * BookmarkInfoWrapper entries. The query callbacks append to m_bookmarksInfo only while that list
 * exists, and IsFolder tells the two kinds apart; folders get an empty Url. Matching free helpers
 * release a native record by deleting each string field and then the record itself. Disposing
 * calls Clean.
 */
using System;
using System.Collections.Generic;
using libts.iOS;
using libts.service.ios.framework;
using TS.Foundation;
using TS.Foundation.Data.Bookmark;
using System.ComponentModel.Composition;
using libts.iTunesMobileDevice;

[Export(typeof(IBookmarkManager))]
public unsafe partial class CBookmarkManagerImpl : IBookmarkManager, IDisposable
{
	private TSBookmarkManager* m_pBookmarkManager;
	private CBookmarkCallbackImpl* m_pBookmarkCallbackImpl;
	private CBookmarkImportCallbackImpl* m_pBookmarkImportCallbackImpl;
	private CBookmarkDeleteCallbackImpl* m_pBookmarkDeleteCallbackImpl;
	private BookmarkQueryDelegate m_objBookmarkQueryDelegate;
	private BookmarkFolderQueryDelegate m_objBookmarkFolderQueryDelegate;
	/// <summary>
	/// Receives results from both query callbacks; while it is null, incoming records are dropped
	/// instead of added.
	/// </summary>
	private List<BookmarkInfoWrapper> m_bookmarksInfo;
	private int m_importSuccessCount;
	private int m_importFailCount;

	/// <summary>
	/// Leaves wrapper untouched for a null record. Otherwise it replaces wrapper with a new object
	/// built from four UTF-8 string pointers at offsets 0, 4, 8 and 12 and an int position at 16.
	/// </summary>
	private void BookmarkToWrapper(_BookmarkInfo* pBookmark, ref BookmarkInfoWrapper wrapper)
	{
		if (pBookmark != null)
		{
			byte* bookmark = (byte*)pBookmark;
			wrapper = new BookmarkInfoWrapper();
			wrapper.Key = StringConverter.ToCSharpString(*(sbyte**)bookmark, 65001u);
			wrapper.Name = StringConverter.ToCSharpString(*(sbyte**)(bookmark + 4), 65001u);
			wrapper.Url = StringConverter.ToCSharpString(*(sbyte**)(bookmark + 8), 65001u);
			wrapper.Parent = StringConverter.ToCSharpString(*(sbyte**)(bookmark + 12), 65001u);
			wrapper.Position = *(int*)(bookmark + 16);
			wrapper.IsFolder = false;
		}
	}

	/// <summary>
	/// Deletes the four string pointers at the start of the record, nulling each one, then clears
	/// the position at offset 16 and deletes the record. Null string fields are skipped, so a
	/// partly filled record is released without error.
	/// </summary>
	private void FreeBookmarkData(_BookmarkInfo* pData)
	{
		if (pData != null)
		{
			sbyte** texts = (sbyte**)pData;
			for (int i = 0; i < 4; i++)
			{
				if (texts[i] != null)
				{
					NativeMethods.Delete(texts[i], 1u);
					texts[i] = null;
				}
			}
			*(int*)((byte*)pData + 16) = 0;
			NativeMethods.Delete(pData, 20u);
		}
	}

	/// <summary>
	/// Folder records carry only three strings (key at 0, name at 4, parent at 8) and a position at
	/// 12, so Url is set to empty and IsFolder to true.
	/// </summary>
	private void BookmarkFolderToWrapper(_BookmarkFolderInfo* pBookmark, ref BookmarkInfoWrapper wrapper)
	{
		if (pBookmark != null)
		{
			byte* folder = (byte*)pBookmark;
			wrapper = new BookmarkInfoWrapper();
			wrapper.Key = StringConverter.ToCSharpString(*(sbyte**)folder, 65001u);
			wrapper.Name = StringConverter.ToCSharpString(*(sbyte**)(folder + 4), 65001u);
			wrapper.Url = string.Empty;
			wrapper.Parent = StringConverter.ToCSharpString(*(sbyte**)(folder + 8), 65001u);
			wrapper.Position = *(int*)(folder + 12);
			wrapper.IsFolder = true;
		}
	}

	/// <summary>
	/// Frees a folder record the same way FreeBookmarkData frees a bookmark, but with three string
	/// slots and the position at offset 12.
	/// </summary>
	private void FreeBookmarkFolderData(_BookmarkFolderInfo* pData)
	{
		if (pData != null)
		{
			sbyte** texts = (sbyte**)pData;
			for (int i = 0; i < 3; i++)
			{
				if (texts[i] != null)
				{
					NativeMethods.Delete(texts[i], 1u);
					texts[i] = null;
				}
			}
			*(int*)((byte*)pData + 12) = 0;
			NativeMethods.Delete(pData, 16u);
		}
	}

	/// <summary>
	/// Runs once per bookmark during a query; if the record or the list is null, the record is
	/// ignored.
	/// </summary>
	private void OnBookmarkQuery(_BookmarkInfo* pBookmark)
	{
		if (pBookmark != null && m_bookmarksInfo != null)
		{
			BookmarkInfoWrapper wrapper = null;
			BookmarkToWrapper(pBookmark, ref wrapper);
			m_bookmarksInfo.Add(wrapper);
		}
	}

	/// <summary>
	/// Folders go into the same list as bookmarks, so a caller tells them apart only by IsFolder.
	/// </summary>
	private void OnBookmarkFolderQuery(_BookmarkFolderInfo* pBookmarkFolder)
	{
		if (pBookmarkFolder != null && m_bookmarksInfo != null)
		{
			BookmarkInfoWrapper wrapper = null;
			BookmarkFolderToWrapper(pBookmarkFolder, ref wrapper);
			m_bookmarksInfo.Add(wrapper);
		}
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			Clean();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
