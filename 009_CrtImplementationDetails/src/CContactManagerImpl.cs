/*
 * Serves IContactManager over a native contact manager and collects query results in managed
 * lists. Contacts go into m_contactsInfo and groups into m_groupsInfo. A group callback converts
 * each native group through GroupToWrapper before appending it, and disposing calls Clean.
 */
using System;
using System.Collections.Generic;
using libts.iOS;
using libts.iTunesMobileDevice;
using libts.service.ios.framework;
using TS.Foundation;
using TS.Foundation.Data.Contact;
using System.ComponentModel.Composition;

[Export(typeof(IContactManager))]
public unsafe partial class CContactManagerImpl : IContactManager, IDisposable
{
	private TSContactManager* m_pContactManager;
	private CContactCallbackImpl* m_pContactCallbackImpl;
	private CContactImportCallbackImpl* m_pContactImportCallbackImpl;
	private CContactDeleteCallbackImpl* m_pContactDeleteCallbackImpl;
	private ContactQueryDelegate m_objContactQueryDelegate;
	private GroupQueryDelegate m_objGroupQueryDelegate;
	/// <summary>
	/// Each list gathers results only while it is non-null; records that arrive while it is null
	/// are discarded.
	/// </summary>
	private List<ContactInfoWrapper> m_contactsInfo;
	private List<GroupInfoWrapper> m_groupsInfo;

	/// <summary>
	/// Ignores null records and any record that arrives while m_groupsInfo is null.
	/// </summary>
	private void OnGroupQuery(_ContactGroupInfo* info)
	{
		if (info != null && m_groupsInfo != null)
		{
			GroupInfoWrapper wrapper = null;
			GroupToWrapper(info, ref wrapper);
			m_groupsInfo.Add(wrapper);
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
