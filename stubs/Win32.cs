// Replaces the Win32 calls on WinForms: an HWND is a Control.Handle, the clipboard is the WinForms Clipboard.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HENHMETAFILE__ { }
[StructLayout(LayoutKind.Sequential)] internal struct tagRECT { public int left, top, right, bottom; }

internal unsafe partial class Module
{
	private static readonly Dictionary<long, Image> metafiles = new Dictionary<long, Image>();
	private static long lastMetafile;

	/// <summary>
	/// Acts only on text boxes and only on messages 177 and 183. Any other message or window
	/// returns 0 with no effect, unlike the Win32 call, which passes every message to the window
	/// procedure.
	/// </summary>
	public static int SendMessageA(HWND__* hWnd, uint Msg, uint wParam, int lParam)
	{
		TextBoxBase edit = FromHwnd(hWnd) as TextBoxBase;
		if (edit == null)
			return 0;
		if (Msg == 177u && (int)wParam == -1)
			edit.SelectionLength = 0;
		else if (Msg == 177u)
			edit.Select((int)wParam, (lParam == -1 ? edit.TextLength : lParam) - (int)wParam);
		else if (Msg == 183u)
			edit.ScrollToCaret();
		return Msg == 183u ? 1 : 0;
	}

	public static int PostMessageA(HWND__* hWnd, uint Msg, uint wParam, int lParam)
	{
		long handle = (long)hWnd;
		FromHwnd(hWnd).BeginInvoke((Action)(() => SendMessageA((HWND__*)handle, Msg, wParam, lParam)));
		return 1;
	}

	public static HWND__* GetParent(HWND__* hWnd)
	{
		Control parent = FromHwnd(hWnd).Parent;
		return parent == null ? null : (HWND__*)parent.Handle;
	}

	public static HWND__* SetParent(HWND__* hWndChild, HWND__* hWndNewParent)
	{
		HWND__* previous = GetParent(hWndChild);
		FromHwnd(hWndChild).Parent = hWndNewParent == null ? null : FromHwnd(hWndNewParent);
		return previous;
	}

	public static int UpdateWindow(HWND__* hWnd)
	{
		FromHwnd(hWnd).Update();
		return 1;
	}

	public static int InvalidateRect(HWND__* hWnd, tagRECT* lpRect, int bErase)
	{
		if (lpRect == null)
			FromHwnd(hWnd).Invalidate();
		else
			FromHwnd(hWnd).Invalidate(Rectangle.FromLTRB(lpRect->left, lpRect->top, lpRect->right, lpRect->bottom));
		return 1;
	}

	public static int EnableWindow(HWND__* hWnd, int bEnable)
	{
		Control control = FromHwnd(hWnd);
		bool wasDisabled = !control.Enabled;
		control.Enabled = bEnable != 0;
		return wasDisabled ? 1 : 0;
	}

	public static int GetClientRect(HWND__* hWnd, tagRECT* lpRect)
	{
		Rectangle client = FromHwnd(hWnd).ClientRectangle;
		return SetRect(lpRect, client.Left, client.Top, client.Right, client.Bottom);
	}

	public static int GetWindowRect(HWND__* hWnd, tagRECT* lpRect)
	{
		Control control = FromHwnd(hWnd);
		Rectangle bounds = control.Parent == null ? control.Bounds : control.Parent.RectangleToScreen(control.Bounds);
		return SetRect(lpRect, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
	}

	public static int SetRect(tagRECT* lprc, int xLeft, int yTop, int xRight, int yBottom)
	{
		lprc->left = xLeft;
		lprc->top = yTop;
		lprc->right = xRight;
		lprc->bottom = yBottom;
		return 1;
	}

	public static int InflateRect(tagRECT* lprc, int dx, int dy) => SetRect(lprc, lprc->left - dx, lprc->top - dy, lprc->right + dx, lprc->bottom + dy);

	public static int SetWindowTextA(HWND__* hWnd, sbyte* lpString)
	{
		FromHwnd(hWnd).Text = new string(lpString);
		return 1;
	}

	public static short GetKeyState(int nVirtKey)
	{
		Keys key = nVirtKey == 16 ? Keys.Shift : nVirtKey == 17 ? Keys.Control : nVirtKey == 18 ? Keys.Alt : Keys.None;
		return (Control.ModifierKeys & key) != 0 ? unchecked((short)0x8000) : (short)0;
	}

	public static int InterlockedExchange(int* Target, int Value) => Interlocked.Exchange(ref *Target, Value);

	/// <summary>
	/// Always returns null, which Win32 does only when the bitmap cannot be loaded.
	/// </summary>
	public static void* LoadBitmapA(HINSTANCE__* hInstance, byte* lpBitmapName) => null;

	/// <summary>
	/// Always succeeds without opening anything, unlike Win32, which fails while another window
	/// holds the clipboard.
	/// </summary>
	public static int OpenClipboard(HWND__* hWndNewOwner) => 1;

	public static int EmptyClipboard()
	{
		Clipboard.Clear();
		return 1;
	}

	/// <summary>
	/// Unlike Win32, which takes only enhanced-metafile data, this decodes any format
	/// Image.FromStream reads. It keeps a bitmap copy and hands back a sequence number as the
	/// handle.
	/// </summary>
	public static HENHMETAFILE__* SetEnhMetaFileBits(uint nSize, byte* pb)
	{
		byte[] bits = new byte[nSize];
		Marshal.Copy((IntPtr)pb, bits, 0, (int)nSize);
		using (Image image = Image.FromStream(new MemoryStream(bits)))
			metafiles[++lastMetafile] = new Bitmap(image);
		return (HENHMETAFILE__*)lastMetafile;
	}

	/// <summary>
	/// Only format 14 with a handle from SetEnhMetaFileBits reaches the clipboard, as a bitmap.
	/// Anything else returns null and stores nothing. The entry is removed, so a later
	/// DeleteEnhMetaFile on it returns 0.
	/// </summary>
	public static void* SetClipboardData(uint uFormat, void* hMem)
	{
		if (uFormat != 14u || !metafiles.TryGetValue((long)hMem, out Image image))
			return null;
		Clipboard.SetImage(image);
		metafiles.Remove((long)hMem);
		return hMem;
	}

	public static int CloseClipboard() => 1;

	public static int DeleteEnhMetaFile(HENHMETAFILE__* hemf)
	{
		if (metafiles.TryGetValue((long)hemf, out Image image))
			image.Dispose();
		return metafiles.Remove((long)hemf) ? 1 : 0;
	}
}
