// Replaces ATL's CString: a 4-byte pointer to a NUL-terminated buffer from operator new, 0 when empty.
using System;
using System.Runtime.InteropServices;

namespace ATL
{
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct a { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CSimpleString { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CString { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IAtlStringMgr { }
}

internal unsafe partial class Module
{
	private static ATL.IAtlStringMgr* stringManager;

	public static ATL.CString* aqy(ATL.CString* b, sbyte* psz)
	{
		int length = 0;
		while (psz != null && psz[length] != 0)
			length++;
		sbyte* buffer = length == 0 ? null : (sbyte*)@new((uint)length + 1u);
		for (int index = 0; index < length; index++)
			buffer[index] = psz[index];
		delete((uint)*(int*)b);
		*(int*)b = (int)buffer;
		return b;
	}

	public static ATL.CString* aqy(ATL.CString* b, string value)
	{
		IntPtr ansi = Marshal.StringToHGlobalAnsi(value);
		aqy(b, (sbyte*)ansi);
		Marshal.FreeHGlobal(ansi);
		return b;
	}

	public static bool arp(ATL.CSimpleString* b) => *(int*)b == 0 || *(sbyte*)*(int*)b == 0;

	public static int aqt(ATL.a* b, sbyte* psz) => string.CompareOrdinal(new string((sbyte*)*(int*)b), new string(psz));

	/// <summary>
	/// Returns the same zeroed 4-byte block on every call; unlike MFC's string manager, it carries
	/// no allocation functions.
	/// </summary>
	public static ATL.IAtlStringMgr* AfxGetStringManager()
	{
		if (stringManager == null)
			stringManager = (ATL.IAtlStringMgr*)@new(4u);
		return stringManager;
	}
}
