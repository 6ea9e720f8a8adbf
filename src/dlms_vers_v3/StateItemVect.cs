/*
 * Defines the vector diagram state item, reusing the v2 layout with its own value handler. For
 * each requested value, the handler reads phase registers and computes voltage, current or angle.
 * A dictionary kept for one call makes sure each OBIS object is read at most once per refresh,
 * even when several values need it.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;
using TPO.State;
using dlms_vers_v1;
using dlms_vers;

namespace dlms_vers_v3
{
    unsafe class StateItemVect
    {
        /// <summary>
        /// Векторная диаграмма: по фазам A, B, C напряжение, ток и их углы (пункт как у v2.StateVectItem)
        /// </summary>
        public static StateItem GetItem(int idItem)
        {
            // NeedOpenSession is turned off because GetRegister opens the DLMS link itself when
            // the first register is read.
            StateItem item = v2.StateVectItem.GetItem(idItem, GetVectEventExecute);
            item.NeedOpenSession = false;
            return item;
        }

        /// <summary>
        /// Фаза f (параметр), значения: 0 - напряжение 1.0.32/52/72.7.0.255, 1 - ток 1.0.31/51/71.7.0.255,
        /// 2 - угол напряжения от напряжения фазы A (A - 0, B - 1.0.81.7.10.255, C - 1.0.81.7.20.255),
        /// 3 - угол тока: угол напряжения фазы и угол тока от напряжения фазы 1.0.81.7.40/51/62.255 (0..360)
        /// </summary>
        private static void GetVectEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            Dictionary<string, double?> read = new Dictionary<string, double?>();
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                int f = v->ParametrID;
                double? value;
                switch (v->ValueID)
                {
                    case 0:
                        // The phase index steps the OBIS C field by 20. For phase B (f = 1) this
                        // gives voltage 1.0.52.7.0.255 and current 1.0.51.7.0.255.
                        value = GetRegister(Session, string.Format("1.0.{0}.7.0.255", 32 + 20 * f), read);
                        break;
                    case 1:
                        value = GetRegister(Session, string.Format("1.0.{0}.7.0.255", 31 + 20 * f), read);
                        break;
                    case 2:
                        value = GetVoltageAngle(Session, f, read);
                        break;
                    default:
                        // The sum is null when either part is null, and then the value shows an
                        // error. For phase B the current angle register is 1.0.81.7.51.255.
                        value = GetVoltageAngle(Session, f, read) + GetRegister(Session, string.Format("1.0.81.7.{0}.255", 40 + 11 * f), read);
                        // The C# remainder keeps the sign, so adding 360 and taking the remainder
                        // again brings any result into 0 to 360. For example, -30 becomes 330 and
                        // 400 becomes 40.
                        if (value != null)
                            value = ((value.Value % 360) + 360) % 360;
                        break;
                }
                if (value == null)
                    StateTools.SetError(v);
                else
                    StateTools.SetDouble(v, value.Value);
            }
        }

        private static double? GetVoltageAngle(SESSION Session, int f, Dictionary<string, double?> read)
        {
            // Phase A is the reference, so its voltage angle is 0 without a read.
            if (f == 0)
                return 0;
            return GetRegister(Session, string.Format("1.0.81.7.{0}.255", 10 * f), read);
        }

        /// <summary>
        /// Значение регистра (IC3) с множителем; null - счётчик не дал значения. Прочитанное запоминается в read.
        /// </summary>
        private static double? GetRegister(SESSION Session, string obis, Dictionary<string, double?> read)
        {
            double? value;
            if (read.TryGetValue(obis, out value))
                return value;
            // The link is opened before each uncached read. A protocol error is reported through
            // DlmsFailed and becomes null instead of ending the refresh.
            StateTools.OpenDlms(Session);
            try
            {
                value = GetRegisterDouble(dlms_vers.Prot.dll.dlms_GetData(Session, obis, 3, 2));
            }
            catch (ce308.ProtocolException)
            {
                StateTools.DlmsFailed();
                value = null;
            }
            // The scale is read only after a successful read.
            if (value != null)
                value *= StateTools.GetDlmsScale(Session, obis);
            // Failures are cached as null too, so a failed OBIS object is not retried within the
            // same refresh.
            read[obis] = value;
            return value;
        }

        private unsafe static double GetRegisterDouble(DLMSClasses* dlms_un)
        {
            VARVALUE_CS value = new VARVALUE_CS(dlms_un->DlmsVarValue);

            return value.DoubleValue;
        }

    }
}
