/*
 * Keeps a process-wide stack of EventHandler callbacks and runs them when the current AppDomain
 * unloads or the process exits. One shared lock guards the stack. The static constructor creates
 * that lock before the single instance. The instance's constructor subscribes
 * SingletonDomainUnload to both events. AddHandler prepares and pushes handlers, and the unload
 * method invokes them under the same lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;

namespace CrtImplementationDetails
{
    /// <summary>
    /// Список обработчиков выгрузки библиотеки.
    /// </summary>
    internal class ModuleUninitializer : Stack
    {
            private static object @lock;
            internal static ModuleUninitializer _ModuleUninitializer;

        /// <summary>
        /// Добавить обработчик
        /// </summary>
        /// <param name="handler">Обработчик события выгрузки домена приложения</param>
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler )
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler ahead of time so it can run inside the constrained region
                // during unload.
                RuntimeHelpers.PrepareDelegate(handler);
                Push( handler );
            }
            finally
            {
                // lockTaken is set only if Enter really acquired the lock, so Exit runs only for a
                // lock this thread holds.
                if (lockTaken)
                    Monitor.Exit(@lock);
            }
        }

        #region Initialize
        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock must exist before the instance is built, because AddHandler and
            // SingletonDomainUnload both enter it.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
                EventHandler domainunload = new EventHandler(SingletonDomainUnload);
                AppDomain.CurrentDomain.DomainUnload += domainunload;
                AppDomain.CurrentDomain.ProcessExit += domainunload;
        }

        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Stack enumeration yields the last pushed handler first, so handlers run in
                // reverse order of registration. An exception from one handler skips the rest, but
                // the finally block still releases the lock.
                foreach (EventHandler handler in this)
                    handler(source, arguments);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(@lock);
            }
        }

        #endregion
    }
}
