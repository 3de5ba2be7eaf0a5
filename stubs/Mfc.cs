// Replaces MFC: CWnd as a 4-byte window handle over a WinForms control (one CWnd per HWND), window creation, DDX and module state.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CObject { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct CCmdTarget { }
[StructLayout(LayoutKind.Explicit, Size = 84)]
internal unsafe struct CWnd
{
	[FieldOffset(32)] private int hWnd;
	public HWND__* m_hWnd { get { return (HWND__*)hWnd; } set { hWnd = (int)value; } }
}
[StructLayout(LayoutKind.Explicit, Size = 84)]
internal unsafe struct CEdit
{
	[FieldOffset(32)] private int hWnd;
	public HWND__* m_hWnd { get { return (HWND__*)hWnd; } set { hWnd = (int)value; } }
}
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CGdiObject { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CBitmap { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CDataExchange { }
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct tagCREATESTRUCTA { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Sentry_base { }
[StructLayout(LayoutKind.Sequential)] internal struct CSize { public int cx, cy; }
[StructLayout(LayoutKind.Sequential)] internal struct CPoint { public int x, y; }
[StructLayout(LayoutKind.Sequential)] internal struct CRect { public int left, top, right, bottom; }
[StructLayout(LayoutKind.Sequential)] internal unsafe struct AFX_MODULE_STATE { public HINSTANCE__* m_hCurrentInstanceHandle; }

internal unsafe partial class Module
{
	private static readonly Dictionary<long, int> windowMap = new Dictionary<long, int>();
	private static AFX_MODULE_STATE* moduleState;

	public static Control FromHwnd(HWND__* hWnd) => Control.FromHandle((IntPtr)hWnd);

	public static int CreateManagedControl(CWnd* b, Control control, CWnd* pParentWnd, uint nID)
	{
		control.Name = nID.ToString();
		if (pParentWnd != null)
			control.Parent = FromHwnd(pParentWnd->m_hWnd);
		b->m_hWnd = (HWND__*)control.Handle;
		windowMap[(long)b->m_hWnd] = (int)b;
		return 1;
	}

	public static void aqs(CCmdTarget* b)
	{
	}

	public static int aqv(CGdiObject* b, void* hObject)
	{
		if (hObject == null)
			return 0;
		*(int*)((nint)b + 4) = (int)hObject;
		return 1;
	}

	public static CWnd* aqw(HWND__* hWnd)
	{
		if (hWnd == null)
			return null;
		if (!windowMap.TryGetValue((long)hWnd, out int wnd))
		{
			wnd = (int)@new(84u);
			((CWnd*)wnd)->m_hWnd = hWnd;
			windowMap[(long)hWnd] = wnd;
		}
		return (CWnd*)wnd;
	}

	public static int aro(CWnd* b, int nCmdShow)
	{
		Control control = FromHwnd(b->m_hWnd);
		bool wasVisible = control.Visible;
		control.Visible = nCmdShow != 0;
		return wasVisible ? 1 : 0;
	}

	public static int arx(CWnd* b) => 0;

	public static void aga(CWnd* b, int x, int y, int nWidth, int nHeight, int bRepaint)
	{
		Control control = FromHwnd(b->m_hWnd);
		control.SetBounds(x, y, nWidth, nHeight);
		if (bRepaint != 0)
			control.Invalidate();
	}

	private static Control DialogItem(CDataExchange* pDX, int nIDC)
	{
		Control dialog = FromHwnd(((CWnd*)*(int*)((nint)pDX + 4))->m_hWnd);
		return dialog.Controls.Find(nIDC.ToString(), true)[0];
	}

	public static void DDX_Text(CDataExchange* pDX, int nIDC, ATL.CString* value)
	{
		Control item = DialogItem(pDX, nIDC);
		if (*(int*)pDX != 0)
			aqy(value, item.Text);
		else
			item.Text = new string((sbyte*)*(int*)value);
	}

	/// <summary>
	/// Only records the item's handle and maps it to rControl. MFC would also subclass the window
	/// so that rControl's message handlers run; this stub does not.
	/// </summary>
	public static void DDX_Control(CDataExchange* pDX, int nIDC, CWnd* rControl)
	{
		if (rControl->m_hWnd == null)
		{
			rControl->m_hWnd = (HWND__*)DialogItem(pDX, nIDC).Handle;
			windowMap[(long)rControl->m_hWnd] = (int)rControl;
		}
	}

	public static AFX_MODULE_STATE* AfxGetModuleState()
	{
		if (moduleState == null)
		{
			moduleState = (AFX_MODULE_STATE*)Marshal.AllocHGlobal(sizeof(AFX_MODULE_STATE));
			moduleState->m_hCurrentInstanceHandle = (HINSTANCE__*)Marshal.GetHINSTANCE(typeof(Module).Module);
		}
		return moduleState;
	}

	/// <summary>
	/// Ignores the name and type and returns the instance handle, whereas MFC searches the module's
	/// resource chain for the handle that holds the resource.
	/// </summary>
	public static HINSTANCE__* AfxFindResourceHandle(int lpszName, int lpszType) => AfxGetInstanceHandle();
}
