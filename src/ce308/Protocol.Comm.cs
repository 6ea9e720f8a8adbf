using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace ce308
{
	/// <summary>Settings of the protocol DLL (its GetSetting(0)).</summary>
	[Flags]
	public enum ProtocolSettings
	{
		None = 0,
		GroupRead = 1,
		Plc = 2
	}

	/// <summary>A failed exchange. Code: the protocol or communications DLL's error code, the meter's ERR number, or
	/// Protocol.ERR_LOAD / ERR_ENTRY.</summary>
	public class ProtocolException : Exception
	{
		public ProtocolException(int code, string message) : base(message) {
			this.Code = code;
		}

		public int Code;
	}

	// The half of Protocol that talks to the host's protocol DLL and communications DLL, loaded by file name
	// (Module1.SetProtocol / SetCommunications). Requests are the IEC 61107 text lines built in Protocol.cs
	// ("O", "R", "W", "F", "C" and the line after), answers come back as lines "NAME(v1)(v2)...". A failed exchange
	// or an ERR answer closes the session when CloseByError is set ("C" through the communications DLL's
	// SendSimpleCommandWithoutAnswer) and throws ProtocolException.
	// The DLL functions (cdecl, 8-bit text in the system code page):
	//   int SendPackage(char* request); int GetPackage(char* answer, int size); int SendBroadCast(char* command);
	//   int SendToDlms(char* request, DLMSClasses* record) (see dlms_vers.Protocol); int GetSetting(int id)
	//   (0: ProtocolSettings, 1: old GROUP answer buffer); int GetErrorDescription(int code, char* text, int size);
	//   int SetCommunications(HINSTANCE__* hComm); from the communications DLL: GetErrorDescription (as
	//   fGetErrorDescription) and int SendSimpleCommandWithoutAnswer(char* request).
	public partial class Protocol
	{
		/// <summary>
		/// 126 and 127 are also the Win32 codes for a module not found and a procedure not found.
		/// </summary>
		public const int ERR_LOAD = 126;
		public const int ERR_ENTRY = 127;

		/// <summary>
		/// The host DLLs export cdecl functions. On x86, any other convention here would unbalance
		/// the stack on every call.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public unsafe delegate int TextFn(byte* text);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public unsafe delegate int BufferFn(byte* buffer, int length);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public unsafe delegate int SetCommunicationsFn(HINSTANCE__* hComm);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public unsafe delegate int SendToDlmsFn(byte* request, DLMSClasses* record);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate int GetSettingFn(int id);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public unsafe delegate int ErrorDescriptionFn(int code, byte* buffer, int length);

		private BufferFn GetPackage;
		private TextFn SendPackage;
		private SetCommunicationsFn SetCommunications;
		private TextFn SendBroadCast;
		private SendToDlmsFn SendToDlms;
		private GetSettingFn GetSetting;
		private ErrorDescriptionFn GetErrorDescription;
		private ErrorDescriptionFn fGetErrorDescription;
		private TextFn fSendSimpleCommandWithoutAnswer;
		private string lastAnswer = "";

		/// <summary>
		/// Returns null when the DLL lacks the export. For that reason the optional entries
		/// (SendBroadCast, SendToDlms, GetSetting, GetErrorDescription) are tested for null before
		/// use.
		/// </summary>
		private static unsafe T Bind<T>(HINSTANCE__* h, string name) where T : class {
			IntPtr p = Module1.GetProcAddress(h, name);
			return p == IntPtr.Zero ? null : (T)(object)Marshal.GetDelegateForFunctionPointer(p, typeof(T));
		}

		/// <summary>Loads the protocol DLL (SetProtocol). 0, or ERR_LOAD / ERR_ENTRY; then the old one stays.</summary>
		public unsafe int LoadComm(char* pFileName) {
			HINSTANCE__* h = Module1.LoadLibrary(TPO.Tools.ToString(pFileName));
			if (h == null) {
				return ERR_LOAD;
			}
			// Only these three exports are required. A DLL that lacks one is freed again before
			// anything of the current DLL is touched.
			if (Module1.GetProcAddress(h, "SendPackage") == IntPtr.Zero || Module1.GetProcAddress(h, "GetPackage") == IntPtr.Zero
				|| Module1.GetProcAddress(h, "SetCommunications") == IntPtr.Zero) {
				Module1.FreeLibrary(h);
				return ERR_ENTRY;
			}
			// Destroy runs only after the checks, so a failed load leaves the loaded protocol DLL
			// working.
			this.Destroy();
			this.hProt = h;
			this.GetPackage = Bind<BufferFn>(h, "GetPackage");
			this.SendPackage = Bind<TextFn>(h, "SendPackage");
			this.SetCommunications = Bind<SetCommunicationsFn>(h, "SetCommunications");
			this.SendBroadCast = Bind<TextFn>(h, "SendBroadCast");
			this.SendToDlms = Bind<SendToDlmsFn>(h, "SendToDlms");
			this.GetSetting = Bind<GetSettingFn>(h, "GetSetting");
			this.GetErrorDescription = Bind<ErrorDescriptionFn>(h, "GetErrorDescription");
			return 0;
		}

		/// <summary>Loads the communications DLL (SetCommunications) and hands it to the protocol DLL.</summary>
		public unsafe int SetCommDll(char* pFileName) {
			// The protocol DLL must be loaded first, because its SetCommunications receives the
			// new handle.
			if (this.SetCommunications == null) {
				return ERR_LOAD;
			}
			string name = TPO.Tools.ToString(pFileName);
			HINSTANCE__* h = Module1.LoadLibrary(name);
			if (h == null) {
				return ERR_LOAD;
			}
			// The new DLL is loaded before the old one is freed, so a failed load keeps the
			// current communications DLL.
			if (this.hComm != null) {
				Module1.FreeLibrary(this.hComm);
			}
			this.hComm = h;
			this.commFileName = name;
			this.fGetErrorDescription = Bind<ErrorDescriptionFn>(h, "GetErrorDescription");
			this.fSendSimpleCommandWithoutAnswer = Bind<TextFn>(h, "SendSimpleCommandWithoutAnswer");
			// The protocol DLL's result is returned as it is. The handle stays stored even when
			// the result is nonzero.
			return this.SetCommunications(h);
		}

		private static unsafe int Call(TextFn f, string text) {
			if (f == null) {
				throw new ProtocolException(ERR_LOAD, "the protocol DLL is not loaded");
			}
			// The DLLs take 8-bit text in the system code page. The appended zero ends the C
			// string.
			byte[] bytes = Encoding.Default.GetBytes(text + "\0");
			fixed (byte* p = bytes) {
				return f(p);
			}
		}

		internal unsafe string ErrorText(int code) {
			// 256 bytes on the stack, passed together with their size. The protocol DLL's text is
			// tried first, then the communications DLL's. PtrToStringAnsi needs the DLL to end the
			// text with a zero.
			byte* text = stackalloc byte[256];
			if ((this.GetErrorDescription != null && this.GetErrorDescription(code, text, 256) == 0)
				|| (this.fGetErrorDescription != null && this.fGetErrorDescription(code, text, 256) == 0)) {
				return Marshal.PtrToStringAnsi((IntPtr)text);
			}
			// Neither DLL knew the code. Code 5, for example, gives "error 5".
			return "error " + code;
		}

		private void Fail(int code, string text) {
			// The close goes out before the throw so the meter does not keep the session open. Its
			// own result is not checked, so it cannot replace the original error.
			if (CloseByError && this.fSendSimpleCommandWithoutAnswer != null) {
				Call(this.fSendSimpleCommandWithoutAnswer, "C\r\n");
			}
			throw new ProtocolException(code, text);
		}

		private void Check(int code) {
			if (code != 0) {
				this.Fail(code, this.ErrorText(code));
			}
		}

		public void Send(string request) {
			this.Check(Call(this.SendPackage, request));
		}

		public unsafe string Get() {
			// A 64 KiB answer buffer. The text ends at the first zero byte, or fills the whole
			// buffer when there is none.
			byte[] buffer = new byte[65536];
			int code;
			fixed (byte* p = buffer) {
				code = this.GetPackage(p, buffer.Length);
			}
			// Check runs before lastAnswer is set, so a failed read leaves the previous answer in
			// place.
			this.Check(code);
			int length = Array.IndexOf(buffer, (byte)0);
			this.lastAnswer = Encoding.Default.GetString(buffer, 0, length < 0 ? buffer.Length : length);
			return this.lastAnswer;
		}

		/// <summary>Answer lines "NAME(v1)(v2)..." as (name, values); a line without a name continues the last one.</summary>
		private static List<KeyValuePair<string, List<string>>> ParseAnswer(string answer) {
			var lines = new List<KeyValuePair<string, List<string>>>();
			foreach (string line in answer.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
				int open = line.IndexOf('(');
				if (open < 0) {
					continue;
				}
				var values = new List<string>();
				// After each ')' the search moves on to the next '('. "ET(1.5)(2)" gives ["1.5",
				// "2"]. An unclosed "(7" takes the rest of the line as "7". Text between ')' and
				// the next '(' is dropped.
				for (int i = open; i >= 0 && i < line.Length; i = i < 0 ? -1 : line.IndexOf('(', i)) {
					int close = line.IndexOf(')', i);
					values.Add(close < 0 ? line.Substring(i + 1) : line.Substring(i + 1, close - i - 1));
					i = close < 0 ? -1 : close;
				}
				lines.Add(new KeyValuePair<string, List<string>>(line.Substring(0, open).Trim(), values));
			}
			return lines;
		}

		private static int ErrNumber(string value) {
			int code;
			// Called only on values that start with "ERR". "ERR12" gives 12, while "ERR", "ERR0"
			// or a non-numeric tail gives 1, so an error is never reported as 0.
			return int.TryParse(value.Substring(3), out code) && code != 0 ? code : 1;
		}

		/// <summary>valuesArr: every value of the answer in order; an "ERRnn" value fails the exchange.</summary>
		public void ConvertAnswer(string answer) {
			// Values are collected first, then the first ERR value fails the whole exchange. Fail
			// throws, so later ERR values are not examined.
			this.ConvertAnswerWithError(answer);
			foreach (string value in this.valuesArr) {
				if (value.StartsWith("ERR")) {
					this.Fail(ErrNumber(value), "the meter answered " + answer.Trim());
				}
			}
		}

		/// <summary>valuesArr: every value of the answer in order, "ERRnn" values kept as they are.</summary>
		public void ConvertAnswerWithError(string answer) {
			this.valuesArr.Clear();
			foreach (var line in ParseAnswer(answer)) {
				this.valuesArr.AddRange(line.Value);
			}
		}

		/// <summary>groupValues: parameter name (without brackets) -> its values, "ERRnn" values kept.</summary>
		public void ConvertAnswerGrp(string answer) {
			this.groupValues.Clear();
			string name = "";
			foreach (var line in ParseAnswer(answer)) {
				// A line with no name appends to the previous name: "P1(1)(2)" followed by "(3)"
				// gives P1 = [1, 2, 3]. A repeated name appends too. Unnamed lines before any
				// named one go under the empty key.
				name = line.Key.Length > 0 ? line.Key : name;
				string[] old;
				this.groupValues[name] = this.groupValues.TryGetValue(name, out old) ? ConcatValues(old, line.Value) : line.Value.ToArray();
			}
		}

		private static string[] ConcatValues(string[] old, List<string> values) {
			var all = new List<string>(old);
			all.AddRange(values);
			return all.ToArray();
		}

		public ProtocolSettings GetProtocolSettings() {
			// Without GetSetting, the DLL counts as reading neither in groups nor over PLC.
			return this.GetSetting == null ? ProtocolSettings.None : (ProtocolSettings)this.GetSetting(0);
		}

		private static unsafe string Ident(SESSION Session) {
			return TPO.Tools.ToString(Session.Address) ?? "";
		}

		/// <summary>
		/// Opens the session with the meter whose ident (address) is Session.Address; Info.Ident keeps it and
		/// Info.Ctype the identification the meter answers. identify (true for reads): when the protocol reads
		/// in groups or over PLC, reads go as "F" lines addressed by the ident and no session is opened (CloseSes
		/// then sends nothing either); false (writes, commands) always opens the session.
		/// </summary>
		public unsafe void OpenSesWhithIdentif(SESSION Session, bool identify) {
			this.Info.Ident = Ident(Session);
			this.checkGroup = identify;
			// checkGroup is kept for GroupReadIecOld, which uses the same test to choose between
			// "R" and "F".
			if (!this.checkGroup || (!this.IsGroupRead && !this.IsPLC)) {
				this.OpenSes(Session.Address);
				this.Info.Ctype = this.lastAnswer.Trim();
			}
		}

		public void ReadFastWithERR(SESSION Session, string readCommands) {
			this.Info.Ident = Ident(Session);
			this.ReadFastWithERR(readCommands);
		}

		/// <summary>Group read of many parameters: "F" requests of at most 120 characters (each parameter once);
		/// groupValues then holds the answers of all of them.</summary>
		public void ReadFastWithERR(SESSION Session, IEnumerable<string> readCommands) {
			var answers = new Dictionary<string, string[]>();
			string request = "";
			foreach (string command in readCommands) {
				// Duplicates are dropped only within the current request, and the test is a
				// substring match. A command sent in an earlier request is sent again.
				if (string.IsNullOrEmpty(command) || request.Contains(command)) {
					continue;
				}
				// The request is sent before it would pass 120 characters. For example, 50 + 50
				// and then 30 sends the first 100 and starts again with 30. A single command
				// longer than 120 still goes alone.
				if (request.Length + command.Length > 120) {
					this.ReadFastInto(Session, request, answers);
					request = "";
				}
				request += command;
			}
			if (request.Length > 0) {
				this.ReadFastInto(Session, request, answers);
			}
			// A name answered by several requests keeps the answer of the last one.
			this.groupValues.Clear();
			foreach (KeyValuePair<string, string[]> answer in answers) {
				this.groupValues[answer.Key] = answer.Value;
			}
		}

		// each "F" request fills groupValues anew: its answers are kept in answers
		private void ReadFastInto(SESSION Session, string request, Dictionary<string, string[]> answers) {
			// The single-request overload refills groupValues. Copying right after the call keeps
			// this request's answers before the next request overwrites them.
			this.ReadFastWithERR(Session, request);
			foreach (KeyValuePair<string, string[]> answer in this.groupValues) {
				answers[answer.Key] = answer.Value;
			}
		}

		/// <summary>Group read "P1()P2(i,n)..." by "F" line: valuesArr gets every value in order and groupValues the
		/// values by parameter; "ERRnn" values stay (ERR22: the list goes on, ask again from the next index).</summary>
		public void ReadGroup(SESSION Session, string readCommands) {
			this.Info.Ident = Ident(Session);
			// The "F" line, the ident and the parameter list, each ending with CR LF.
			this.Send("F\r\n" + this.Info.Ident + "\r\n" + readCommands + "\r\n");
			string answer = this.Get();
			// Both views come from one answer: valuesArr holds the values flat, groupValues holds
			// them by name.
			this.ConvertAnswerWithError(answer);
			this.ConvertAnswerGrp(answer);
		}

		/// <summary>Old group read "GROUP(5001()5005())": GroupValuesIECOld gets one item per value, result = the ERR
		/// number of an "ERRnn" value (else 0).</summary>
		public void GroupReadIecOld(SESSION Session, string command) {
			this.Info.Ident = Ident(Session);
			if (!this.checkGroup || (!this.IsGroupRead && !this.IsPLC)) {
				this.Send("R\r\n" + command + "\r\n");
			} else {
				this.Send("F\r\n" + this.Info.Ident + "\r\n" + command + "\r\n");
			}
			this.GroupValuesIECOld.Clear();
			foreach (var line in ParseAnswer(this.Get())) {
				// The index is taken before this line's values are added, so all values of one
				// line share it. A line without values still records its name.
				int paramIndex = this.GroupValuesIECOld.Count();
				if (line.Value.Count == 0) {
					this.GroupValuesIECOld.AddParam(line.Key);
				}
				for (int i = 0; i < line.Value.Count; i++) {
					string value = line.Value[i];
					// The first argument is the ERR number for an ERR value, else 0. i is the
					// value's position within its line.
					this.GroupValuesIECOld.Add(value.StartsWith("ERR") ? ErrNumber(value) : 0, paramIndex, line.Key, i, value);
				}
			}
		}

		/// <summary>Answer buffer (characters) of the old group read, from the protocol DLL's settings.</summary>
		public int GetGoupOldBufferLength(SESSION Session) {
			// 0 when the protocol DLL has no GetSetting.
			return this.GetSetting == null ? 0 : this.GetSetting(1);
		}

		/// <summary>Reads like ReadAllWithError; 0 when the meter answered values, else the ERR number.</summary>
		public int ReadWithError(string readCommand) {
			this.ReadAllWithError(readCommand);
			// Only the first ERR value is reported.
			foreach (string value in this.valuesArr) {
				if (value.StartsWith("ERR")) {
					return ErrNumber(value);
				}
			}
			return 0;
		}

		/// <summary>A command to every meter on the line, e.g. "CTIME(hh:mm:ss)!"; there is no answer.</summary>
		public void BroadCast(string command) {
			this.Check(Call(this.SendBroadCast, command));
		}

		/// <summary>One DLMS request to the protocol DLL (dlms_vers.Protocol); 0 or the DLL's error code.</summary>
		internal unsafe int SendDlms(string request, DLMSClasses* record) {
			if (this.SendToDlms == null) {
				// ERR_LOAD when no protocol DLL is loaded, ERR_ENTRY when the loaded one lacks
				// SendToDlms.
				return this.hProt == null ? ERR_LOAD : ERR_ENTRY;
			}
			byte[] bytes = Encoding.Default.GetBytes(request + "\0");
			fixed (byte* p = bytes) {
				return this.SendToDlms(p, record);
			}
		}
	}
}
