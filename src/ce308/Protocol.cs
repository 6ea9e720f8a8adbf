/*
 * Exchanges text commands with a meter through a loaded protocol library and holds the parsed
 * results. Each command is a one-letter header line (O, R, W, C or F) followed by its payload and
 * CRLF, and is sent with Send. The answer from Get is then parsed by a ConvertAnswer variant into
 * fields such as valuesArr. When checkGroup is set and the protocol settings have the GroupRead or
 * Plc flag, reads switch to F with the meter's Ident line and closing the session is skipped.
 * Prot.dll is a static instance that some members read from directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using GroupIecOld;

namespace ce308
{
	public class CSSD
	{
		public CSSD(int V0, int V1, int V2, int V3, int V4, int V5) {
			this.V0 = V0;
			this.V1 = V1;
			this.V2 = V2;
			this.V3 = V3;
			this.V4 = V4;
			this.V5 = V5;
		}

		/// <summary>
		/// The string needs at least six parts after splitting on ':', '-', '.' or ','; otherwise
		/// all fields stay 0. A part that fails int.TryParse becomes 0. Example: "1:2-3.4,5:6"
		/// gives V0..V5 = 1..6, and any extra parts are ignored.
		/// </summary>
		public CSSD(string CssdValue) {
			this.V0 = 0;
			this.V1 = 0;
			this.V2 = 0;
			this.V3 = 0;
			this.V4 = 0;
			this.V5 = 0;
			string[] array = CssdValue.Split(new char[]
			{
				':',
				'-',
				'.',
				','
			});
			if (array.Length > 5) {
				int.TryParse(array[0], out this.V0);
				int.TryParse(array[1], out this.V1);
				int.TryParse(array[2], out this.V2);
				int.TryParse(array[3], out this.V3);
				int.TryParse(array[4], out this.V4);
				int.TryParse(array[5], out this.V5);
			}
		}

		public void Clear() {
			this.V0 = 0;
			this.V1 = 0;
			this.V2 = 0;
			this.V3 = 0;
			this.V4 = 0;
			this.V5 = 0;
		}

		/// <summary>
		/// A CSSD parsed from fewer than six parts stays all zero and so returns false.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsRead() {
			return this.V0 != 0 && this.V2 != 0;
		}

		public int V0;
		public int V1;
		public int V2;
		public int V3;
		public int V4;
		public int V5;
	}

	public class MeterInfo
	{
		public MeterInfo() {
			string text = "";
			this.Ctype = text;
			this.Ident = text;
			this.Model = 0U;
			this.Skop = new CSSD(0, 0, 0, 0, 0, 0);
		}

		public string Ctype;
		public string Ident;
		public uint Model;
		public CSSD Skop;
	}

	public class GroupReadRequest
	{
		public GroupReadRequest(string param, int maxCount, [MarshalAs(UnmanagedType.U1)] bool needStop) {
			this.param = param;
			this.maxCount = maxCount;
			this.needStop = needStop;
		}

		public string param;
		public int maxCount;
		public bool needStop;
	}

	public partial class Protocol : IDisposable
	{
		public unsafe Protocol() {
			this.hProt = null;
			this.hComm = null;
			this.GetErrorDescription = null;
			this.GetPackage = null;
			this.SendPackage = null;
			this.SetCommunications = null;
			this.SendBroadCast = null;
			this.SendToDlms = null;
			this.GetSetting = null;
			this.fGetErrorDescription = null;
			this.fSendSimpleCommandWithoutAnswer = null;
			this.hProt = null;
			this.commandArr = new List<string>();
			this.valuesArr = new List<string>();
			this.Info = new MeterInfo();
			this.checkGroup = false;
			this.groupValues = new Dictionary<string, string[]>();
			this.GroupValuesIECOld = new GroupValues();
		}

		/// <summary>
		/// Frees the protocol library and nulls the handle, so a second call does nothing.
		/// </summary>
		public unsafe void Destroy() {
			if (this.hProt != null) {
				Module1.FreeLibrary((HINSTANCE__*)this.hProt);
			}
			this.hProt = null;
		}

		private void OnDispose() {
		}

		public ProtocolSettings ProtocolSetting {
			get {
				return this.GetProtocolSettings();
			}
		}

		/// <summary>
		/// Queries the settings again on each access.
		/// </summary>
		public bool IsGroupRead {
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				ProtocolSettings protocolSettings = this.GetProtocolSettings();
				return protocolSettings.HasFlag(ProtocolSettings.GroupRead);
			}
		}

		public bool IsPLC {
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				ProtocolSettings protocolSettings = this.GetProtocolSettings();
				return protocolSettings.HasFlag(ProtocolSettings.Plc);
			}
		}

		public void CloseSes() {
			if (!this.checkGroup || (!this.IsGroupRead && !this.IsPLC)) {
				this.Send("C\r\n");
				this.ConvertAnswer(this.Get());
			}
		}

		/// <summary>
		/// Plain mode sends "R", CRLF, str, CRLF. Group mode sends "F", CRLF, Ident, CRLF, str,
		/// CRLF, so Info.Ident must already be set.
		/// </summary>
		public void Read(string str) {
			if (!this.checkGroup || (!this.IsGroupRead && !this.IsPLC)) {
				string str2 = "R\r\n" + str;
				string str3 = str2 + "\r\n";
				this.Send(str3);
				this.ConvertAnswer(this.Get());
				return;
			}
			string str4 = "F\r\n" + this.Info.Ident;
			string str5 = "\r\n";
			string str6 = str4 + str5;
			string str7 = str6 + str;
			string str8 = str7 + str5;
			this.Send(str8);
			this.ConvertAnswer(this.Get());
		}

		/// <summary>
		/// Parses valuesArr[0] of the shared Prot.dll instance and stores the result in that
		/// instance's Info, which need not be this one.
		/// </summary>
		public CSSD GetSkop(SESSION session) {
			this.Read("SCSD_()");
			CSSD cssd = new CSSD(ce308.Prot.dll.valuesArr[0]);
			ce308.Prot.dll.Info.Skop = cssd;
			return cssd;
		}

		/// <summary>
		/// Always uses the F form regardless of the group settings, and parses the answer with
		/// ConvertAnswerGrp.
		/// </summary>
		public void ReadFastWithERR(string readCommands) {
			string str = "";
			string str2 = str + "F\r\n";
			string str3 = str2 + this.Info.Ident;
			string str4 = str3 + "\r\n";
			string str5 = str4 + readCommands;
			string str6 = str5 + "\r\n";
			this.Send(str6);
			this.ConvertAnswerGrp(this.Get());
		}

		/// <summary>
		/// CloseByError is false while the answer is fetched and converted. It returns to true only
		/// if that step completes without throwing.
		/// </summary>
		public void ReadAllWithError(string readCommand) {
			CloseByError = false;
			if (!this.checkGroup || (!this.IsGroupRead && !this.IsPLC)) {
				string str = "R\r\n" + readCommand;
				string text = str + "\r\n";
				this.Send(text);
			} else {
				string str2 = "F\r\n" + this.Info.Ident;
				string str3 = "\r\n";
				string str4 = str2 + str3;
				string str5 = str4 + readCommand;
				string str6 = str5 + str3;
				this.Send(str6);
			}
			this.ConvertAnswerWithError(this.Get());
			CloseByError = true;
		}

		public void Write(string str) {
			string str2 = "W\r\n" + str;
			string commands = str2 + "\r\n";
			this.Send(commands);
			this.ConvertAnswer(this.Get());
		}

		/// <summary>
		/// Throws if no value came back or if the value is not an integer (int.Parse).
		/// </summary>
		public int ReadIntValue(string param) {
			this.Read(param);
			return int.Parse(this.valuesArr[0]);
		}

		/// <summary>
		/// Reads the result from Prot.dll rather than from this instance.
		/// </summary>
		public string ReadStringValue(string param) {
			this.Read(param);
			return ce308.Prot.dll.valuesArr[0];
		}

		/// <summary>
		/// Sets CloseByError before opening, then sends O with the ident converted from the native
		/// string.
		/// </summary>
		private unsafe void OpenSes(char* ident) {
			CloseByError = true;
			string str = "";
			string str2 = str + "O\r\n";
			string str3 = str2 + TPO.Tools.ToString(ident);
			string str4 = str3 + "\r\n";
			this.Send(str4);
			this.ConvertAnswer(this.Get());
		}

		private void Exchange(string str) {
			this.Send(str);
			this.ConvertAnswer(this.Get());
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0) {
			if (A_0) {
				this.OnDispose();
			}
		}

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Static, so it is shared by every Protocol instance.
		/// </summary>
		public static bool CloseByError = true;
		public MeterInfo Info;
		public List<string> commandArr;
		public List<string> valuesArr;
		public Dictionary<string, string[]> groupValues;
		public GroupValues GroupValuesIECOld;
		private bool checkGroup;
		private string commFileName;
		private unsafe HINSTANCE__* hProt;
		private unsafe HINSTANCE__* hComm;
	}
	public class Prot
	{

		/// <summary>
		/// Single shared instance, created when the type is first used; GetSkop and ReadStringValue
		/// read it directly.
		/// </summary>
		public static Protocol dll = new Protocol();

	}
}
