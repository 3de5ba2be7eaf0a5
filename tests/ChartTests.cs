/*
 * xUnit tests that drive the chart control through Module functions inside a real, shown Form, and
 * check both the native flags and the Dundas objects. xUnit builds a fresh instance per test, so
 * each test gets its own host form, control and wrappers, and Dispose closes the host. Helpers
 * turn data coordinates into chart pixels under fixed plot margins, and imitate mouse drags by
 * calling the protected mouse handlers through reflection. They also hold Ctrl or Shift by writing
 * into the X11 backend's key state table. Histogram, selection, zoom, printing and filter tests
 * trace the rules of ChartPoints.cs and ChartCtrl.cs with concrete values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Xunit;

public unsafe class ChartTests : IDisposable
{
	private readonly Form host = new Form { Width = 500, Height = 400 };
	private readonly CChartCtrl* ctrl;
	private readonly CChart* chart;
	private readonly CChartPoints* points;
	private readonly CChartAxis* xAxis;
	private readonly CChartAxis* yAxis;

	/// <summary>
	/// The host is shown first so its handle exists before the control is created as a child with
	/// id 100 and a 400 x 300 size.
	/// </summary>
	public ChartTests()
	{
		host.Show();
		ctrl = Module.CreateChartCtrl(Module.aqw((HWND__*)host.Handle), 100u);
		Module.FromHwnd(ctrl->m_hWnd).SetBounds(0, 0, 400, 300);
		chart = Module.ConstructChart((CChart*)Module.@new(4u), ctrl);
		points = Module.ConstructChartPoints((CChartPoints*)Module.@new(4u), Module.GetPoints(ctrl));
		xAxis = Module.ConstructChartAxis((CChartAxis*)Module.@new(4u), Module.GetXAxis(ctrl));
		yAxis = Module.ConstructChartAxis((CChartAxis*)Module.@new(4u), Module.GetYAxis(ctrl));
	}

	public void Dispose()
	{
		host.Dispose();
	}

	/// <summary>
	/// Copies the text as ANSI bytes into unmanaged memory, for functions that take a char pointer.
	/// </summary>
	private static sbyte* Ansi(string text) => (sbyte*)Marshal.StringToHGlobalAnsi(text);

	/// <summary>
	/// A CString's first 4 bytes hold its character pointer.
	/// </summary>
	private static string Text(ATL.CString* text) => new string((sbyte*)*(int*)text);

	private Chart DundasChart => (Chart)((GCHandle)new IntPtr(ctrl->m_chart)).Target;

	private ChartPoints* Series => Module.GetPoints(ctrl);

	private int Count => Module.tr((aj*)Series);

	/// <summary>
	/// Offset 112 is the caption label and 200 the reset-zoom button.
	/// </summary>
	private Control Child(int offset) => Module.FromHwnd(((CWnd*)((byte*)ctrl + offset))->m_hWnd);

	private bool Selected(int index) => Module.IsPointSelected(Module.GetPoint(points, index)) != 0;

	/// <summary>
	/// In histogram mode this is the count in the column with this index.
	/// </summary>
	private double Column(int index) => Module.uc((al*)((byte*)Series + 60)).Points[index].YValues[0];

	/// <summary>
	/// Fixed axis ranges, so Pixel's mapping matches the drawn plot.
	/// </summary>
	private void Axes(double max)
	{
		Module.SetMinimum(xAxis, 0.0);
		Module.SetMaximum(xAxis, max);
		Module.SetMinimum(yAxis, 0.0);
		Module.SetMaximum(yAxis, 10.0);
	}

	/// <summary>
	/// Adds ids 1, 2 and 3 at (2,2), (5,5) and (8,8); insert position 0 appends each one.
	/// </summary>
	private void ThreePoints()
	{
		Axes(10.0);
		for (int id = 1; id <= 3; id++)
			Module.AddPoint(points, id * 3.0 - 1.0, id * 3.0 - 1.0, 0, id);
	}

	/// <summary>
	/// Assumes the plot spans x from 50 to width - 10 and y from height - 40 up to 10. On a 400 x
	/// 300 chart, (5,5) maps to 50 + 0.5 * 340 = 220 across and 260 - 125 = 135 down.
	/// </summary>
	private Point Pixel(double x, double y, double xMax = 10.0)
	{
		Size size = DundasChart.ClientSize;
		return new Point(50 + (int)(x / xMax * (size.Width - 60)), size.Height - 40 - (int)(y / 10.0 * (size.Height - 50)));
	}

	/// <summary>
	/// Calls the handlers directly with no move in between, so a drag is just a press at one point
	/// and a release at the other.
	/// </summary>
	private void Drag(Point from, Point to)
	{
		MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
		MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
		down.Invoke(DundasChart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0) });
		up.Invoke(DundasChart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0) });
	}

	/// <summary>
	/// 17 and 16 are the Ctrl and Shift virtual keys; bit 0x80 marks a key as down. The table is
	/// static, so every key held must be released again.
	/// </summary>
	private static void Hold(int virtualKey, bool down)
	{
		Type x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
		object keyboard = x11.GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		byte[] keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard);
		keys[virtualKey] = down ? (byte)0x80 : (byte)0;
	}

	[Fact]
	public void ControlShowsCaptionOnlyWhenSetAndLaysOutOnResize()
	{
		Assert.False(Child(112).Visible);
		Assert.Equal(new Rectangle(0, 0, 400, 300), DundasChart.Bounds);
		Module.SetCaption(ctrl, Ansi("Melting points"));
		Module.ChartRefresh(chart);
		ATL.CString caption;
		Module.GetChartCaption(chart, &caption);
		Assert.Equal("Melting points", Text(&caption));
		Assert.True(Child(112).Visible);
		Assert.Equal("Melting points", Child(112).Text);
		// After resizing to 300 x 200, the chart sits below the 24-pixel caption row.
		Module.FromHwnd(ctrl->m_hWnd).Size = new Size(300, 200);
		Assert.Equal(new Rectangle(0, 24, 300, 176), DundasChart.Bounds);
		// An empty caption removes the row, so the chart fills the control again.
		Module.SetCaption(ctrl, Ansi(""));
		Module.ChartRefresh(chart);
		Assert.False(Child(112).Visible);
		Assert.Equal(new Rectangle(0, 0, 300, 200), DundasChart.Bounds);
	}

	[Fact]
	public void PointsAreAddedReadChangedRemovedAndCleared()
	{
		// Position 0 appends, 1 inserts first and 9 is out of range and appends, which gives the
		// order 20, 10, 30.
		CChartPoint* last = Module.AddPoint(points, 1.0, 2.0, 0, 10);
		Module.AddPoint(points, 3.0, 4.0, 1, 20);
		Module.AddPoint(points, 5.0, 6.0, 9, 30);
		Assert.Equal(new[] { 20, 10, 30 }, new[] { 1, 2, 3 }.Select(i => Module.GetPointId(Module.GetPoint(points, i))));
		// Positions 0 and 4 are outside 1..3, so tt gives null and each wrapper holds 0.
		Assert.True(Module.GetPoint(points, 0)->m_chartPoint == 0 && Module.GetPoint(points, 4)->m_chartPoint == 0);
		Module.SetPointX(last, 7.0);
		Module.SetPointY(last, 8.0);
		Module.SetPointColor(last, 0x0000ffu);
		Assert.Equal(7.0, Module.GetPointX(Module.GetPoint(points, 2)));
		Assert.Equal(8.0, Module.GetPointY(Module.GetPoint(points, 2)));
		Assert.Equal(0x0000ffu, Module.GetPointColor(Module.GetPoint(points, 2)));
		// Hiding a scatter point takes it out of the display series, leaving 2 of 3.
		Module.SetPointVisible(last, 0);
		Assert.Equal(0, Module.IsPointVisible(last));
		Assert.Equal(2, Module.uc((al*)((byte*)Series + 60)).Points.Count);
		Module.SetPointSelected(Module.GetPoint(points, 1), 1);
		Assert.Equal(1, Module.IsPointSelected(Module.GetPoint(points, 1)));
		ATL.CString name;
		Module.GetPointsName(points, &name);
		Assert.Equal("Points", Text(&name));
		Module.SetPointsXValueType(points, (int)ChartValueTypes.Double);
		Assert.Equal((int)ChartValueTypes.Double, Module.GetPointsXValueType(points));
		Module.ri(Series, 0x00ff00u);
		Assert.Equal(0x00ff00u, Module.rh(Series));
		// Removing position 1 drops id 20.
		Module.rs(Series, 1);
		Assert.Equal(new[] { 10, 30 }, new[] { 1, 2 }.Select(i => Module.GetPointId(Module.GetPoint(points, i))));
		Module.ClearPoints(points);
		Assert.Equal(0, Count);
		Assert.Empty(Module.uc((al*)((byte*)Series + 60)).Points);
	}

	[Fact]
	public void HistogramCountsFollowAddHideShowAndRemove()
	{
		Module.rk(Series, Ansi("Column"));
		Assert.True(Module.adk(ctrl).AxisY.StartFromZero);
		// Bins [0,2) up to [8,10), one column each.
		Module.SetHistogramBins(points, 0.0, 10.0, 2.0);
		double min, max, size;
		Module.GetHistogramBins(points, &min, &max, &size);
		Assert.Equal(new[] { 0.0, 10.0, 2.0 }, new[] { min, max, size });
		CChartPoint* first = Module.AddPoint(points, 1.0, 0.0, 0, 1);
		Module.AddPoint(points, 1.5, 0.0, 0, 2);
		Module.AddPoint(points, 9.9, 0.0, 0, 3);
		Module.AddPoint(points, 12.0, 0.0, 0, 4);
		// 1.0 and 1.5 fall in bin 0, 9.9 in bin 4, and 12.0 in no bin.
		Assert.Equal(new[] { 2.0, 0, 0, 0, 1 }, new[] { 0, 1, 2, 3, 4 }.Select(Column));
		Module.SetPointVisible(first, 0);
		Assert.Equal(1.0, Column(0));
		Module.SetPointVisible(first, 1);
		Assert.Equal(2.0, Column(0));
		// Removing position 2, id 2 at x 1.5, leaves one count in bin 0.
		Module.rs(Series, 2);
		Assert.Equal(1.0, Column(0));
		// Rebinning to width 1 recounts the remaining points: 1.0 falls in [1,2), while 9.9 and
		// 12.0 lie past 4.
		Module.SetHistogramBins(points, 0.0, 4.0, 1.0);
		Assert.Equal(new[] { 0.0, 1, 0, 0 }, new[] { 0, 1, 2, 3 }.Select(Column));
	}

	[Fact]
	public void HistogramBinsAreNaNWithoutRangeAndAfterClear()
	{
		double min, max, size;
		// A NaN width builds no bins, so every value reads back as NaN.
		Module.SetHistogramBins(points, double.NaN, double.NaN, double.NaN);
		Module.GetHistogramBins(points, &min, &max, &size);
		Assert.True(double.IsNaN(min) && double.IsNaN(max) && double.IsNaN(size));
		Module.rk(Series, Ansi("Column"));
		Module.SetHistogramBins(points, 0.0, 4.0, 1.0);
		Module.AddPoint(points, 0.5, 0.0, 0, 1);
		Module.ClearPoints(points);
		Module.GetHistogramBins(points, &min, &max, &size);
		Assert.True(double.IsNaN(min) && double.IsNaN(max) && double.IsNaN(size));
		Assert.Empty(Module.uc((al*)((byte*)Series + 60)).Points);
	}

	[Fact]
	public void AxesKeepScaleZoomAndLabel()
	{
		Module.SetLogarithmic(xAxis, 1);
		Module.SetLogBase(xAxis, 2.0);
		Module.SetMinimum(yAxis, -1.0);
		Module.SetMaximum(yAxis, 5.0);
		Module.SetZoomEnabled(yAxis, 1);
		Module.adk(ctrl).AxisX.Title = "Mass";
		ATL.CString label;
		Module.GetAxisLabel(xAxis, &label);
		Assert.Equal("Mass", Text(&label));
		Assert.Equal(new object[] { 1, 2.0, 0, -1.0, 5.0, 1, 0 }, new object[] { Module.IsLogarithmic(xAxis), Module.GetLogBase(xAxis), Module.IsLogarithmic(yAxis), Module.GetMinimum(yAxis), Module.GetMaximum(yAxis), Module.IsZoomEnabled(yAxis), Module.IsZoomEnabled(xAxis) });
		Assert.True(Module.adk(ctrl).AxisX.Logarithmic && Module.adk(ctrl).AxisY.View.Zoomable);
	}

	[Fact]
	public void ClickSelectsOnePointAndDragSelectsRectangle()
	{
		ThreePoints();
		// A click on the middle point selects it alone; the click on empty space at (1,9) then
		// clears everything.
		Drag(Pixel(5.0, 5.0), Pixel(5.0, 5.0));
		Assert.Equal(new[] { false, true, false }, new[] { 1, 2, 3 }.Select(Selected));
		Drag(Pixel(1.0, 9.0), Pixel(1.0, 9.0));
		Assert.Equal(new[] { false, false, false }, new[] { 1, 2, 3 }.Select(Selected));
		// The rectangle from (1,1) to (6,6) contains (2,2) and (5,5), but not (8,8).
		Drag(Pixel(1.0, 1.0), Pixel(6.0, 6.0));
		Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(Selected));
	}

	[Fact]
	public void CtrlAndShiftExtendTheSelection()
	{
		ThreePoints();
		Drag(Pixel(2.0, 2.0), Pixel(2.0, 2.0));
		// The keys are released in finally so that a failing drag cannot leave Ctrl or Shift held
		// for later tests.
		try
		{
			Hold(17, true);
			Drag(Pixel(5.0, 5.0), Pixel(5.0, 5.0));
			Hold(17, false);
			Hold(16, true);
			Drag(Pixel(7.0, 7.0), Pixel(9.0, 9.0));
		}
		finally
		{
			Hold(16, false);
			Hold(17, false);
		}
		Assert.Equal(new[] { true, true, true }, new[] { 1, 2, 3 }.Select(Selected));
		// A plain click replaces the whole selection with the third point.
		Drag(Pixel(8.0, 8.0), Pixel(8.0, 8.0));
		Assert.Equal(new[] { false, false, true }, new[] { 1, 2, 3 }.Select(Selected));
	}

	[Fact]
	public void LogAxisSelectionIsConvertedWithTheLogBase()
	{
		// On a base-2 axis from 1 to 1024, Pixel's 0..10 range is in exponents.
		Module.SetLogarithmic(xAxis, 1);
		Module.SetLogBase(xAxis, 2.0);
		Module.SetMinimum(xAxis, 1.0);
		Module.SetMaximum(xAxis, 1024.0);
		Module.SetMinimum(yAxis, 0.0);
		Module.SetMaximum(yAxis, 10.0);
		Module.AddPoint(points, 2.0, 5.0, 0, 1);
		Module.AddPoint(points, 32.0, 5.0, 0, 2);
		Module.AddPoint(points, 512.0, 5.0, 0, 3);
		// The drag covers 2^0.5 to 2^6, about 1.41 to 64, so X values 2 and 32 are inside and 512
		// (2^9) is not.
		Drag(Pixel(0.5, 1.0), Pixel(6.0, 9.0));
		Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(Selected));
	}

	[Fact]
	public void ZoomSnapsToWholeUnitsAndResetZoomButtonUndoesIt()
	{
		Axes(10.0);
		Module.AddPoint(points, 2.0, 2.0, 0, 1);
		Module.SetZoomEnabled(xAxis, 1);
		Module.SetZoomEnabled(yAxis, 1);
		// With zoom on, the 1.3 to 4.6 drag becomes view position 1 and size 4, and selects
		// nothing.
		Drag(Pixel(1.3, 1.3), Pixel(4.6, 4.6));
		Axis axis = Module.adk(ctrl).AxisX;
		Assert.Equal(new[] { 1.0, 4.0 }, new[] { axis.View.Position, axis.View.Size });
		Assert.Equal(0, Module.IsPointSelected(Module.GetPoint(points, 1)));
		Assert.Equal(1, ctrl->m_bZoomed);
		Assert.True(Child(200).Visible);
		((Button)Child(200)).PerformClick();
		Assert.Equal(0, ctrl->m_bZoomed);
		Assert.False(Child(200).Visible);
		Assert.True(double.IsNaN(axis.View.Size));
	}

	[Fact]
	public void CopyPutsTheChartOnTheClipboard()
	{
		Module.AddPoint(points, 2.0, 2.0, 0, 1);
		Clipboard.Clear();
		Module.ChartCopyToClipboard(chart);
		Assert.True(Clipboard.ContainsImage());
	}

	/// <summary>
	/// Paints the chart into a bitmap, then opens page setup, print and preview, with a timer
	/// closing each dialog.
	/// </summary>
	[Fact]
	public void PrintingPaintsAndOpensItsDialogs()
	{
		Axes(10.0);
		Module.AddPoint(points, 5.0, 5.0, 0, 1);
		Module.SetPointColor(Module.GetPoint(points, 1), 0x0000ffu);
		using (Bitmap page = new Bitmap(410, 310))
		{
			using (Graphics graphics = Graphics.FromImage(page))
			{
				IntPtr hdc = graphics.GetHdc();
				Module.PaintChartForPrint(ctrl, (int*)hdc, 5, 5, 305, 405);
				graphics.ReleaseHdc(hdc);
			}
			// OLE colour 0x0000ff is red, and this pixel is where Pixel(5,5) falls on a 400 x 300
			// plot, shifted by the 5-pixel origin.
			Assert.Equal(Color.Red.ToArgb(), page.GetPixel(5 + 50 + 170, 5 + 260 - 125).ToArgb());
		}
		List<string> opened = new List<string>();
		// Every 200 ms, every form except the host is recorded and closed, so each modal dialog
		// call can return.
		Timer closer = new Timer { Interval = 200 };
		closer.Tick += (sender, e) =>
		{
			foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
				if (form != host)
				{
					opened.Add(form.GetType().Name);
					form.Close();
				}
		};
		closer.Start();
		Module.ChartPageSetup(chart);
		Module.ChartPrint(chart);
		Module.ChartPrintPreview(chart);
		closer.Stop();
		Assert.Contains("PrintPreviewDialog", opened);
		Assert.True(opened.Count >= 3);
	}

	[Fact]
	public void RemoveAllFiltersEmptiesTheFilters()
	{
		ChartFilters* filters = Module.GetFilters(ctrl);
		// Two blocks are inserted at positions 0 and 1 through vw, the same routine the bin and
		// point vectors use.
		Module.vw((std.ab*)((byte*)filters + 32), 0u, (int)Module.@new(32u));
		Module.vw((std.ab*)((byte*)filters + 32), 1u, (int)Module.@new(32u));
		Assert.Equal(2, Module.GetItemCount((VectorContainer*)filters));
		Module.RemoveAllFilters(Module.ConstructChartFilters((CChartFilters*)Module.@new(4u), filters));
		Assert.Equal(0, Module.GetItemCount((VectorContainer*)filters));
	}

	[Fact]
	public void RemovingAYColumnShiftsTheLaterColumns()
	{
		Module.AddPoint(points, 1.0, 2.0, 0, 1);
		// One point already yields 31 from qe.
		Assert.Equal(31, Module.qe(Series));
		Module.rw(Series, 1);
		Assert.Equal(2.0, Module.GetPointY(Module.GetPoint(points, 1)));
		// Removing column 0 shifts the NaN-filled column 1 into Y, which is NaN.
		Module.rw(Series, 0);
		Assert.True(double.IsNaN(Module.GetPointY(Module.GetPoint(points, 1))));
	}

	[Fact]
	public void BrushingMakesADisplayPointCurrentAndSelected()
	{
		Module.AddPoint(points, 1.0, 1.0, 0, 1);
		CChartPoint* second = Module.AddPoint(points, 2.0, 2.0, 0, 2);
		DataPoint displayPt = Module.ux((ao*)(second->m_chartPoint + 36));
		Assert.False(Module.sa(Series, displayPt));
		// ru makes this display point current and selects it; the first point stays unselected.
		Module.ru(Series, displayPt);
		Assert.True(Module.sa(Series, displayPt));
		Assert.Equal(1, Module.IsPointSelected(second));
		Assert.Equal(0, Module.IsPointSelected(Module.GetPoint(points, 1)));
	}

	[Fact]
	public void RemovingAPointKeepsTheSelectedIndexOnItsPoint()
	{
		for (int id = 1; id <= 4; id++)
			Module.AddPoint(points, id, id, 0, id);
		DataPoint third = Module.ux((ao*)(Module.GetPoint(points, 3)->m_chartPoint + 36));
		// The third point becomes current before any removals.
		Module.ru(Series, third);
		// Removing position 1 and then position 3, the old fourth point, keeps the current index
		// on the third point.
		Module.rs(Series, 1);
		Assert.True(Module.sa(Series, third));
		Module.rs(Series, 3);
		Assert.True(Module.sa(Series, third));
		// Removing the current point itself resets the index to -1.
		Module.rs(Series, 2);
		Assert.Equal(-1, *(int*)((byte*)Series + 64));
	}

	[Fact]
	public void MessageWindowShowsItsTextWithNothingSelected()
	{
		// The text must appear whole in the edit control, with nothing selected.
		MessageTextWnd* window = Module.CreateMessageTextWnd(Ansi("First line\r\nSecond line"));
		TextBox edit = (TextBox)Module.FromHwnd(((CWnd*)((byte*)window + 120))->m_hWnd);
		Assert.Equal("First line\r\nSecond line", edit.Text);
		Assert.True(edit.Visible);
		Assert.Equal(0, edit.SelectionLength);
		edit.FindForm().Close();
	}
}
