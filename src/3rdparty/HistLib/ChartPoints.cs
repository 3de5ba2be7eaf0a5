/*
 * Keeps a native list of chart points in step with a Dundas chart, in either a scatter mode or a
 * histogram mode, chosen by whether the display series is a "Column" chart. Each ChartPoint is a
 * 52-byte block that points back to its owning ChartPoints block and holds its DataPoint. The
 * owner keeps the point pointers in a vector at offset 32, a source series at 56 and the display
 * series at 60. In scatter mode, visible DataPoints sit directly in the display series. In
 * histogram mode, the display series holds one column per Bin, built by qw, and rc raises or
 * lowers a column's count as points are added, shown or hidden. Selection is a flag at offset 48
 * of each point plus a current display index at offset 64 of the owner, where -1 means none.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

/// <summary>
/// Opaque block reached only by byte offsets: point vector at 32, owning control at 48, source
/// series at 56, display series at 60, current display index at 64, bin vector at 68 and the bin
/// width as a double at 88.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 96)] internal struct ChartPoints { }
/// <summary>
/// Opaque block: owner pointer at 32, DataPoint holder at 36, id at 40, visible flag at 44,
/// selected flag at 48.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 52)] internal struct ChartPoint { }
/// <summary>
/// Lower bound double at 0 and upper bound double at 8; a value x belongs to the bin when low &lt;=
/// x &lt; high.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct Bin { }
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct aj { }
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct VectorContainer { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct al { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ao { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ap { }

internal unsafe partial class Module
{
	/// <summary>
	/// Used as the empty value: it fills unused Y slots of new points, is reported as the bin
	/// bounds when there are no bins, and is the initial bin width.
	/// </summary>
	public static double fc = double.NaN;

	/// <summary>
	/// Every mode switch below goes through this test; any other chart type on the display series
	/// means scatter mode.
	/// </summary>
	public static bool qf(ChartPoints* b)
	{
		return Module.uc((al*)((nint)b + 60)).ChartType == "Column";
	}

	/// <summary>
	/// The vector at 68 keeps its begin pointer at +4, and each entry is a 4-byte Bin pointer;
	/// there is no range check, so callers must pass 0 &lt;= index &lt; bin count.
	/// </summary>
	public static Bin* qs(ChartPoints* b, int index)
	{
		checked
		{
			return (Bin*)(*(int*)(*(int*)((nint)b + 68 + 4) + index * 4));
		}
	}

	/// <summary>
	/// One-based: index 1 reads slot 0 of the vector at offset 32, and anything outside
	/// 1..Module.tr(b) returns null rather than reading memory.
	/// </summary>
	public static ChartPoint* tt(aj* b, int index)
	{
		checked
		{
			if (index < 1 || index > Module.tr(b))
			{
				return null;
			}
			return (ChartPoint*)(*(int*)(*(int*)((nint)b + 32 + 4) + (index - 1) * 4));
		}
	}

	/// <summary>
	/// Every point is deleted while the vector entries can still be read; only then is the vector
	/// passed to ue.
	/// </summary>
	public static void tq(aj* b)
	{
		int count = Module.tr(b);
		for (int index = 1; index <= count; index++)
		{
			Module.delete(Module.tt(b, index));
		}
		Module.ue((std.ab*)((nint)b + 32));
	}

	/// <summary>
	/// Removes the point at a one-based index from the pointer vector only, leaving both series
	/// untouched; an out-of-range index yields null from tt, and nothing happens.
	/// </summary>
	public static void ts(aj* b, int index)
	{
		ChartPoint* item = Module.tt(b, index);
		checked
		{
			if (item != null)
			{
				// The address of the final slot becomes the new end. For example, with three
				// entries and index 1, slots 1 and 2 move down to 0 and 1, and the end drops by 4
				// bytes.
				int last = *(int*)((nint)b + 32 + 8) - 4;
				for (int slot = *(int*)((nint)b + 32 + 4) + (index - 1) * 4; slot < last; slot += 4)
				{
					*(int*)slot = *(int*)(slot + 4);
				}
				*(int*)((nint)b + 32 + 8) = last;
				Module.delete(item);
			}
		}
	}

	/// <summary>
	/// Inserts a 4-byte item at a zero-based position in a vector laid out as begin at +4, end at
	/// +8 and capacity end at +12. Position must not exceed the current count, and this is not
	/// checked.
	/// </summary>
	public static void vw(std.ab* b, uint position, int item)
	{
		// The count is taken before any regrowth, so the copy and the shift below both use the old
		// element count.
		uint count = Module.uh(b);
		checked
		{
			int first = *(int*)((nint)b + 4);
			if (first == 0 || *(int*)((nint)b + 8) == *(int*)((nint)b + 12))
			{
				// Growth runs when there is no storage yet or end equals capacity end; vz receives
				// count * 2 + 4, for example 10 for three entries, and the old entries are then
				// copied across before the old buffer is deleted.
				Module.vz((std.ae*)b, count * 2u + 4u);
				Module.aar((uint)first, first + (int)(count * 4u), (uint)(*(int*)((nint)b + 4)), default(std._Scalar_ptr_iterator_tag));
				Module.delete((uint)first);
			}
			// The begin pointer is read again here because the growth step may have replaced it.
			int at = *(int*)((nint)b + 4) + (int)(position * 4u);
			for (int slot = *(int*)((nint)b + 4) + (int)(count * 4u); slot > at; slot -= 4)
			{
				*(int*)slot = *(int*)(slot - 4);
			}
			*(int*)at = item;
			*(int*)((nint)b + 8) = *(int*)((nint)b + 4) + (int)((count + 1u) * 4u);
		}
	}

	/// <summary>
	/// Allocates the point, shares one DataPoint between the point and the series, and keeps the
	/// source series and the pointer vector at the same position. Only Y slot 0 holds y; the other
	/// 31 slots start as NaN.
	/// </summary>
	public static ChartPoint* rp(ChartPoints* b, double x, double y, int insertAt, int id)
	{
		ChartPoint* point = (ChartPoint*)Module.@new(52u);
		double[] yValues = new double[32];
		checked
		{
			for (int slot = 1; slot < 32; slot++)
			{
				yValues[slot] = Module.fc;
			}
			yValues[0] = y;
			Dundas.Charting.WinControl.DataPoint dataPoint = new Dundas.Charting.WinControl.DataPoint(x, yValues);
			*(int*)((nint)point + 32) = (int)b;
			Module.uw(Module.uu((ao*)((nint)point + 36)), dataPoint);
			*(int*)((nint)point + 40) = id;
			*(int*)((nint)point + 44) = 1;
			int count = Module.tr((aj*)b);
			// An insert position outside 1..count appends. With two points, insertAt 0 or 9 both
			// become 3, while 1 puts the new point first.
			if (insertAt < 1 || insertAt > count)
			{
				insertAt = count + 1;
			}
			Module.uc((al*)((nint)b + 56)).Points.Insert(insertAt - 1, dataPoint);
			Module.vw((std.ab*)((nint)b + 32), (uint)(insertAt - 1), (int)point);
			// rc runs only after the visible flag at 44 is set to 1, because rc ignores points
			// whose flag is zero.
			if (Module.qf(b))
			{
				Module.rc(b, dataPoint, true);
			}
			else
			{
				Module.uc((al*)((nint)b + 60)).Points.Add(dataPoint);
			}
			return point;
		}
	}

	/// <summary>
	/// Adds or removes one count from the histogram column whose bin holds the point's X. It does
	/// nothing in scatter mode, for an unknown or hidden point, or when X lies in no bin. Column
	/// index equals bin index because qw adds one column per bin in order. Example: with bins of
	/// width 2 from 0, X 1.5 changes column 0, while X 12 with bins ending at 10 changes nothing.
	/// </summary>
	public static void rc(ChartPoints* b, Dundas.Charting.WinControl.DataPoint dataPoint, bool add)
	{
		if (!Module.qf(b))
		{
			return;
		}
		ChartPoint* point = Module.qv(b, dataPoint);
		if (point == null || !Module.sm(point))
		{
			return;
		}
		double x = dataPoint.XValue;
		int count = (int)Module.uh((std.ab*)((nint)b + 68));
		for (int index = 0; index < count; index++)
		{
			Bin* bin = Module.qs(b, index);
			if (*(double*)bin <= x && x < *(double*)((nint)bin + 8))
			{
				Module.uc((al*)((nint)b + 60)).Points[index].YValues[0] += add ? 1.0 : -1.0;
				break;
			}
		}
	}

	/// <summary>
	/// Rebuilds bins from min in steps of the width stored at 88, for as long as the lower bound is
	/// below max, so the last bin may run past max. Example: min 0, max 10, width 3 gives [0,3),
	/// [3,6), [6,9) and [9,12). A zero or NaN width makes no bins. Each bin gets a zero-height
	/// column at its centre, and the X axis is then set to min..max.
	/// </summary>
	public static void qw(ChartPoints* b, double min, double max)
	{
		Module.rq(b);
		double size = *(double*)((nint)b + 88);
		checked
		{
			for (int index = 0; size > 0.0 && min + index * size < max; index++)
			{
				Bin* bin = Module.qx((Bin*)Module.@new(32u));
				*(double*)bin = min + index * size;
				*(double*)((nint)bin + 8) = min + (index + 1) * size;
				Module.vw((std.ab*)((nint)b + 68), (uint)index, (int)bin);
				Module.uc((al*)((nint)b + 60)).Points.Add(new Dundas.Charting.WinControl.DataPoint(min + (index + 0.5) * size, new double[1]));
			}
			// The owning control pointer at offset 48 leads to the chart area whose X axis is set.
			Dundas.Charting.WinControl.Axis axisX = Module.adk((CChartCtrl*)(*(int*)((nint)b + 48))).AxisX;
			axisX.Minimum = min;
			axisX.Maximum = max;
		}
	}

	/// <summary>
	/// Each bin is passed to qz before the bin vector itself goes to ue.
	/// </summary>
	public static void qy(ChartPoints* b)
	{
		int count = (int)Module.uh((std.ab*)((nint)b + 68));
		for (int index = 0; index < count; index++)
		{
			Module.qz(Module.qs(b, index), 1u);
		}
		Module.ue((std.ab*)((nint)b + 68));
	}

	/// <summary>
	/// Reports the low bound of the first bin, the high bound of the last bin and the stored width.
	/// For example, after qw(0, 10) with width 2 this gives 0, 10 and 2; with no bins both bounds
	/// are NaN.
	/// </summary>
	public static void rf(ChartPoints* b, double* binMin, double* binMax, double* binSize)
	{
		int count = (int)Module.uh((std.ab*)((nint)b + 68));
		*binMin = count == 0 ? Module.fc : *(double*)Module.qs(b, 0);
		*binMax = count == 0 ? Module.fc : *(double*)((nint)Module.qs(b, count - 1) + 8);
		*binSize = *(double*)((nint)b + 88);
	}

	public static void rj(ChartPoints* b, ATL.CString* pRetVal)
	{
		Module.aqy(pRetVal, Module.uc((al*)((nint)b + 60)).Name);
	}

	/// <summary>
	/// In histogram mode the column's index doubles as the bin index, and every visible point whose
	/// X falls in that bin gets its flag. In scatter mode only the matching point does. Deselecting
	/// leaves the current index at 64 unchanged.
	/// </summary>
	public static void sb(ChartPoints* b, Dundas.Charting.WinControl.DataPoint displayPt, bool select)
	{
		int index = Module.uc((al*)((nint)b + 60)).Points.IndexOf(displayPt);
		displayPt.BorderColor = select ? SystemColors.Highlight : Color.Empty;
		if (Module.qf(b))
		{
			Bin* bin = Module.qs(b, index);
			int count = Module.tr((aj*)b);
			for (int position = 1; position <= count; position++)
			{
				ChartPoint* point = Module.tt((aj*)b, position);
				double x = Module.so(point);
				if (Module.sm(point) && *(double*)bin <= x && x < *(double*)((nint)bin + 8))
				{
					*(int*)((nint)point + 48) = select ? 1 : 0;
				}
			}
		}
		else
		{
			*(int*)((nint)Module.qv(b, displayPt) + 48) = select ? 1 : 0;
		}
		if (select)
		{
			*(int*)((nint)b + 64) = index;
		}
	}

	/// <summary>
	/// Clears every display border and every point's selected flag, and marks no display point as
	/// current.
	/// </summary>
	public static void rt(ChartPoints* b)
	{
		foreach (Dundas.Charting.WinControl.DataPoint displayPt in Module.uc((al*)((nint)b + 60)).Points)
		{
			displayPt.BorderColor = Color.Empty;
		}
		int count = Module.tr((aj*)b);
		for (int position = 1; position <= count; position++)
		{
			*(int*)((nint)Module.tt((aj*)b, position) + 48) = 0;
		}
		*(int*)((nint)b + 64) = -1;
	}

	/// <summary>
	/// When rx returns false, the earlier selection is cleared first; otherwise the hit point is
	/// added to it. A hit that is not a data point of the display series only resets the current
	/// index.
	/// </summary>
	public static void ry(ChartPoints* b, Dundas.Charting.WinControl.HitTestResult hit)
	{
		if (!Module.rx())
		{
			Module.rt(b);
		}
		Dundas.Charting.WinControl.Series display = Module.uc((al*)((nint)b + 60));
		if (hit.ChartElementType == Dundas.Charting.WinControl.ChartElementType.DataPoint && hit.Series == display)
		{
			Module.sb(b, display.Points[hit.PointIndex], true);
		}
		else
		{
			*(int*)((nint)b + 64) = -1;
		}
	}

	/// <summary>
	/// This only ever selects and never deselects points outside the rectangle. The current index
	/// ends on the last point selected.
	/// </summary>
	public static void rz(ChartPoints* b, double xMin, double xMax, double yMin, double yMax)
	{
		if (!Module.rx())
		{
			Module.rt(b);
		}
		Dundas.Charting.WinControl.DataPointCollection points = Module.uc((al*)((nint)b + 60)).Points;
		bool histogram = Module.qf(b);
		for (int index = 0; index < points.Count; index++)
		{
			Dundas.Charting.WinControl.DataPoint displayPt = points[index];
			bool inside;
			if (histogram)
			{
				Bin* bin = Module.qs(b, index);
				// A column counts as inside when its bin overlaps the X range. For example, bin
				// [2,4) is inside for xMin 3.5 and xMax 5, but not for xMin 4.
				inside = *(double*)bin <= xMax && xMin < *(double*)((nint)bin + 8);
			}
			else
			{
				// Scatter points must lie within both ranges, with all four bounds inclusive.
				inside = xMin <= displayPt.XValue && displayPt.XValue <= xMax && yMin <= displayPt.YValues[0] && displayPt.YValues[0] <= yMax;
			}
			if (inside)
			{
				Module.sb(b, displayPt, true);
			}
		}
	}

	public static void sj(ChartPoint* b, uint newVal)
	{
		// newVal is an OLE colour, so 0x0000ff gives red; the colour is applied to both fill and
		// border.
		Color color = ColorTranslator.FromOle((int)newVal);
		Dundas.Charting.WinControl.DataPoint dataPoint = Module.ux((ao*)((nint)b + 36));
		dataPoint.Color = color;
		dataPoint.BorderColor = color;
	}

	/// <summary>
	/// Reads the visible flag at offset 44; sm below reads the same flag.
	/// </summary>
	public static bool sk(ChartPoint* b)
	{
		return *(int*)((nint)b + 44) != 0;
	}

	public static bool sm(ChartPoint* b)
	{
		return *(int*)((nint)b + 44) != 0;
	}

	/// <summary>
	/// Does nothing when the flag already matches. When a histogram point is hidden, rc must run
	/// while the flag is still set, and when it is shown, rc must run after the flag is set,
	/// because rc skips hidden points. In scatter mode, visibility means membership of the display
	/// series.
	/// </summary>
	public static void sl(ChartPoint* b, bool newVal)
	{
		ChartPoints* owner = (ChartPoints*)(*(int*)((nint)b + 32));
		Dundas.Charting.WinControl.DataPoint dataPoint = Module.ux((ao*)((nint)b + 36));
		bool histogram = Module.qf(owner);
		if (Module.sk(b) != newVal)
		{
			if (histogram && !newVal)
			{
				Module.rc(owner, dataPoint, false);
			}
			*(int*)((nint)b + 44) = newVal ? 1 : 0;
			if (histogram && newVal)
			{
				Module.rc(owner, dataPoint, true);
			}
			else if (!histogram && newVal)
			{
				Module.uc((al*)((nint)owner + 60)).Points.Add(dataPoint);
			}
			else if (!histogram)
			{
				Module.uc((al*)((nint)owner + 60)).Points.Remove(dataPoint);
			}
		}
	}

	public static bool ta(ChartPoint* b)
	{
		return *(int*)((nint)b + 48) != 0;
	}

	/// <summary>
	/// In histogram mode only the flag changes; in scatter mode a visible point also gets its
	/// border and the current index updated through sb.
	/// </summary>
	public static void tb(ChartPoint* b, bool newVal)
	{
		ChartPoints* owner = (ChartPoints*)(*(int*)((nint)b + 32));
		*(int*)((nint)b + 48) = newVal ? 1 : 0;
		if (!Module.qf(owner) && Module.sk(b))
		{
			Module.sb(owner, Module.ux((ao*)((nint)b + 36)), newVal);
		}
	}
}
