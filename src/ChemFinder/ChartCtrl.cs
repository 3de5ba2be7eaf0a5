/*
 * Builds a chart control out of fixed-size native blocks around a Dundas Chart, and exposes axis,
 * caption and wrapper helpers on those blocks. CreateChartCtrl fills the 284-byte control and
 * allocates the points block, laid out as ChartPoints.cs expects, along with two axis blocks that
 * each hold a GCHandle to a Dundas axis and a filters block. It then adds a caption label at byte
 * offset 112 and a reset-zoom button at 200. ChartEventHandler routes chart and window events back
 * into Module functions through the raw control pointer. adp lays out the caption row, the button
 * and the chart from the zoom flag and the caption string at offset 196.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

/// <summary>
/// Only the named fields are declared; the caption text pointer at 196 and the child windows at
/// 108, 112 and 200 are reached by byte arithmetic.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 284)]
internal unsafe struct CChartCtrl
{
    /// <summary>
    /// The handle is kept in 4 bytes, like every pointer in this layout, and the property converts
    /// it in both directions.
    /// </summary>
    [FieldOffset(32)] private int hWnd;
    /// <summary>
    /// Holds a GCHandle value; adk and the tests turn it back into the Chart.
    /// </summary>
    [FieldOffset(84)] public int m_chart;
    [FieldOffset(88)] public int m_pSeries;
    /// <summary>
    /// CreateChartCtrl writes the axes by stepping from this field, so the Y axis field must stay
    /// directly after it.
    /// </summary>
    [FieldOffset(92)] public int m_pXAxis;
    [FieldOffset(96)] public int m_pYAxis;
    [FieldOffset(100)] public int m_pFilters;
    /// <summary>
    /// Set to 1 by AxisViewChanged and to 0 by apz; adp gives the reset button 90 pixels only while
    /// it is nonzero.
    /// </summary>
    [FieldOffset(104)] public int m_bZoomed;
    public HWND__* m_hWnd { get { return (HWND__*)hWnd; } set { hWnd = (int)value; } }
}
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CChart { }
[StructLayout(LayoutKind.Sequential)] internal struct CChartAxis { public int m_chartAxis; }
[StructLayout(LayoutKind.Sequential)] internal struct CChartPoint { public int m_chartPoint; }
[StructLayout(LayoutKind.Sequential)] internal struct CChartPoints { public int m_chartPoints; }
[StructLayout(LayoutKind.Sequential)] internal struct CChartStatistics { public int m_chartStatistics; }
[StructLayout(LayoutKind.Sequential)] internal struct CChartFilter { public int m_chartFilter; }
[StructLayout(LayoutKind.Sequential)] internal struct CChartFilters { public int m_chartFilters; }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct ChartAxis { }
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct ChartStatistics { }
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct ChartFilters { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct ChartFilter { }
[StructLayout(LayoutKind.Sequential)] internal struct Axis_t { public int @base; }
[StructLayout(LayoutKind.Sequential)] internal struct Series_t { public int @base; }
[StructLayout(LayoutKind.Sequential)] internal struct Chart_t { public int @base; }
[StructLayout(LayoutKind.Sequential)] internal struct ChartManager_t { public int @base; }
/// <summary>
/// The window handle sits at 32 as in CWnd; the text is at 116 and the edit control at 120.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 204)] internal struct MessageTextWnd { [FieldOffset(32)] public int m_hWnd; }
[StructLayout(LayoutKind.Sequential)] internal struct DosPath { public sbyte m_szExt, m_szFName, m_szName, m_szPath, m_szDosPath; }
[StructLayout(LayoutKind.Sequential)] internal struct Filename { public sbyte m_szExt, m_szFName, m_szName, m_szPath, m_szDosPath; }

/// <summary>
/// Keeps the control pointer as an int and casts it back in every handler, so that block must stay
/// allocated for as long as these chart events can fire.
/// </summary>
internal unsafe class ChartEventHandler
{
    private readonly int m_pCtrl;

    public ChartEventHandler(CChartCtrl* pCtrl, Chart chart, Control resetZoom)
    {
        m_pCtrl = (int)pCtrl;
        // The managed control behind the native window; its current size is passed to OnChartSize
        // on each resize.
        Control window = Module.FromHwnd(pCtrl->m_hWnd);
        chart.MouseUp += (sender, e) => Module.OnChartMouseUp((CChartCtrl*)m_pCtrl, e);
        window.Resize += (sender, e) => Module.OnChartSize((CChartCtrl*)m_pCtrl, 0u, window.Width, window.Height);
        chart.AxisViewChanging += (sender, e) => Module.SnapViewToWholeUnits((CChartCtrl*)m_pCtrl, e);
        // The zoom flag is set before RefreshChart runs.
        chart.AxisViewChanged += (sender, e) =>
        {
            ((CChartCtrl*)m_pCtrl)->m_bZoomed = 1;
            Module.RefreshChart((CChartCtrl*)m_pCtrl);
        };
        // Each apz call clears the zoom flag and refreshes, so one click refreshes twice, once per
        // axis.
        resetZoom.Click += (sender, e) =>
        {
            Module.apz((ChartAxis*)((CChartCtrl*)m_pCtrl)->m_pXAxis);
            Module.apz((ChartAxis*)((CChartCtrl*)m_pCtrl)->m_pYAxis);
        };
    }
}

internal partial class Module
{
    /// <summary>
    /// Allocates the control and creates its window, then builds the chart and the points, axis and
    /// filters blocks. After that it adds the caption and button children, wires the events and
    /// runs one layout pass.
    /// </summary>
    public static unsafe CChartCtrl* CreateChartCtrl(CWnd* pParentWnd, uint nID)
    {
        CChartCtrl* @this = (CChartCtrl*)@new(284u);
        CreateManagedControl((CWnd*)@this, new UserControl(), pParentWnd, nID);
        Chart chart = new Chart();
        ChartArea chartAreaMain = new ChartArea();
        // User selection on both cursors lets a mouse drag mark a rectangle on the plot.
        chartAreaMain.CursorX.UserSelection = true;
        chartAreaMain.CursorY.UserSelection = true;
        chart.ChartAreas.Add(chartAreaMain);
        chart.Series.Add(new Series("Points"));
        AssignChart(ConstructChartRoot((ChartManager_t*)&@this->m_chart), chart);
        SetParentWindow(aqw(GetChartHandle(@this)), (CWnd*)@this);
        byte* points = (byte*)@new(96u);
        // Offsets written here match what ChartPoints.cs reads: point vector 32, owner 48, series
        // 56 and 60, current index 64, bin vector 68, bin width 88.
        ud((std.ab*)(points + 32));
        *(int*)(points + 48) = (int)@this;
        *(int*)(points + 52) = (int)@new(48u);
        ub(tz((al*)(points + 56)), new Series("Source"));
        // The display series is the chart's own first series, so its points are drawn; the
        // "Source" series is not added to chart.Series here.
        ub(tz((al*)(points + 60)), chart.Series[0]);
        *(int*)(points + 64) = -1;
        ud((std.ab*)(points + 68));
        *(double*)(points + 88) = fc;
        @this->m_pSeries = (int)points;
        // Order X then Y matches the adjacent m_pXAxis and m_pYAxis fields written through the
        // pointer offset below.
        Axis[] axes = { chartAreaMain.AxisX, chartAreaMain.AxisY };
        for (int index = 0; index < 2; index++)
        {
            byte* axis = (byte*)@new(40u);
            *(int*)(axis + 32) = (int)@this;
            ((Axis_t*)(axis + 36))->@base = ((IntPtr)GCHandle.Alloc(axes[index])).ToInt32();
            *(&@this->m_pXAxis + index) = (int)axis;
        }
        @this->m_pFilters = (int)@new(48u);
        // The filters block uses the same vector offset, 32, that tq clears for all.
        ud((std.ab*)(@this->m_pFilters + 32));
        Button resetZoom = new Button { Text = "Reset Zoom" };
        // Child windows use fixed byte offsets and ids 1 and 2; adp and the tests find them by
        // those offsets.
        CreateManagedControl((CWnd*)((byte*)@this + 112), new Label(), (CWnd*)@this, 1u);
        CreateManagedControl((CWnd*)((byte*)@this + 200), resetZoom, (CWnd*)@this, 2u);
        UpdateCaptionVisibility(@this);
        aro((CWnd*)((byte*)@this + 200), 0);
        AssignEventHandler(ConstructEventHandlerRoot((Chart_t*)((byte*)@this + 108)), new ChartEventHandler(@this, chart, resetZoom));
        // The first layout pass fits the chart to the control's client area before anything is
        // shown.
        adp(@this);
        return @this;
    }

    /// <summary>
    /// The only chart area is the one CreateChartCtrl adds.
    /// </summary>
    public static unsafe ChartArea adk(CChartCtrl* @this)
    {
        GCHandle chartHandle = (GCHandle)new IntPtr(@this->m_chart);
        return ((Chart)chartHandle.Target).ChartAreas[0];
    }

    /// <summary>
    /// Example: with a 300 x 200 client, a caption set and no zoom, the caption gets
    /// (0,0)-(300,24), the button gets zero width and the chart gets (0,24)-(300,200). With no
    /// caption and no zoom, the row height is 0 and the chart fills the client.
    /// </summary>
    public static unsafe void adp(CChartCtrl* @this)
    {
        CRect client;
        CRect rect;
        GetClientRectangle((CWnd*)@this, (tagRECT*)&client);
        int buttonWidth = @this->m_bZoomed != 0 ? 90 : 0;
        // The row is 24 pixels high unless arp reports true for the caption string at 196 and the
        // control is not zoomed.
        int top = !arp((ATL.CSimpleString*)((byte*)@this + 196)) || buttonWidth != 0 ? 24 : 0;
        CWnd* captionWnd = (CWnd*)((byte*)@this + 112);
        SetWindowTextA(captionWnd->m_hWnd, (sbyte*)*(int*)((byte*)@this + 196));
        SetRectangle(&rect, 0, 0, client.right - buttonWidth, top);
        MoveWindowToRect(captionWnd, (tagRECT*)&rect, 1);
        SetRectangle(&rect, client.right - buttonWidth, 0, client.right, top);
        MoveWindowToRect((CWnd*)((byte*)@this + 200), (tagRECT*)&rect, 1);
        SetRectangle(&rect, 0, top, client.right, client.bottom);
        MoveWindowToRect(aqw(GetChartHandle(@this)), (tagRECT*)&rect, 1);
    }

    public static unsafe void adx(CChartCtrl* @this, ATL.CString* pRetVal)
    {
        aqy(pRetVal, (sbyte*)*(int*)((byte*)@this + 196));
    }

    /// <summary>
    /// Every axis accessor below goes through this handle, so each get or set acts on the live
    /// Dundas axis.
    /// </summary>
    public static unsafe Axis GetChartAxis(ChartAxis* @this)
    {
        return GetAxis((Axis_t*)((byte*)@this + 36));
    }

    public static unsafe void app(ChartAxis* @this, ATL.CString* pRetVal)
    {
        aqy(pRetVal, GetChartAxis(@this).Title);
    }

    public static unsafe double apr(ChartAxis* @this)
    {
        return GetChartAxis(@this).Minimum;
    }

    public static unsafe void aps(ChartAxis* @this, double newVal)
    {
        GetChartAxis(@this).Minimum = newVal;
    }

    public static unsafe double apt(ChartAxis* @this)
    {
        return GetChartAxis(@this).Maximum;
    }

    public static unsafe void apu(ChartAxis* @this, double newVal)
    {
        GetChartAxis(@this).Maximum = newVal;
    }

    public static unsafe bool apv(ChartAxis* @this)
    {
        return GetChartAxis(@this).Logarithmic;
    }

    public static unsafe void apw(ChartAxis* @this, bool newVal)
    {
        GetChartAxis(@this).Logarithmic = newVal;
    }

    public static unsafe double apx(ChartAxis* @this)
    {
        return GetChartAxis(@this).LogarithmBase;
    }

    public static unsafe void apy(ChartAxis* @this, double newVal)
    {
        GetChartAxis(@this).LogarithmBase = newVal;
    }

    public static unsafe bool aqa(ChartAxis* @this)
    {
        return GetChartAxis(@this).View.Zoomable;
    }

    public static unsafe void aqb(ChartAxis* @this, bool newVal)
    {
        GetChartAxis(@this).View.Zoomable = newVal;
    }

    /// <summary>
    /// Clears the zoom flag on the owning control, found through the pointer at offset 32, and
    /// refreshes it.
    /// </summary>
    public static unsafe void apz(ChartAxis* @this)
    {
        GetChartAxis(@this).View.ZoomReset();
        CChartCtrl* ctrl = (CChartCtrl*)*(int*)((byte*)@this + 32);
        ctrl->m_bZoomed = 0;
        RefreshChart(ctrl);
    }

    public static unsafe void all(ChartFilters* @this)
    {
        tq((aj*)@this);
    }

    public static unsafe void aox(ChartStatistics* @this)
    {
        *(int*)((byte*)@this + 32) = 0;
        *(double*)((byte*)@this + 40) = 0.0;
    }

    /// <summary>
    /// Wrappers store the target pointer in their only 4 bytes and return themselves, so they can
    /// be built inline from a fresh allocation.
    /// </summary>
    [SpecialName]
    public static unsafe CChart* ConstructChart(CChart* value, CChartCtrl* ctrl)
    {
        *(int*)value = (int)((IntPtr)ctrl);
        return value;
    }

    [SpecialName]
    public static unsafe CChartPoints* ConstructChartPoints(CChartPoints* value, ChartPoints* points)
    {
        value->m_chartPoints = (int)((IntPtr)points);
        return value;
    }

    /// <summary>
    /// The text is stored at 116 before the window exists. A read-only multiline edit with id 10211
    /// fills a 400 x 300 form.
    /// </summary>
    public static unsafe MessageTextWnd* CreateMessageTextWnd(sbyte* text)
    {
        MessageTextWnd* @this = (MessageTextWnd*)@new(204u);
        aqy((ATL.CString*)((byte*)@this + 116), text);
        CreateManagedControl((CWnd*)@this, new Form { Text = "Message", Width = 400, Height = 300 }, null, 0u);
        TextBox edit = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
        CreateManagedControl((CWnd*)((byte*)@this + 120), edit, (CWnd*)@this, 10211u);
        // A two-int block on the stack whose second int is the window pointer, passed on as the
        // data-exchange context.
        int* dataExchange = stackalloc int[2];
        dataExchange[1] = (int)@this;
        MessageTextDataExchange(@this, (CDataExchange*)dataExchange);
        aro((CWnd*)@this, 5);
        // Runs last, after the text is in place, so the window opens with nothing selected.
        DeselectAndScrollToCaret(@this);
        return @this;
    }
}
