/*
 * Adapts the COM connection-point events of IMAPI2 disc erase and data-write objects to ordinary
 * .NET events. A provider gets its connection point from the container object it is constructed
 * with. Each subscription to its Update event wraps the handler in a sink helper and registers
 * that helper with Advise. When the COM source raises the event, it calls the helper's Update,
 * which forwards the values to the handler. The cookie that Advise returns is kept on the helper,
 * so removing the handler or disposing the provider can Unadvise that exact registration.
 */
namespace IMAPI2.Interop
{
    using System;
    using System.Collections;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>
    /// Sink object handed to Advise for erase events. The COM source calls Update on it, and Cookie
    /// holds the value Advise returned, which the provider uses for Unadvise.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class DiscFormat2Erase_SinkHelper : DDiscFormat2EraseEvents
    {
        private int m_dwCookie;
        private DiscFormat2Erase_EventsHandler m_UpdateDelegate;

        public DiscFormat2Erase_SinkHelper(DiscFormat2Erase_EventsHandler eventHandler)
        {
            // Rejecting null here means Update always has a delegate to invoke.
            if (eventHandler == null)
            {
                throw new ArgumentNullException("Delegate (callback function) cannot be null");
            }
            this.m_dwCookie = 0;
            this.m_UpdateDelegate = eventHandler;
        }

        public void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.IDispatch)] int elapsedTime, [In, MarshalAs(UnmanagedType.IDispatch)] int estimatedTotalSeconds)
        {
            // Passes the values through unchanged; any exception thrown by the handler comes back
            // out of Update to its caller.
            this.m_UpdateDelegate(sender, elapsedTime, estimatedTotalSeconds);
        }

        public int Cookie
        {
            get
            {
                return this.m_dwCookie;
            }
            set
            {
                this.m_dwCookie = value;
            }
        }

        public DiscFormat2Erase_EventsHandler UpdateDelegate
        {
            get
            {
                return this.m_UpdateDelegate;
            }
            set
            {
                this.m_UpdateDelegate = value;
            }
        }
    }

    /// <summary>
    /// Exposes the erase Update event as a normal .NET event, turning add and remove into Advise
    /// and Unadvise on one connection point.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class DiscFormat2Erase_EventsProvider : DiscFormat2Erase_Events, IDisposable
    {
        /// <summary>
        /// Maps each subscribed delegate to its sink helper, so remove and Cleanup can find the
        /// cookie for that registration.
        /// </summary>
        private Hashtable m_aEventSinkHelpers;
        /// <summary>
        /// Each provider finds the connection point of the container it is given.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        public DiscFormat2Erase_EventsProvider(object pointContainer)
        {
            lock (this)
            {
                this.m_aEventSinkHelpers = new Hashtable();
                // The container passed in must implement IConnectionPointContainer.
                if (m_ConnectionPoint == null)
                {
                    // The GUID of DDiscFormat2EraseEvents selects which of the container's
                    // connection points is returned.
                    Guid riid = typeof(DDiscFormat2EraseEvents).GUID;
                    (pointContainer as IConnectionPointContainer).FindConnectionPoint(ref riid, out m_ConnectionPoint);
                }
            }
        }

        public event DiscFormat2Erase_EventsHandler Update
        {
            add
            {
                lock (this)
                {
                    // A new helper is made for each subscription. Its cookie is stored before it
                    // goes into the table keyed by the handler. An equal delegate added twice
                    // makes Hashtable.Add throw, because the key is already present, but that
                    // happens only after the second Advise has run.
                    DiscFormat2Erase_SinkHelper helper = new DiscFormat2Erase_SinkHelper(value);
                    int pdwCookie = -1;
                    m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.Cookie = pdwCookie;
                    this.m_aEventSinkHelpers.Add(helper.UpdateDelegate, helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // The Hashtable indexer returns null for a missing key, so removing a handler
                    // that was never added does nothing.
                    DiscFormat2Erase_SinkHelper helper = this.m_aEventSinkHelpers[value] as DiscFormat2Erase_SinkHelper;
                    if (helper != null)
                    {
                        // Unadvise uses the cookie from add, so this happens before the entry is
                        // dropped from the table.
                        m_ConnectionPoint.Unadvise(helper.Cookie);
                        this.m_aEventSinkHelpers.Remove(helper.UpdateDelegate);
                    }
                }
            }
        }

        /// <summary>
        /// Cleanup runs here, and finalization is then suppressed, so the finalizer does not repeat
        /// it.
        /// </summary>
        public void Dispose()
        {
            this.Cleanup();
            GC.SuppressFinalize(this);
        }

        ~DiscFormat2Erase_EventsProvider()
        {
            this.Cleanup();
        }

        /// <summary>
        /// Unadvises every sink still registered, empties the table and releases the connection
        /// point's runtime-callable wrapper. It locks on this, the same object the event accessors
        /// lock on.
        /// </summary>
        private void Cleanup()
        {
            Monitor.Enter(this);
            try
            {
                foreach (DiscFormat2Erase_SinkHelper helper in this.m_aEventSinkHelpers.Values)
                {
                    m_ConnectionPoint.Unadvise(helper.Cookie);
                }
                this.m_aEventSinkHelpers.Clear();
                Marshal.ReleaseComObject(m_ConnectionPoint);
            }
            catch (SynchronizationLockException)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Sink for data-write events. It matches the erase helper except that Update carries a sender
    /// and one args object.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class DiscFormat2Data_SinkHelper : DDiscFormat2DataEvents
    {
        private int m_dwCookie;
        private DiscFormat2Data_EventsHandler m_UpdateDelegate;

        public DiscFormat2Data_SinkHelper(DiscFormat2Data_EventsHandler eventHandler)
        {
            if (eventHandler == null)
            {
                throw new ArgumentNullException("Delegate (callback function) cannot be null");
            }
            this.m_dwCookie = 0;
            this.m_UpdateDelegate = eventHandler;
        }

        public void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.IDispatch)] object args)
        {
            this.m_UpdateDelegate(sender, args);
        }

        public int Cookie
        {
            get
            {
                return this.m_dwCookie;
            }
            set
            {
                this.m_dwCookie = value;
            }
        }

        public DiscFormat2Data_EventsHandler UpdateDelegate
        {
            get
            {
                return this.m_UpdateDelegate;
            }
            set
            {
                this.m_UpdateDelegate = value;
            }
        }
    }

    /// <summary>
    /// Same pattern as the erase provider, for the data-write Update event. Each provider has the
    /// connection point of its own container.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class DiscFormat2Data_EventsProvider : DiscFormat2Data_Events, IDisposable
    {
        private Hashtable m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        public DiscFormat2Data_EventsProvider(object pointContainer)
        {
            lock (this)
            {
                this.m_aEventSinkHelpers = new Hashtable();
                if (m_ConnectionPoint == null)
                {
                    // Asks the container for the DDiscFormat2DataEvents connection point rather
                    // than the erase one.
                    Guid riid = typeof(DDiscFormat2DataEvents).GUID;
                    (pointContainer as IConnectionPointContainer).FindConnectionPoint(ref riid, out m_ConnectionPoint);
                }
            }
        }

        public event DiscFormat2Data_EventsHandler Update
        {
            add
            {
                lock (this)
                {
                    // Same as the erase add: the handler is advised, its cookie is stored, and it
                    // is keyed by the delegate.
                    DiscFormat2Data_SinkHelper helper = new DiscFormat2Data_SinkHelper(value);
                    int pdwCookie = -1;
                    m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.Cookie = pdwCookie;
                    this.m_aEventSinkHelpers.Add(helper.UpdateDelegate, helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // A missing key yields null, so unknown handlers are ignored.
                    DiscFormat2Data_SinkHelper helper = this.m_aEventSinkHelpers[value] as DiscFormat2Data_SinkHelper;
                    if (helper != null)
                    {
                        m_ConnectionPoint.Unadvise(helper.Cookie);
                        this.m_aEventSinkHelpers.Remove(helper.UpdateDelegate);
                    }
                }
            }
        }

        public void Dispose()
        {
            this.Cleanup();
            GC.SuppressFinalize(this);
        }

        ~DiscFormat2Data_EventsProvider()
        {
            this.Cleanup();
        }

        /// <summary>
        /// Unadvises all remaining data sinks, clears the table and releases the connection point.
        /// </summary>
        private void Cleanup()
        {
            Monitor.Enter(this);
            try
            {
                foreach (DiscFormat2Data_SinkHelper helper in this.m_aEventSinkHelpers.Values)
                {
                    m_ConnectionPoint.Unadvise(helper.Cookie);
                }
                this.m_aEventSinkHelpers.Clear();
                Marshal.ReleaseComObject(m_ConnectionPoint);
            }
            catch (SynchronizationLockException)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
