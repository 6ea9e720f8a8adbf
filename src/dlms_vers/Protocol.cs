using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ce308;

namespace dlms_vers
{
	public class Prot
	{
		/// <summary>
		/// This is the one shared instance. Its Info and groupValues are those of ce308.Prot.dll.
		/// </summary>
		public static Protocol dll = new Protocol();
	}

	/// <summary>
	/// DLMS/COSEM services over the protocol DLL that ce308.Prot.dll loaded (Module1.SetProtocol). Each request is
	/// one text line handed to the DLL's SendToDlms(char* request, DLMSClasses* record):
	///   OPEN address | CLOSE | GET obis class attr [E from to n | R yyyyMMddHHmmss yyyyMMddHHmmss n]
	///   SET obis class attr hex | ACTION obis class method hex      (hex: the value's A-XDR bytes, VARVALUE_CS)
	/// OBIS codes go as a.b.c.d.e.f. The DLL returns 0 or an error code and fills the record on GET. Info and
	/// groupValues are those of ce308.Prot.dll (the meter's identification and IEC group answers).
	/// </summary>
	public unsafe class Protocol
	{
		public static bool CloseByError = true;
		/// <summary>
		/// One unmanaged record per instance, reused by every request. A pointer returned by
		/// dlms_GetData is overwritten by the next request.
		/// </summary>
		private DLMSClasses* record = (DLMSClasses*)Marshal.AllocHGlobal(sizeof(DLMSClasses));

		public MeterInfo Info {
			get { return ce308.Prot.dll.Info; }
		}

		public Dictionary<string, string[]> groupValues {
			get { return ce308.Prot.dll.groupValues; }
		}

		/// <summary>"a.b.c.d.e.f", "a,b,c,d,e,f" and "0, 0, 96, 1, 0, 255" -> "a.b.c.d.e.f".</summary>
		public static string Obis(string obis) {
			// Example: "0, 0, 96, 1, 0, 255" gives "0.0.96.1.0.255", and "1-0:1.8.0*255" gives
			// "1.0.1.8.0.255".
			return string.Join(".", obis.Split(new char[] { '.', ',', ' ', ':', '-', '*' }, StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>Sends one request; a failure closes the session when CloseByError is set and throws ProtocolException.</summary>
		private void Request(string request) {
			int code = ce308.Prot.dll.SendDlms(request, this.record);
			if (code != 0) {
				// No second CLOSE is sent when CLOSE itself failed. The close's own result is
				// ignored, so the exception carries the first error.
				if (CloseByError && request != "CLOSE") {
					ce308.Prot.dll.SendDlms("CLOSE", this.record);
				}
				throw new ProtocolException(code, ce308.Prot.dll.ErrorText(code) + " (" + request + ")");
			}
		}

		public void dlms_OpenSession(SESSION Session) {
			this.Request("OPEN " + (TPO.Tools.ToString(Session.Address) ?? ""));
		}

		public void dlms_CloseSession(SESSION Session) {
			this.Request("CLOSE");
		}

		/// <summary>Reads one attribute. The record stays valid until the next request.</summary>
		public DLMSClasses* dlms_GetData(SESSION Session, string obis, int classId, int attribute) {
			this.Request(string.Format("GET {0} {1} {2}", Obis(obis), classId, attribute));
			return this.record;
		}

		/// <summary>Reads a profile buffer with selective access (entries or time range, first n columns).</summary>
		public DLMSClasses* dlms_GetData(SESSION Session, string obis, int classId, int attribute, SelAccessParams* access) {
			// c == 1 selects a time range and any other c selects an entry range.
			// selected_values.n is the number of columns.
			string range = access->c == 1
				? string.Format("R {0} {1}", Stamp(access->time_from.dt), Stamp(access->time_to.dt))
				: string.Format("E {0} {1}", access->time_from.i, access->time_to.i);
			this.Request(string.Format("GET {0} {1} {2} {3} {4}", Obis(obis), classId, attribute, range, access->selected_values.n));
			return this.record;
		}

		private static string Stamp(DATETIME dt) {
			// Fourteen digits, yyyyMMddHHmmss, with every field zero-padded (month 3 becomes 03).
			return string.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
		}

		/// <summary>Clock (IC8) attribute 2 as DateTime.</summary>
		public DateTime dlms_ReaIC8(SESSION Session, string obis) {
			return new VARVALUE_CS(this.dlms_GetData(Session, obis, 8, 2)->Variable).DateTimeValue;
		}

		/// <summary>Data (IC1) attribute 2 as text (strings as they are, numbers in decimal).</summary>
		public string dlms_ReaIC1_Str(SESSION Session, string obis) {
			return new VARVALUE_CS(this.dlms_GetData(Session, obis, 1, 2)->Variable).ToString();
		}

		private static string Hex(VARVALUE_CS value) {
			// A null value goes out as null-data, hex "00".
			return BitConverter.ToString((value ?? new VARVALUE_CS(DlmsType.Null, 0)).Encode()).Replace("-", "");
		}

		/// <summary>Writes one attribute. 0 = done, else the meter's data-access-result or the DLL's error code.</summary>
		public int dlms_SetData(SESSION Session, string obis, int classId, int attribute, VARVALUE_CS value) {
			// Unlike GET, a nonzero result is returned instead of thrown, and the session is not
			// closed.
			return ce308.Prot.dll.SendDlms(string.Format("SET {0} {1} {2} {3}", Obis(obis), classId, attribute, Hex(value)), this.record);
		}

		/// <summary>Invokes one method (parameter null = null-data). 0 = done, else the meter's action-result or
		/// the DLL's error code.</summary>
		public int dlms_Action(SESSION Session, string obis, int classId, int method, VARVALUE_CS parameter) {
			return ce308.Prot.dll.SendDlms(string.Format("ACTION {0} {1} {2} {3}", Obis(obis), classId, method, Hex(parameter)), this.record);
		}
	}
}
