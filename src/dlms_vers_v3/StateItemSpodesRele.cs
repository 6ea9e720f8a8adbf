/*
 * Reads the load relay state over DLMS and fills every requested state value from it. The relay
 * output, control state and relay-control algorithm are read first, then the session is opened for
 * the relay error check. The loop then picks a bitmask for each value by its parameter. Parameter
 * 0 gets the phase mask from the output state; any other parameter gets the control-state mask.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.State;

namespace dlms_vers_v3
{
        unsafe partial class StateItemSpodesRele
        {
            /// <summary>
            /// Состояние реле нагрузки - разъединитель 0.0.96.3.10.255 (IC70):
            /// параметр 10710 (фазы выключены, пункты 10751..10753) - выход (атрибут 2 output_state) отключён: все три фазы;
            /// параметр 10706 (пункты 10707..10709, 10715, 10636) - бит control_state (атрибут 3: 0 - отключено,
            /// 1 - подключено, 2 - готово к подключению), бит 3 - ошибка реле (CheckLoadRele), бит 4 - алгоритм
            /// управления реле 0.0.135.170.4.255 = 1 (пункт 10636, как в CReleItem)
            /// </summary>
            private static unsafe void GetReleState_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
            {
                // Each of these reads may return null. A null result is not thrown here; the loop
                // below turns it into an error state, but only for the values that depend on that
                // read.
                dlms_vers.VARVALUE_CS output = StateTools.GetDlms(Session, "0.0.96.3.10.255", 70, 2);
                dlms_vers.VARVALUE_CS control = StateTools.GetDlms(Session, "0.0.96.3.10.255", 70, 3);
                dlms_vers.VARVALUE_CS drive = StateTools.GetDlms(Session, "0.0.135.170.4.255", 1, 2);
                bool releError = false;
                // A ProtocolException from opening the session or from the relay check only calls
                // DlmsFailed. releError then stays false, so the values are still filled from the
                // three reads above.
                try
                {
                    StateTools.OpenDlms(Session);
                    releError = CheckLoadRele(Session);
                }
                catch (ce308.ProtocolException)
                {
                    StateTools.DlmsFailed();
                }

                for (int i = 0; i < values.Count; i++)
                {
                    STATE_VALUE* v = StateSection.GetValue(values[i]);
                    if (v->ParametrID == 0)
                    {
                        // When output is nonzero the result is 0, so no phase item is set. When
                        // output is zero the result is 7 (binary 111), which sets all three phase
                        // items.
                        if (output == null)
                            StateTools.SetError(v);
                        else
                            StateTools.SetItems(v, output.IntValue != 0 ? 0UL : 7UL);
                    }
                    else if (control == null || control.IntValue < 0 || control.IntValue > 2)
                        StateTools.SetError(v);
                    else
                    {
                        // The range check above keeps the shift in bits 0..2. For example, control
                        // = 2 with a relay error and drive = 1 gives 4 | 8 | 16 = 28.
                        ulong mask = 1UL << (int)control.IntValue;
                        if (releError)
                            mask |= 1UL << 3;
                        if (drive != null && drive.IntValue == 1)
                            mask |= 1UL << 4;
                        StateTools.SetItems(v, mask);
                    }
                }
            }
        }
}
