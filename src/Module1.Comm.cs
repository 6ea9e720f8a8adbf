using System;
using System.Runtime.InteropServices;
using ce308;

internal partial class Module1
{
	// Windows API: the protocol and communications DLLs are loaded by file name (Protocol.LoadComm / SetCommDll).
	[DllImport("kernel32.dll")]
	internal unsafe static extern HINSTANCE__* LoadLibrary(string lpLibFileName);

	[DllImport("kernel32.dll")]
	internal unsafe static extern IntPtr GetProcAddress(HINSTANCE__* hModule, string lpProcName);

	[DllImport("kernel32.dll")]
	internal unsafe static extern int FreeLibrary(HINSTANCE__* hLibModule);

	/// <summary>
	/// SearchEx: opens a session with the meter at Session.Address, reads its identification and closes.
	/// Address gets the meter's IDENT() (or the session's address when the meter has none), Type the
	/// identification the meter answers on opening; DeviceID 0. Returns 0, or the error code.
	/// </summary>
	internal unsafe static int ConnectEx(SESSION Session, DEVICE_INFORMATION* Information)
	{
		try
		{
			ce308.Protocol.CloseByError = true;
			ce308.Prot.dll.OpenSesWhithIdentif(Session, false);
			// ReadWithError returns 0 on success. On any other result the identification from
			// session opening is used as the address.
			string address = ce308.Prot.dll.ReadWithError("IDENT()") == 0 ? ce308.Prot.dll.valuesArr[0] : ce308.Prot.dll.Info.Ident;
			Information->DeviceID = 0;
			CopyText(address, Information->Address, 32);
			CopyText(ce308.Prot.dll.Info.Ctype, Information->Type, 32);
			ce308.Prot.dll.CloseSes();
			return 0;
		}
		catch (ProtocolException e)
		{
			// Only ProtocolException becomes a return code. Other exceptions propagate to the
			// caller.
			return e.Code;
		}
	}

	/// <summary>
	/// Writes at most length - 1 characters plus a terminator, so with 32 at most 31 characters are
	/// kept and longer text is cut. The buffer must hold length characters, with length at least 1.
	/// </summary>
	private unsafe static void CopyText(string text, char* buffer, int length)
	{
		int i = 0;
		for (; i < text.Length && i < length - 1; i++)
		{
			buffer[i] = text[i];
		}
		buffer[i] = '\0';
	}
}
