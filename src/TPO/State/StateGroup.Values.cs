/*
 * Reads a state group's values by calling the before-read handler and then the read handler, each
 * only when set, with one session-open flag shared between them.
 */
using System;
using System.Collections.Generic;

namespace TPO.State
{
    public partial class StateGroup
    {
        public unsafe delegate void GetGroupValueExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes);

        /// <summary>
        /// Читает значения группы: события перед чтением и чтения группы
        /// </summary>
        public unsafe void GetStateValue(SESSION Session, List<IntPtr> values, void* pProcessCallBack)
        {
            // Both handlers get a pointer to this local copy, so a change the first makes is seen
            // by the second.
            bool isOpenSes = Module1.IecSessionOpen;
            GetGroupValueExecute before = OnBeforeGetGroupValue;
            if (before != null)
                before(this, Session, values, pProcessCallBack, &isOpenSes);
            GetGroupValueExecute handler = OnGetGroupValue;
            if (handler != null)
                handler(this, Session, values, pProcessCallBack, &isOpenSes);
        }
    }
}
