/*
 * Decrypts iTunes backups for MEF consumers under iTunesBackupDecrypter. It holds a module handle,
 * a native handle and a callback object, plus delegates for the started, ended, progress and error
 * events. Dispose(true) calls Free.
 */
using System;
using System.ComponentModel.Composition;
using TS.Foundation;

[Export(typeof(iTunesBackupDecrypter))]
public unsafe partial class iTunesDecryptImpl : iTunesBackupDecrypter, IDisposable
{
	/// <summary>
	/// Module handle kept for the object's lifetime; it is expected to be released in Free.
	/// </summary>
	private HINSTANCE__* m_hDll;
	private void* m_pHnd;
	private iTunesDecryptCallbackImpl* m_pCallbackImpl;
	/// <summary>
	/// These delegate fields keep the managed handlers referenced for as long as this object lives.
	/// </summary>
	private iTunesDecryptStartedDelegate m_OnStarted;
	private iTunesDecryptEndedDelegate m_OnEnded;
	private iTunesDecryptProcessDelegate m_OnProcess;
	private iTunesDecryptErrorDelegate m_OnError;

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			Free();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
