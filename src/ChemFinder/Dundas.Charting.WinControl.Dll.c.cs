/*
 * Connects native MFC-style chart, axis, point and window objects to a managed Dundas Chart
 * control and to Win32 calls. Native structures hold managed objects as GCHandle values kept in
 * 32-bit int fields. Each access turns the int back into a GCHandle and casts its Target, so the
 * matching Construct method must run before any Assign or Get call, and the Destroy method must
 * run after the last use. Wrapper types such as CChartAxis and CChartPoint hold a raw native
 * pointer as an int and pass their getters and setters on to helpers, turning bool results into 0
 * or 1. CChart methods read a CChartCtrl pointer from their first field and forward to the
 * CChartCtrl routines, which check the chart's window handle before saving, printing or sizing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using ATL;

internal partial class Module
{
    public static unsafe void* @new(uint __unnamed000, void* _P)
    {
        return _P;
    }

    /// <summary>
    /// Both GetPointerCategory overloads ignore their arguments and return a default tag; the
    /// pointer types alone pick which overload is called.
    /// </summary>
    public static unsafe std._Scalar_ptr_iterator_tag GetPointerCategory(uint* __unnamed000, uint* __unnamed001)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    public static unsafe std._Scalar_ptr_iterator_tag GetPointerCategory(int* __unnamed000, int* __unnamed001)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    public static uint GetConstantThree()
    {
        return 3;
    }

    /// <summary>
    /// Swaps the pointer atomically through InterlockedExchange by treating the slot and the new
    /// value as 32-bit ints, and returns the previous value, so it relies on 4-byte pointers.
    /// </summary>
    public static unsafe void* InterlockedExchangePointer(void** pp, void* pNew)
    {
        return (void*)InterlockedExchange((int*)pp, (int)pNew);
    }

    public static unsafe ATL.IAtlStringMgr* GetStringManager()
    {
        return AfxGetStringManager();
    }

    /// <summary>
    /// Passing a null rectangle invalidates the whole client area; bErase is forwarded unchanged.
    /// </summary>
    public static unsafe void InvalidateWindow(CWnd* pThis, int bErase)
    {
        InvalidateRect(pThis->m_hWnd, (tagRECT*)0, bErase);
    }

    /// <summary>
    /// The resource ID is cut to its low 16 bits because it is passed as an integer resource name
    /// cast to a pointer, so 0x12345 becomes 0x2345. The same 16-bit ID picks the module through
    /// AfxFindResourceHandle, and the loaded bitmap handle goes to aqv together with this object.
    /// </summary>
    public static unsafe int LoadBitmapResource(CBitmap* @this, uint nIDResource)
    {
        ushort resourceId = (ushort)nIDResource;
        return aqv((CGdiObject*)@this, (void*)LoadBitmapA(AfxFindResourceHandle(resourceId, 2), (byte*)(int)resourceId));
    }

    public static unsafe void ObjectNoOp(CObject* @this)
    {
        return;
    }

    /// <summary>
    /// Returns the pointer unchanged without touching the object's memory.
    /// </summary>
    [SpecialName]
    public static unsafe CObject* ConstructObject(CObject* value)
    {
        return value;
    }

    public static unsafe HINSTANCE__* AfxGetInstanceHandle()
    {
        return ((AFX_MODULE_STATE*)AfxGetModuleState())->m_hCurrentInstanceHandle;
    }

    public static unsafe void* AllocateMemory(uint nSize)
    {
        return Module.@new(nSize);
    }

    public static unsafe int SendWindowMessage(CWnd* pThis, uint message, uint wParam, int lParam)
    {
        return SendMessageA(pThis->m_hWnd, message, wParam, lParam);
    }

    /// <summary>
    /// Accepts null: a null CWnd gives a null handle instead of being dereferenced, unlike the
    /// other CWnd wrappers here, which read m_hWnd directly.
    /// </summary>
    public static unsafe HWND__* GetSafeHwnd(CWnd* pThis)
    {
        if (pThis == null)
        {
            return (HWND__*)0;
        }
        else
        {
            return pThis->m_hWnd;
        }
    }

    public static unsafe CWnd* GetParentWindow(CWnd* @this)
    {
        return aqw(GetParent(@this->m_hWnd));
    }

    public static unsafe void FreeMemory(void* _P)
    {
        delete(_P);
        return;
    }

    /// <summary>
    /// m_chart holds a GCHandle as an int. Converting it back and reading Control.Handle returns
    /// the chart's window handle, and reading Handle creates the window first if it does not exist
    /// yet.
    /// </summary>
    public static unsafe HWND__* GetChartHandle(CChartCtrl* @this)
    {
        GCHandle chartHandle = (GCHandle)new IntPtr(@this->m_chart);
        return (HWND__*)((Control)chartHandle.Target).Handle.ToPointer();
    }

    /// <summary>
    /// ConstructDosPath, ClearDosPath, ResetDosPath and ClearFilename all set the same five fields
    /// to zero in the same order; only the constructor returns the pointer it was given.
    /// </summary>
    [SpecialName]
    public static unsafe DosPath* ConstructDosPath(DosPath* value)
    {
        value->m_szExt = 0;
        value->m_szFName = 0;
        value->m_szName = 0;
        value->m_szPath = 0;
        value->m_szDosPath = 0;
        return value;
    }

    public static unsafe void ClearDosPath(DosPath* pthis)
    {
        pthis->m_szExt = 0;
        pthis->m_szFName = 0;
        pthis->m_szName = 0;
        pthis->m_szPath = 0;
        pthis->m_szDosPath = 0;
        return;
    }

    public static unsafe void ResetDosPath(DosPath* this_)
    {
        this_->m_szExt = 0;
        this_->m_szFName = 0;
        this_->m_szName = 0;
        this_->m_szPath = 0;
        this_->m_szDosPath = 0;
        return;
    }

    public static unsafe void ClearFilename(Filename* pthis)
    {
        pthis->m_szExt = 0;
        pthis->m_szFName = 0;
        pthis->m_szName = 0;
        pthis->m_szPath = 0;
        pthis->m_szDosPath = 0;
        return;
    }

    /// <summary>
    /// The window at offset 112 gets 5 from aro when arp reports false for the string at offset
    /// 196, otherwise 0; SetCaption repeats this step after storing new text.
    /// </summary>
    public static unsafe void UpdateCaptionVisibility(CChartCtrl* @this)
    {
        bool hasText = !arp((ATL.CSimpleString*)((byte*)@this + 196));
        CWnd* captionWnd = (CWnd*)((byte*)@this + 112);
        aro(captionWnd, hasText ? 5 : 0);
    }

    /// <summary>
    /// nType, cx and cy are ignored; adp runs only when the chart control reports a nonzero window
    /// handle.
    /// </summary>
    public static unsafe void OnChartSize(CChartCtrl* @this, uint nType, int cx, int cy)
    {
        GCHandle chartHandle = (GCHandle)new IntPtr(@this->m_chart);
        if (((Control)chartHandle.Target).Handle.ToPointer() != null)
        {
            adp(@this);
        }
    }

    /// <summary>
    /// Rounds the requested view to whole units: the position is floored, and the size is truncated
    /// and then grown by one. So 2.7 and 3.2 become 2 and 4, and a position of -1.5 becomes -2. If
    /// either value is NaN, the event arguments are left untouched.
    /// </summary>
    public static unsafe void SnapViewToWholeUnits(CChartCtrl* pthis, ViewEventArgs e)
    {
        double newPosition = e.NewPosition;
        double newSize = e.NewSize;
        if (_isnan(newPosition) == 0 && _isnan(newSize) == 0)
        {
            // The int cast truncates toward zero, so a negative fraction lands above the original
            // value, and the next check corrects it downward.
            int position = (int)newPosition;
            int size = (int)newSize;
            if (position > newPosition)
            {
                position = position - 1;
            }
            e.NewPosition = position;
            // The +1 applies even when the size is already whole, so 3.0 becomes 4.
            e.NewSize = size + 1;
        }
    }

    /// <summary>
    /// On mouse up, chooses between a point click and a rectangle selection based on the cursor
    /// selections; a drag when aqa reports true for both axes falls through with no action.
    /// </summary>
    public static unsafe void OnChartMouseUp(CChartCtrl* pthis, MouseEventArgs e)
    {
        ChartArea chartAreaMain = adk(pthis);
        Dundas.Charting.WinControl.Cursor cursorX = chartAreaMain.CursorX;
        Dundas.Charting.WinControl.Cursor cursorY = chartAreaMain.CursorY;
        double xStart = cursorX.SelectionStart;
        double xEnd = cursorX.SelectionEnd;
        double yStart = cursorY.SelectionStart;
        double yEnd = cursorY.SelectionEnd;
        bool bothAxesZoomable = aqa((ChartAxis*)pthis->m_pXAxis) && aqa((ChartAxis*)pthis->m_pYAxis);
        // The click test uses the raw selection values before any log conversion; exact equality
        // on both axes means a zero-width selection.
        bool isClick = xStart == xEnd && yStart == yEnd;
        // On an axis where apv is true, the code treats the cursor values as exponents of the axis
        // base, so with base 10 a selection from 2 to 3 becomes 100 to 1000.
        if (apv((ChartAxis*)pthis->m_pXAxis))
        {
            double logBaseX = apx((ChartAxis*)pthis->m_pXAxis);
            xStart = Math.Pow(logBaseX, xStart);
            xEnd = Math.Pow(logBaseX, xEnd);
        }
        if (apv((ChartAxis*)pthis->m_pYAxis))
        {
            double logBaseY = apx((ChartAxis*)pthis->m_pYAxis);
            yStart = Math.Pow(logBaseY, yStart);
            yEnd = Math.Pow(logBaseY, yEnd);
        }
        // A click hit-tests the mouse position, passes the result to ry with the series, then
        // invalidates the chart so it repaints.
        if (isClick)
        {
            GCHandle chartHandle = (GCHandle)new IntPtr(pthis->m_chart);
            HitTestResult hitResult = ((Chart)chartHandle.Target).HitTest(e.X, e.Y);
            ry((ChartPoints*)pthis->m_pSeries, hitResult);
            GCHandle invalidateHandle = (GCHandle)new IntPtr(pthis->m_chart);
            ((Chart)invalidateHandle.Target).Invalidate();
        }
        else if (!bothAxesZoomable)
        {
            // Each pair is ordered before rz gets the box, because dragging right to left or
            // bottom to top gives a start greater than the end.
            double xMin = xStart < xEnd ? xStart : xEnd;
            double xMax = xStart > xEnd ? xStart : xEnd;
            double yMin = yStart < yEnd ? yStart : yEnd;
            double yMax = yStart > yEnd ? yStart : yEnd;
            rz((ChartPoints*)pthis->m_pSeries, xMin, xMax, yMin, yMax);
            // Afterwards both cursor selections shrink to zero width at the minimum computed
            // above.
            cursorX.SelectionStart = xMin;
            cursorX.SelectionEnd = xMin;
            cursorY.SelectionStart = yMin;
            cursorY.SelectionEnd = yMin;
        }
    }

    /// <summary>
    /// aqy stores the new text before arp checks it, so the window at offset 112 follows the new
    /// value; swapping these two steps would test the old text.
    /// </summary>
    public static unsafe void SetCaption(CChartCtrl* @this, sbyte* newVal)
    {
        byte* caption = (byte*)@this + 196;
        aqy((ATL.CString*)caption, newVal);
        bool hasText = !arp((ATL.CSimpleString*)caption);
        CWnd* captionWnd = (CWnd*)((byte*)@this + 112);
        aro(captionWnd, hasText ? 5 : 0);
    }

    /// <summary>
    /// Saves the chart as an EMF image into memory, copies the bytes into a native block from asv,
    /// builds an enhanced metafile from them and places it on the clipboard.
    /// </summary>
    public static unsafe void CopyChartToClipboard(CChartCtrl* @this)
    {
        GCHandle chartHandle = (GCHandle)new IntPtr(@this->m_chart);
        if (((Control)chartHandle.Target).Handle.ToPointer() != null)
        {
            MemoryStream memoryStream = new MemoryStream();
            GCHandle saveHandle = (GCHandle)new IntPtr(@this->m_chart);
            ((Chart)saveHandle.Target).SaveAsImage(memoryStream, ChartImageFormat.Emf);
            // If the clipboard can't be opened, nothing is copied and the stream is simply
            // dropped.
            if (OpenClipboard(@this->m_hWnd) != 0)
            {
                byte[] buffer = memoryStream.GetBuffer();
                int length = buffer.Length;
                byte* bits = (byte*)asv((uint)length);
                // Byte-by-byte copy from the managed array into the native block that
                // SetEnhMetaFileBits reads.
                for (int index = 0; index < length; index++)
                {
                    bits[index] = buffer[index];
                }
                HENHMETAFILE__* metafile = SetEnhMetaFileBits((uint)length, bits);
                // EmptyClipboard needs the clipboard to be open, and it clears the earlier
                // contents before the new metafile is set.
                EmptyClipboard();
                // On success the clipboard owns the metafile; on failure nothing owns it, so it is
                // deleted here.
                if (SetClipboardData(14, metafile) == null)
                {
                    DeleteEnhMetaFile(metafile);
                }
                // The clipboard is closed on both paths, and the native byte block goes to aqr
                // only after the metafile has been built from it.
                CloseClipboard();
                aqr(bits);
            }
        }
    }

    /// <summary>
    /// Parameters arrive as top, left, bottom, right, and Rectangle.FromLTRB reorders them: top 10,
    /// left 20, bottom 110, right 220 gives a 200 by 100 rectangle at (20, 10). The chart paints
    /// into a Graphics created from the given device context.
    /// </summary>
    public static unsafe void PaintChartForPrint(CChartCtrl* @this, int* hDC, int top, int left, int bottom, int right)
    {
        GCHandle chartHandle = (GCHandle)new IntPtr(@this->m_chart);
        if (((Control)chartHandle.Target).Handle.ToPointer() != null)
        {
            GCHandle printHandle = (GCHandle)new IntPtr(@this->m_chart);
            PrintingManager printing = ((Chart)printHandle.Target).Printing;
            Graphics graphics = Graphics.FromHdc(new IntPtr(hDC));
            Rectangle rectangle = Rectangle.FromLTRB(left, top, right, bottom);
            printing.PrintPaint(graphics, rectangle);
        }
    }

    /// <summary>
    /// Like PrintChart and ShowPrintPreview, this acts only when the chart control reports a
    /// nonzero window handle, and it reads the chart through a second conversion of the same
    /// m_chart handle.
    /// </summary>
    public static unsafe void ShowPageSetup(CChartCtrl* @this)
    {
        GCHandle chartHandle = (GCHandle)new IntPtr(@this->m_chart);
        if (((Control)chartHandle.Target).Handle.ToPointer() != null)
        {
            GCHandle printHandle = (GCHandle)new IntPtr(@this->m_chart);
            ((Chart)printHandle.Target).Printing.PageSetup();
        }
    }

    public static unsafe void PrintChart(CChartCtrl* @this)
    {
        GCHandle chartHandle = (GCHandle)new IntPtr(@this->m_chart);
        if (((Control)chartHandle.Target).Handle.ToPointer() != null)
        {
            GCHandle printHandle = (GCHandle)new IntPtr(@this->m_chart);
            ((Chart)printHandle.Target).Printing.Print(true);
        }
    }

    public static unsafe void ShowPrintPreview(CChartCtrl* @this)
    {
        GCHandle chartHandle = (GCHandle)new IntPtr(@this->m_chart);
        if (((Control)chartHandle.Target).Handle.ToPointer() != null)
        {
            GCHandle printHandle = (GCHandle)new IntPtr(@this->m_chart);
            ((Chart)printHandle.Target).Printing.PrintPreview();
        }
    }

    /// <summary>
    /// Order matters: the chart area is recalculated before invalidation, and UpdateWindow then
    /// forces the pending repaint at once. After that, the window at offset 200 gets 5 from aro
    /// when m_bZoomed is nonzero, otherwise 0, and adp runs last.
    /// </summary>
    public static unsafe void RefreshChart(CChartCtrl* @this)
    {
        ChartArea chartAreaMain = adk(@this);
        GCHandle chartHandle = (GCHandle)new IntPtr(@this->m_chart);
        CWnd* chart = aqw((HWND__*)((Control)chartHandle.Target).Handle.ToPointer());
        chartAreaMain.ReCalc();
        GCHandle invalidateHandle = (GCHandle)new IntPtr(@this->m_chart);
        ((Chart)invalidateHandle.Target).Invalidate();
        UpdateWindow(chart->m_hWnd);
        CWnd* zoomWnd = (CWnd*)((byte*)@this + 200);
        aro(zoomWnd, @this->m_bZoomed != 0 ? 5 : 0);
        adp(@this);
    }

    public static unsafe Axis GetAxis(Axis_t* ap)
    {
        IntPtr handlePtr = checked(new IntPtr(ap->@base));
        return (Axis)((GCHandle)handlePtr).Target;
    }

    public static unsafe Series GetSeries(Series_t* ap)
    {
        IntPtr handlePtr = checked(new IntPtr(ap->@base));
        return (Series)((GCHandle)handlePtr).Target;
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and stores it as an int. AssignEventHandler sets
    /// the target later, and DestroyEventHandlerRoot must free it, because the handle stays
    /// allocated until it is freed.
    /// </summary>
    [SpecialName]
    public static unsafe Chart_t* ConstructEventHandlerRoot(Chart_t* value)
    {
        value->@base = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
        return value;
    }

    public static unsafe void DestroyEventHandlerRoot(Chart_t* pthis)
    {
        IntPtr handlePtr = checked(new IntPtr(pthis->@base));
        GCHandle handle = (GCHandle)handlePtr;
        handle.Free();
        pthis->@base = 0;
    }

    [SpecialName]
    public static unsafe Chart_t* AssignEventHandler(Chart_t* @this, ChartEventHandler value)
    {
        IntPtr handlePtr = checked(new IntPtr(@this->@base));
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = value;
        return @this;
    }

    public static unsafe ChartEventHandler GetEventHandler(Chart_t* ap)
    {
        IntPtr handlePtr = checked(new IntPtr(ap->@base));
        return (ChartEventHandler)((GCHandle)handlePtr).Target;
    }

    /// <summary>
    /// Follows the same handle lifetime as the event-handler root: construct, assign the Chart,
    /// read it, destroy.
    /// </summary>
    [SpecialName]
    public static unsafe ChartManager_t* ConstructChartRoot(ChartManager_t* value)
    {
        value->@base = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
        return value;
    }

    public static unsafe void DestroyChartRoot(ChartManager_t* pthis)
    {
        IntPtr handlePtr = checked(new IntPtr(pthis->@base));
        GCHandle handle = (GCHandle)handlePtr;
        handle.Free();
        pthis->@base = 0;
    }

    [SpecialName]
    public static unsafe ChartManager_t* AssignChart(ChartManager_t* @this, Chart value)
    {
        IntPtr handlePtr = checked(new IntPtr(@this->@base));
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = value;
        return @this;
    }

    /// <summary>
    /// All four sentry checks read the same byte at offset 4 and return true when it is nonzero;
    /// they differ only in name.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsSentryReady(_Sentry_base* @this)
    {
        return *((byte*)@this + 4) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsSentryGood(_Sentry_base* @this)
    {
        return *((byte*)@this + 4) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsSentryActive(_Sentry_base* @this)
    {
        return *((byte*)@this + 4) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsSentryValid(_Sentry_base* @this)
    {
        return *((byte*)@this + 4) != 0;
    }

    public static unsafe void EnableControl(CWnd* pThis)
    {
        EnableWindow(pThis->m_hWnd, 1);
        return;
    }

    public static unsafe void DisableControl(CWnd* pThis)
    {
        EnableWindow(pThis->m_hWnd, 0);
        return;
    }

    public static unsafe void EmptyDataExchange(CWnd* pthis, CDataExchange* pDX)
    {
        return;
    }

    public static unsafe void UpdateControl(CWnd* pThis)
    {
        UpdateWindow(pThis->m_hWnd);
        return;
    }

    public static unsafe int OpenWindowClipboard(CWnd* pThis)
    {
        return OpenClipboard(pThis->m_hWnd);
    }

    public static unsafe void GetWindowRectangle(CWnd* pThis, tagRECT* lpRect)
    {
        GetWindowRect(pThis->m_hWnd, lpRect);
        return;
    }

    /// <summary>
    /// Turns the rectangle's right and bottom edges into width and height for aga, so (10, 20, 110,
    /// 70) becomes position 10, 20 and size 100 by 50.
    /// </summary>
    public static unsafe void MoveWindowToRect(CWnd* pthis, tagRECT* lpRect, int bRepaint)
    {
        int top = lpRect->top;
        int left = lpRect->left;
        aga(pthis, left, top, lpRect->right - left, lpRect->bottom - top, bRepaint);
        return;
    }

    public static unsafe void SetRectangle(CRect* pthis, int x1, int y1, int x2, int y2)
    {
        SetRect((tagRECT*)pthis, x1, y1, x2, y2);
        return;
    }

    /// <summary>
    /// A null new parent passes a null handle to SetParent, which gives the window the desktop as
    /// its parent; the returned CWnd comes from aqw applied to the previous parent handle.
    /// </summary>
    public static unsafe CWnd* SetParentWindow(CWnd* pThis, CWnd* pWndNewParent)
    {
        if (pWndNewParent == null)
        {
            return aqw(SetParent(pThis->m_hWnd, (HWND__*)0));
        }
        else
        {
            return aqw(SetParent(pThis->m_hWnd, pWndNewParent->m_hWnd));
        }
    }

    [SpecialName]
    public static unsafe CRect* ConstructRect(CRect* value, int left, int top, int right, int bottom)
    {
        value->left = left;
        value->top = top;
        value->right = right;
        value->bottom = bottom;
        return value;
    }

    [SpecialName]
    public static unsafe CSize* ConstructSize(CSize* value, int initCX, int initCY)
    {
        value->cx = initCX;
        value->cy = initCY;
        return value;
    }

    [SpecialName]
    public static unsafe CPoint* ConstructPoint(CPoint* value, int initX, int initY)
    {
        value->x = initX;
        value->y = initY;
        return value;
    }

    /// <summary>
    /// Ignores lpCreateStruct and returns whatever arx returns for the window.
    /// </summary>
    public static unsafe int OnCreateDefault(CWnd* pthis, tagCREATESTRUCTA* lpCreateStruct)
    {
        return arx(pthis);
    }

    /// <summary>
    /// Reinterprets the CRect as a tagRECT, relying on both having the same four int fields in
    /// left, top, right, bottom order.
    /// </summary>
    public static unsafe tagRECT* GetRectPointer(CRect* this_)
    {
        return (tagRECT*)this_;
    }

    public static unsafe void GetClientRectangle(CWnd* pThis, tagRECT* lpRect)
    {
        GetClientRect(pThis->m_hWnd, lpRect);
        return;
    }

    /// <summary>
    /// Leaves all four fields as they were, so the rectangle holds whatever was in its memory until
    /// it is written.
    /// </summary>
    [SpecialName]
    public static unsafe CRect* ConstructRect(CRect* this_)
    {
        return this_;
    }

    /// <summary>
    /// Binds control ID 10211 twice: DDX_Text exchanges the CString at offset 116, and DDX_Control
    /// attaches the CWnd at offset 120 to the same control.
    /// </summary>
    public static unsafe void MessageTextDataExchange(MessageTextWnd* pthis, CDataExchange* pDX)
    {
        DDX_Text(pDX, 10211, (ATL.CString*)((byte*)pthis + 116));
        DDX_Control(pDX, 10211, (CWnd*)((byte*)pthis + 120));
    }

    /// <summary>
    /// Sends the same two messages as SetEditSelection called with start -1, end 0 and scrolling
    /// allowed, since uint.MaxValue is -1 reinterpreted as unsigned.
    /// </summary>
    public static unsafe void DeselectAndScrollToCaret(MessageTextWnd* @this)
    {
        CWnd* edit = (CWnd*)((byte*)@this + 120);
        SendMessageA(edit->m_hWnd, 177, uint.MaxValue, 0);
        SendMessageA(edit->m_hWnd, 183, 0, 0);
    }

    /// <summary>
    /// The second message is sent only when bNoScroll is zero; a negative start becomes a large
    /// unsigned wParam through the cast.
    /// </summary>
    public static unsafe void SetEditSelection(CEdit* pThis, int nStartChar, int nEndChar, int bNoScroll)
    {
        SendMessageA(pThis->m_hWnd, 177, (uint)nStartChar, nEndChar);
        if (bNoScroll == 0)
        {
            SendMessageA(pThis->m_hWnd, 183, 0, 0);
        }
        return;
    }

    public static unsafe void InflateRectangle(CRect* this_, int x, int y)
    {
        InflateRect((tagRECT*)this_, x, y);
        return;
    }

    /// <summary>
    /// Ignores the size arguments and discards the result of arx.
    /// </summary>
    public static unsafe void OnSizeDefault(CWnd* pthis, uint nType, int cx, int cy)
    {
        arx(pthis);
    }

    public static unsafe int PostWindowMessage(CWnd* pThis, uint message, uint wParam, int lParam)
    {
        return PostMessageA(pThis->m_hWnd, message, wParam, lParam);
    }

    /// <summary>
    /// Each of these Construct wrappers stores the native pointer as a 32-bit int in its single
    /// field, without checking for null.
    /// </summary>
    [SpecialName]
    public static unsafe CChartAxis* ConstructChartAxis(CChartAxis* value, ChartAxis* axis)
    {
        value->m_chartAxis = (int)((IntPtr)axis);
        return value;
    }

    [SpecialName]
    public static unsafe CChartStatistics* ConstructChartStatistics(CChartStatistics* value, ChartStatistics* statistics)
    {
        value->m_chartStatistics = (int)((IntPtr)statistics);
        return value;
    }

    [SpecialName]
    public static unsafe CChartPoint* ConstructChartPoint(CChartPoint* value, ChartPoint* point)
    {
        value->m_chartPoint = (int)((IntPtr)point);
        return value;
    }

    [SpecialName]
    public static unsafe CChartFilter* ConstructChartFilter(CChartFilter* value, ChartFilter* filter)
    {
        value->m_chartFilter = (int)((IntPtr)filter);
        return value;
    }

    [SpecialName]
    public static unsafe CChartFilters* ConstructChartFilters(CChartFilters* value, ChartFilters* filters)
    {
        value->m_chartFilters = (int)((IntPtr)filters);
        return value;
    }

    /// <summary>
    /// Reads an int at offset 52 of the points object and returns it as the statistics pointer.
    /// </summary>
    public static unsafe ChartStatistics* GetStatistics(ChartPoints* this_)
    {
        return (ChartStatistics*)*(int*)((byte*)this_ + 52);
    }

    /// <summary>
    /// GetPoints, GetXAxis, GetYAxis and GetFilters reinterpret int fields of CChartCtrl as native
    /// pointers.
    /// </summary>
    public static unsafe ChartPoints* GetPoints(CChartCtrl* this_)
    {
        return (ChartPoints*)this_->m_pSeries;
    }

    public static unsafe ChartAxis* GetXAxis(CChartCtrl* this_)
    {
        return (ChartAxis*)this_->m_pXAxis;
    }

    public static unsafe ChartAxis* GetYAxis(CChartCtrl* this_)
    {
        return (ChartAxis*)this_->m_pYAxis;
    }

    public static unsafe ChartFilters* GetFilters(CChartCtrl* this_)
    {
        return (ChartFilters*)this_->m_pFilters;
    }

    /// <summary>
    /// Fills the caller's CString through app and returns the same pointer, so the caller provides
    /// the storage for the result.
    /// </summary>
    public static unsafe ATL.CString* GetAxisLabel(CChartAxis* pThis, ATL.CString* pRetVal)
    {
        app((ChartAxis*)pThis->m_chartAxis, pRetVal);
        return pRetVal;
    }

    /// <summary>
    /// COM-style flag: the bool from apv becomes 1 or 0, and SetLogarithmic treats any nonzero
    /// value, such as 2, as true.
    /// </summary>
    public static unsafe int IsLogarithmic(CChartAxis* this_)
    {
        if (!apv((ChartAxis*)this_->m_chartAxis))
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    public static unsafe void SetLogarithmic(CChartAxis* this_, int newVal)
    {
        apw((ChartAxis*)this_->m_chartAxis, newVal != 0);
    }

    public static unsafe double GetLogBase(CChartAxis* this_)
    {
        return apx((ChartAxis*)this_->m_chartAxis);
    }

    public static unsafe void SetLogBase(CChartAxis* this_, double newVal)
    {
        apy((ChartAxis*)this_->m_chartAxis, newVal);
    }

    public static unsafe double GetMinimum(CChartAxis* this_)
    {
        return apr((ChartAxis*)this_->m_chartAxis);
    }

    public static unsafe void SetMinimum(CChartAxis* this_, double newVal)
    {
        aps((ChartAxis*)this_->m_chartAxis, newVal);
    }

    public static unsafe double GetMaximum(CChartAxis* this_)
    {
        return apt((ChartAxis*)this_->m_chartAxis);
    }

    public static unsafe void SetMaximum(CChartAxis* this_, double newVal)
    {
        apu((ChartAxis*)this_->m_chartAxis, newVal);
    }

    /// <summary>
    /// Same 0/1 mapping as IsLogarithmic, here for aqa; SetZoomEnabled likewise treats any nonzero
    /// value as true.
    /// </summary>
    public static unsafe int IsZoomEnabled(CChartAxis* this_)
    {
        if (!aqa((ChartAxis*)this_->m_chartAxis))
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    public static unsafe void SetZoomEnabled(CChartAxis* this_, int newVal)
    {
        aqb((ChartAxis*)this_->m_chartAxis, newVal != 0);
    }

    public static unsafe void ResetView(CChartAxis* this_)
    {
        apz((ChartAxis*)this_->m_chartAxis);
    }

    public static unsafe int GetPointId(CChartPoint* this_)
    {
        return ss((ChartPoint*)this_->m_chartPoint);
    }

    public static unsafe uint GetPointColor(CChartPoint* this_)
    {
        return si((ChartPoint*)this_->m_chartPoint);
    }

    public static unsafe void SetPointColor(CChartPoint* this_, uint newVal)
    {
        sj((ChartPoint*)this_->m_chartPoint, newVal);
    }

    /// <summary>
    /// IsPointSelected and IsPointVisible map the helper's bool to 1 or 0 in the same way.
    /// </summary>
    public static unsafe int IsPointSelected(CChartPoint* this_)
    {
        if (!ta((ChartPoint*)this_->m_chartPoint))
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    public static unsafe void SetPointSelected(CChartPoint* this_, int newVal)
    {
        tb((ChartPoint*)this_->m_chartPoint, newVal != 0);
    }

    public static unsafe int IsPointVisible(CChartPoint* this_)
    {
        if (!sk((ChartPoint*)this_->m_chartPoint))
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    public static unsafe void SetPointVisible(CChartPoint* this_, int newVal)
    {
        sl((ChartPoint*)this_->m_chartPoint, newVal != 0);
    }

    public static unsafe double GetPointX(CChartPoint* this_)
    {
        return so((ChartPoint*)this_->m_chartPoint);
    }

    public static unsafe void SetPointX(CChartPoint* this_, double newVal)
    {
        sp((ChartPoint*)this_->m_chartPoint, newVal);
    }

    public static unsafe double GetPointY(CChartPoint* this_)
    {
        return sq((ChartPoint*)this_->m_chartPoint);
    }

    public static unsafe void SetPointY(CChartPoint* this_, double newVal)
    {
        sr((ChartPoint*)this_->m_chartPoint, newVal);
    }

    /// <summary>
    /// rf fills the three out-parameters; the caller supplies their storage.
    /// </summary>
    public static unsafe void GetHistogramBins(CChartPoints* this_, double* binMin, double* binMax, double* binSize)
    {
        rf((ChartPoints*)this_->m_chartPoints, binMin, binMax, binSize);
    }

    public static unsafe void SetHistogramBins(CChartPoints* this_, double newMin, double newMax, double newSize)
    {
        rg((ChartPoints*)this_->m_chartPoints, newMin, newMax, newSize);
    }

    public static unsafe ATL.CString* GetPointsName(CChartPoints* this_, ATL.CString* pRetVal)
    {
        rj((ChartPoints*)this_->m_chartPoints, pRetVal);
        return pRetVal;
    }

    public static unsafe int GetPointsXValueType(CChartPoints* this_)
    {
        return rl((ChartPoints*)this_->m_chartPoints);
    }

    public static unsafe void SetPointsXValueType(CChartPoints* this_, int newVal)
    {
        rm((ChartPoints*)this_->m_chartPoints, newVal);
    }

    public static unsafe int GetPointsYValueType(CChartPoints* this_)
    {
        return rn((ChartPoints*)this_->m_chartPoints);
    }

    public static unsafe void SetPointsYValueType(CChartPoints* this_, int newVal)
    {
        ro((ChartPoints*)this_->m_chartPoints, newVal);
    }

    /// <summary>
    /// rp adds the point before the wrapper is allocated, so when the 4-byte allocation returns
    /// null, the point stays in the series and null is returned. Otherwise the caller gets a fresh
    /// wrapper that nothing here keeps.
    /// </summary>
    public static unsafe CChartPoint* AddPoint(CChartPoints* this_, double x, double y, int insertAt, int id)
    {
        ChartPoint* point = rp((ChartPoints*)this_->m_chartPoints, x, y, insertAt, id);
        CChartPoint* wrapper = (CChartPoint*)@new(4u);
        if (wrapper == null)
        {
            return null;
        }
        wrapper->m_chartPoint = (int)((IntPtr)point);
        return wrapper;
    }

    /// <summary>
    /// Reads through tt with the points object cast to aj; like AddPoint, it allocates a new
    /// wrapper on every call, so repeated calls for the same index give distinct wrappers.
    /// </summary>
    public static unsafe CChartPoint* GetPoint(CChartPoints* this_, int nIndex)
    {
        ChartPoint* point = tt((aj*)this_->m_chartPoints, nIndex);
        CChartPoint* wrapper = (CChartPoint*)@new(4u);
        if (wrapper == null)
        {
            return null;
        }
        wrapper->m_chartPoint = (int)((IntPtr)point);
        return wrapper;
    }

    public static unsafe void ClearPoints(CChartPoints* this_)
    {
        rr((ChartPoints*)this_->m_chartPoints);
    }

    public static unsafe void RemoveAllFilters(CChartFilters* this_)
    {
        all((ChartFilters*)this_->m_chartFilters);
    }

    /// <summary>
    /// The CChart's first int field is read as a pointer; here it is used as a CWnd, while the
    /// forwarding methods below read the same field as a CChartCtrl.
    /// </summary>
    public static unsafe CWnd* GetChartWindow(CChart* this_)
    {
        return (CWnd*)*(int*)this_;
    }

    public static unsafe ATL.CString* GetChartCaption(CChart* pThis, ATL.CString* pRetVal)
    {
        adx((CChartCtrl*)*(int*)pThis, pRetVal);
        return pRetVal;
    }

    /// <summary>
    /// The CChart forwarders pass the CChartCtrl from the first field to the matching routine, so
    /// copy, page setup, print and preview all keep the nonzero-handle check made there.
    /// </summary>
    public static unsafe void ChartCopyToClipboard(CChart* pthis)
    {
        CopyChartToClipboard((CChartCtrl*)*(int*)pthis);
        return;
    }

    public static unsafe void ChartPageSetup(CChart* pthis)
    {
        ShowPageSetup((CChartCtrl*)*(int*)pthis);
        return;
    }

    public static unsafe void ChartPrint(CChart* pthis)
    {
        PrintChart((CChartCtrl*)*(int*)pthis);
        return;
    }

    public static unsafe void ChartPrintPreview(CChart* pthis)
    {
        ShowPrintPreview((CChartCtrl*)*(int*)pthis);
    }

    public static unsafe void ChartRefresh(CChart* pthis)
    {
        RefreshChart((CChartCtrl*)*(int*)pthis);
    }

    /// <summary>
    /// Reads the begin and end pointers at offsets 36 and 40 and divides their byte distance by 4,
    /// since subtraction binds tighter than the shift: begin 0x1000 and end 0x100C give 3. A null
    /// begin means an empty vector and a count of 0.
    /// </summary>
    public static unsafe int GetItemCount(VectorContainer* this_)
    {
        uint first = (uint)*(int*)((byte*)this_ + 32 + 4);
        int count;
        if (first == 0)
        {
            count = 0;
        }
        else
        {
            count = *(int*)((byte*)this_ + 32 + 8) - (int)first >> 2;
        }
        return count;
    }

    /// <summary>
    /// Same count rule as GetItemCount, but with begin and end at offsets 4 and 8 of the vector
    /// itself.
    /// </summary>
    public static unsafe uint GetVectorSize(std.UIntVector* this_)
    {
        uint first = (uint)*(int*)((byte*)this_ + 4);
        int count;
        if (first == 0)
        {
            count = 0;
        }
        else
        {
            count = *(int*)((byte*)this_ + 8) - (int)first >> 2;
        }
        return (uint)count;
    }

    /// <summary>
    /// Forwards to aqs with the filters object cast to CCmdTarget.
    /// </summary>
    public static unsafe void DestructChartFilters(ChartFilters* this_)
    {
        aqs((CCmdTarget*)this_);
    }

    /// <summary>
    /// GetConstBegin and GetConstEnd copy the begin or end pointer at offset 4 or 8 into the
    /// caller's iterator and return that iterator.
    /// </summary>
    public static unsafe std.CharVector.const_iterator* GetConstBegin(std.CharVector* this_, std.CharVector.const_iterator* result)
    {
        *(int*)result = *(int*)((byte*)this_ + 4);
        return result;
    }

    public static unsafe std.CharVector.const_iterator* GetConstEnd(std.CharVector* this_, std.CharVector.const_iterator* result)
    {
        *(int*)result = *(int*)((byte*)this_ + 8);
        return result;
    }

    /// <summary>
    /// Sets the pointers at offsets 4, 8 and 12 to zero, so GetVectorSize reports 0 right after
    /// construction.
    /// </summary>
    [SpecialName]
    public static unsafe std.UIntVector* ConstructVector(std.UIntVector* value)
    {
        *(int*)((byte*)value + 4) = 0;
        *(int*)((byte*)value + 8) = 0;
        *(int*)((byte*)value + 12) = 0;
        return value;
    }

    /// <summary>
    /// Deletes the storage only when begin is nonzero, then sets all three pointers to zero, so a
    /// second call finds begin zero and deletes nothing.
    /// </summary>
    public static unsafe void DestroyVector(std.UIntVector* pthis)
    {
        uint first = (uint)*(int*)((byte*)pthis + 4);
        if (first != 0)
        {
            delete((void*)first);
        }
        *(int*)((byte*)pthis + 4) = 0;
        *(int*)((byte*)pthis + 8) = 0;
        *(int*)((byte*)pthis + 12) = 0;
        return;
    }

    /// <summary>
    /// Same as GetConstBegin, but fills a mutable iterator.
    /// </summary>
    public static unsafe std.UIntVector.iterator* GetBegin(std.UIntVector* this_, std.UIntVector.iterator* result)
    {
        *(int*)result = *(int*)((byte*)this_ + 4);
        return result;
    }
}
