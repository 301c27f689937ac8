/*
 * Declares the delegate types shared across the program. Query delegates receive a pointer to a
 * native bookmark, folder, contact or group record. DispatchMessageDelegate carries an arbitrary
 * message object, and four delegates report the start, progress, errors and end of an iTunes
 * decryption.
 */
using System;
using System.Runtime.InteropServices;
using libts.service.ios;
using libts.service.ios.framework;

/// <summary>
/// The record pointer is valid only inside the callback unless its contents are copied out.
/// </summary>
public unsafe delegate void BookmarkFolderQueryDelegate(_BookmarkFolderInfo* pBookmarkFolder);
public unsafe delegate void BookmarkQueryDelegate(_BookmarkInfo* pBookmark);
public unsafe delegate void ContactQueryDelegate(_ContactInfo* info);
public unsafe delegate void GroupQueryDelegate(_ContactGroupInfo* info);
public delegate void DispatchMessageDelegate(Object message);

public delegate void iTunesDecryptStartedDelegate();
/// <summary>
/// Both values are unsigned 64-bit counts. For example, progress 50 of total 200 means a quarter of
/// the work is done.
/// </summary>
public delegate void iTunesDecryptProcessDelegate(UInt64 iProgress, UInt64 iTotal);
public delegate void iTunesDecryptErrorDelegate(Int32 iErrorCode);
/// <summary>
/// bSucceed is marshaled as a single byte, with 0 meaning false and any other value true.
/// </summary>
public delegate void iTunesDecryptEndedDelegate([MarshalAs(UnmanagedType.U1)] bool bSucceed);
