/*
 * Keeps a stack of event handlers and runs them when the current AppDomain unloads or the process
 * exits. The single static instance is built with the type, and its constructor hooks
 * SingletonDomainUnload to both events. AddHandler pushes handlers under a shared static lock, and
 * SingletonDomainUnload enumerates the stack under that same lock, so one thread's registration
 * cannot interleave with another thread's invocation. Stack enumerates from the top, so handlers
 * run in reverse order of registration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Runtime.Serialization;

internal class ModuleUninitializer : Stack
{
    private static object @lock = new object();

    internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

    [SecuritySafeCritical]
    internal void AddHandler(EventHandler handler)
    {
        bool lockTaken = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            RuntimeHelpers.PrepareConstrainedRegions();
            // This overload sets lockTaken only when the monitor is actually acquired, so the
            // finally block releases only a lock it holds.
            Monitor.Enter(@lock, ref lockTaken);
            // Prepares the handler ahead of time so it can run later from the constrained unload
            // path without needing to be prepared then.
            RuntimeHelpers.PrepareDelegate(handler);
            Push(handler);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(@lock);
            }
        }
    }

    [SecurityCritical]
    [PrePrepareMethod]
    private void SingletonDomainUnload(object source, EventArgs arguments)
    {
        bool lockTaken = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            RuntimeHelpers.PrepareConstrainedRegions();
            Monitor.Enter(@lock, ref lockTaken);
            IEnumerator enumerator = GetEnumerator();
            try
            {
                // Each handler receives the original event's source and arguments. Invocation
                // stops at the first handler that throws.
                while (enumerator.MoveNext())
                {
                    ((EventHandler)enumerator.Current).Invoke(source, arguments);
                }
            }
            finally
            {
                // Disposes the enumerator only if it implements IDisposable, as a foreach loop
                // would.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(@lock);
            }
        }
    }

    [SecurityCritical]
    static ModuleUninitializer()
    {
    }

    [SecuritySafeCritical]
    private ModuleUninitializer()
    {
        // One delegate is shared by both subscriptions, so the same stack runs on domain unload
        // and on process exit.
        EventHandler eventHandler = SingletonDomainUnload;
        AppDomain.CurrentDomain.DomainUnload += eventHandler;
        AppDomain.CurrentDomain.ProcessExit += eventHandler;
    }
}

/// <summary>
/// Carries no data of its own. The protected constructor supplies the deserialization path that the
/// Serializable pattern expects.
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
