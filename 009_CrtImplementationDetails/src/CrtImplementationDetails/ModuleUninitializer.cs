/*
 * Keeps a single process-wide stack of EventHandler callbacks and runs them when the current
 * AppDomain unloads or the process exits. The static constructor creates the lock and then the
 * only instance, whose constructor subscribes one handler to both events. AddHandler pushes
 * callbacks under the shared lock, and the unload handler enumerates the stack under that same
 * lock, so registration and running never interleave. Because a Stack enumerates from the top,
 * callbacks run in reverse order of registration.
 */
using System;
using System.Collections;
using System.Security;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
    #region ModuleUninitializer

    internal class ModuleUninitializer : Stack
    {
        internal static ModuleUninitializer _ModuleUninitializer;

        private static object @lock;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            lock (@lock)
            {
                // Marks the delegate for preparation ahead of time, as for a constrained execution
                // region, before it is stored for use during shutdown.
                RuntimeHelpers.PrepareDelegate(handler);
                base.Push(handler);
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock is assigned before the instance is published, so any AddHandler reached
            // through _ModuleUninitializer finds a non-null lock.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler eventHandler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += eventHandler;
            // One delegate serves both events, so whichever event fires walks the whole stack.
            AppDomain.CurrentDomain.ProcessExit += eventHandler;
        }

        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            lock (@lock)
            {
                // Enumeration leaves the handlers on the stack rather than popping them.
                foreach (EventHandler handler in this)
                {
                    handler.Invoke(source, arguments);
                }
            }
        }
    }

    #endregion

    #region OpenMPWithMultipleAppdomainsException

    /// <summary>
    /// Carries no data of its own; the protected constructor lets the base type rebuild it from
    /// serialized state.
    /// </summary>
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { 
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }    

    #endregion
}
