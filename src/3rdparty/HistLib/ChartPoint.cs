/*
 * Accessors and helpers that work on raw native object layouts and reach managed chart objects
 * through GCHandle values stored as 32-bit integers at fixed offsets. A ChartPoints block keeps a
 * chart control pointer at +48, a statistics pointer at +52, handles at +56 and +60 whose targets
 * are used as series, a selected index at +64, an array at +68 and an interval size at +88. A
 * ChartPoint keeps its data point handle at +36. The methods on these blocks read or write series,
 * axis and point properties, and they keep the selected index in step when points are removed. The
 * remaining methods manage growable arrays of 4-byte elements laid out as first, last and end
 * pointers, and handle wrappers that must be allocated before their target is set or read.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

internal unsafe partial class Module
{
	public static sbyte* pz(std.logic_error* b)
	{
		checked
		{
			// Reads the object at offset 12 of the logic_error and passes its address to aqq,
			// whose result is returned unchanged.
			return Module.aqq((std.m*)((nint)b + 12));
		}
	}

	/// <summary>
	/// Always returns 31, which is also the highest Y slot that rw shifts through.
	/// </summary>
	public static int qe(ChartPoints* b)
	{
		return 31;
	}

	public static void qt(ChartPoints* b)
	{
		Module.aqs((CCmdTarget*)b);
	}

	/// <summary>
	/// Gives the 1-based position of pDundasPt in the series behind the handle at +56. IndexOf
	/// returns -1 for an absent point, so the result is 0 when the point is not found, and 3 for a
	/// point at index 2.
	/// </summary>
	public static int qu(ChartPoints* b, Dundas.Charting.WinControl.DataPoint pDundasPt)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 56));
			GCHandle handle = (GCHandle)handleValue;
			return unchecked(((Dundas.Charting.WinControl.Series)handle.Target).Points.IndexOf(pDundasPt) + 1);
		}
	}

	/// <summary>
	/// Maps a data point back to its native entry. A position of 0 from qu means the point is not
	/// in the series, so null is returned and tt is never called. Any other position is passed to
	/// tt as it is.
	/// </summary>
	public static ChartPoint* qv(ChartPoints* b, Dundas.Charting.WinControl.DataPoint pDundasPt)
	{
		int position = Module.qu(b, pDundasPt);
		checked
		{
			if (position == 0)
			{
				return null;
			}
			return Module.tt((aj*)b, position);
		}
	}

	/// <summary>
	/// Starts an empty array triple at +20 with first, last and end all zero. ra and the counting
	/// helpers treat this state as holding no buffer.
	/// </summary>
	public static Bin* qx(Bin* b)
	{
		*(int*)((nint)b + 20) = 0;
		*(int*)((nint)b + 24) = 0;
		*(int*)((nint)b + 28) = 0;
		return b;
	}

	/// <summary>
	/// Releases the buffer at +20 through ra. When bit 0 of e is set, it also deletes the Bin
	/// itself. b is returned in either case.
	/// </summary>
	public static void* qz(Bin* b, uint e)
	{
		Module.ra(b);
		checked
		{
			if ((e & 1u) != 0u)
			{
				Module.delete(b);
			}
			return b;
		}
	}

	/// <summary>
	/// The buffer is freed only when the first pointer is non-zero. All three pointers are then
	/// zeroed, so a second call deletes nothing.
	/// </summary>
	public static void ra(Bin* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 20)));
		if (first != 0u)
		{
			Module.delete(first);
		}
		*(int*)((nint)b + 20) = 0;
		*(int*)((nint)b + 24) = 0;
		*(int*)((nint)b + 28) = 0;
	}

	/// <summary>
	/// Passes every point of the series at +56 to rc with true, in index order. The count is read
	/// once, so the loop covers only the points present when it starts.
	/// </summary>
	public static void rd(ChartPoints* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 56));
			GCHandle handle = (GCHandle)handleValue;
			Dundas.Charting.WinControl.DataPointCollection points = ((Dundas.Charting.WinControl.Series)handle.Target).Points;
			int count = points.Count;
			int index = 0;
			if (index < count)
			{
				do
				{
					Dundas.Charting.WinControl.DataPoint dataPoint = points[index];
					Module.rc(b, dataPoint, true);
					index = unchecked(index + 1);
				}
				while (index < count);
			}
		}
	}

	/// <summary>
	/// Applies a new X range and interval size to the chart's X axis, replacing NaN values with 0.
	/// The offset is 0 unless both newMin and the axis Minimum are numbers; for example, newMin 10
	/// with Minimum 4 gives IntervalOffset 6. newSize is stored at +88 before it is checked, so the
	/// stored value keeps NaN while the axis receives 0.
	/// </summary>
	public static void rg(ChartPoints* b, double newMin, double newMax, double newSize)
	{
		Dundas.Charting.WinControl.Axis axisX = Module.adk((CChartCtrl*)(*(int*)((nint)b + 48))).AxisX;
		double minimum = axisX.Minimum;
		*(double*)((nint)b + 88) = newSize;
		double intervalOffset;
		if (_isnan(newMin) == 0 && _isnan(minimum) == 0)
		{
			intervalOffset = newMin - minimum;
		}
		else
		{
			intervalOffset = 0.0;
		}
		axisX.IntervalOffset = intervalOffset;
		double interval;
		if (_isnan(*(double*)((nint)b + 88)) != 0)
		{
			interval = 0.0;
		}
		else
		{
			interval = *(double*)((nint)b + 88);
		}
		axisX.Interval = interval;
		// qw is called only with a numeric pair; if either bound is NaN, the call is skipped.
		if (_isnan(newMin) == 0 && _isnan(newMax) == 0)
		{
			Module.qw(b, newMin, newMax);
		}
		// The array at +68 keeps its first pointer at +72 and its last pointer at +76. rd runs
		// only when the array holds at least one 4-byte element.
		uint firstBin = checked((uint)(*(int*)((nint)b + 68 + 4)));
		if (firstBin != 0u && unchecked(*(int*)((nint)b + 68 + 8) - (int)firstBin >> 2) != 0)
		{
			Module.rd(b);
		}
	}

	/// <summary>
	/// Returns the color of the handle target at +60 converted to an OLE color value.
	/// </summary>
	public static uint rh(ChartPoints* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 60));
			GCHandle handle = (GCHandle)handleValue;
			Color color = ((Dundas.Charting.WinControl.DataPointAttributes)handle.Target).Color;
			return (uint)ColorTranslator.ToOle(color);
		}
	}

	/// <summary>
	/// Converts the OLE color and assigns it to both Color and BorderColor of the target at +60, so
	/// fill and border match after the call.
	/// </summary>
	public static void ri(ChartPoints* b, uint newVal)
	{
		Color color = ColorTranslator.FromOle((int)newVal);
		checked
		{
			IntPtr colorHandleValue = new IntPtr(*(int*)((nint)b + 60));
			GCHandle colorHandle = (GCHandle)colorHandleValue;
			((Dundas.Charting.WinControl.DataPointAttributes)colorHandle.Target).Color = color;
			IntPtr borderHandleValue = new IntPtr(*(int*)((nint)b + 60));
			GCHandle borderHandle = (GCHandle)borderHandleValue;
			((Dundas.Charting.WinControl.DataPointAttributes)borderHandle.Target).BorderColor = color;
		}
	}

	/// <summary>
	/// new string(sbyte*) reads newVal as a null-terminated ANSI string holding the chart type
	/// name. The Y axis StartFromZero is set to true only when qf returns true.
	/// </summary>
	public static void rk(ChartPoints* b, sbyte* newVal)
	{
		bool startFromZero = false;
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 60));
			GCHandle handle = (GCHandle)handleValue;
			((Dundas.Charting.WinControl.Series)handle.Target).ChartType = new string(newVal);
			Dundas.Charting.WinControl.Axis axisY = Module.adk((CChartCtrl*)(*(int*)((nint)b + 48))).AxisY;
			if (Module.qf(b))
			{
				startFromZero = true;
			}
			axisY.StartFromZero = startFromZero;
		}
	}

	/// <summary>
	/// Returns the X value type of the series at +60 as its ChartValueTypes integer.
	/// </summary>
	public static int rl(ChartPoints* b)
	{
		IntPtr handleValue = new IntPtr(*(int*)((nint)b + 60));
		GCHandle handle = (GCHandle)handleValue;
		return (int)((Dundas.Charting.WinControl.Series)handle.Target).XValueType;
	}

	/// <summary>
	/// The integer is cast straight to ChartValueTypes; C# does not check that it names a defined
	/// member.
	/// </summary>
	public static void rm(ChartPoints* b, int newVal)
	{
		IntPtr handleValue = new IntPtr(*(int*)((nint)b + 60));
		GCHandle handle = (GCHandle)handleValue;
		((Dundas.Charting.WinControl.Series)handle.Target).XValueType = (Dundas.Charting.WinControl.ChartValueTypes)newVal;
	}

	/// <summary>
	/// Returns the Y value type as an integer; ro casts it back in the same way as rm does.
	/// </summary>
	public static int rn(ChartPoints* b)
	{
		IntPtr handleValue = new IntPtr(*(int*)((nint)b + 60));
		GCHandle handle = (GCHandle)handleValue;
		return (int)((Dundas.Charting.WinControl.Series)handle.Target).YValueType;
	}

	public static void ro(ChartPoints* b, int newVal)
	{
		IntPtr handleValue = new IntPtr(*(int*)((nint)b + 60));
		GCHandle handle = (GCHandle)handleValue;
		((Dundas.Charting.WinControl.Series)handle.Target).YValueType = (Dundas.Charting.WinControl.ChartValueTypes)newVal;
	}

	/// <summary>
	/// Clears the points of the series at +60 first, then calls qy.
	/// </summary>
	public static void rq(ChartPoints* b)
	{
		IntPtr handleValue = new IntPtr(*(int*)((nint)b + 60));
		GCHandle handle = (GCHandle)handleValue;
		((Dundas.Charting.WinControl.Series)handle.Target).Points.Clear();
		Module.qy(b);
	}

	/// <summary>
	/// Resets the whole set. First rq runs, then the series at +56 is cleared, tq is called on the
	/// native list and the selection at +64 is set to -1. After that, rg receives fc as min, max
	/// and size, and the statistics object at +52 is passed to aox.
	/// </summary>
	public static void rr(ChartPoints* b)
	{
		Module.rq(b);
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 56));
			GCHandle handle = (GCHandle)handleValue;
			((Dundas.Charting.WinControl.Series)handle.Target).Points.Clear();
			Module.tq((aj*)b);
			*(int*)((nint)b + 64) = -1;
			Module.rg(b, Module.fc, Module.fc, Module.fc);
			Module.aox((ChartStatistics*)(*(int*)((nint)b + 52)));
		}
	}

	/// <summary>
	/// Removes the native point at 1-based position index. Its data point is looked up in the
	/// series at +60 before anything is removed, because IndexOf would give -1 afterwards. When sm
	/// returns true, qf decides whether the point is dropped from that series or passed to rc with
	/// false. The point is then removed from the series at +56, and ts removes the native entry.
	/// </summary>
	public static void rs(ChartPoints* b, int index)
	{
		ChartPoint* point = Module.tt((aj*)b, index);
		bool keepDisplayPoints = Module.qf(b);
		checked
		{
			if (point != null)
			{
				IntPtr pointHandleValue = new IntPtr(*(int*)((nint)point + 36));
				GCHandle pointHandle = (GCHandle)pointHandleValue;
				Dundas.Charting.WinControl.DataPoint displayPt = (Dundas.Charting.WinControl.DataPoint)pointHandle.Target;
				IntPtr displayHandleValue = new IntPtr(*(int*)((nint)b + 60));
				GCHandle displayHandle = (GCHandle)displayHandleValue;
				Dundas.Charting.WinControl.DataPointCollection points = ((Dundas.Charting.WinControl.Series)displayHandle.Target).Points;
				int removedIndex = points.IndexOf(displayPt);
				if (Module.sm(point))
				{
					if (!keepDisplayPoints)
					{
						points.Remove(displayPt);
					}
					else
					{
						Module.rc(b, displayPt, false);
					}
				}
				IntPtr sourceHandleValue = new IntPtr(*(int*)((nint)b + 56));
				GCHandle sourceHandle = (GCHandle)sourceHandleValue;
				((Dundas.Charting.WinControl.Series)sourceHandle.Target).Points.Remove(displayPt);
				Module.ts((aj*)b, index);
				// The selection at +64 is adjusted only when qf returned false. A selection equal
				// to the removed index becomes -1, and a later selection moves down by one:
				// selection 5 with removedIndex 2 becomes 4. Earlier selections stay unchanged.
				if (!keepDisplayPoints)
				{
					int selectedIndex = *(int*)((nint)b + 64);
					if (selectedIndex == removedIndex)
					{
						*(int*)((nint)b + 64) = -1;
					}
					else if (selectedIndex > removedIndex)
					{
						*(int*)((nint)b + 64) = unchecked(selectedIndex - 1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Forwards to sb with true.
	/// </summary>
	public static void ru(ChartPoints* b, Dundas.Charting.WinControl.DataPoint pBrushPt)
	{
		checked
		{
			Module.sb(b, pBrushPt, true);
		}
	}

	/// <summary>
	/// Deletes Y slot nIndex in every point of the series at +56. Slots nIndex+1 to 31 each move
	/// down by one, and slot 31 is filled with fc. With nIndex 29, Y[29] takes Y[30], Y[30] takes
	/// Y[31] and Y[31] takes fc. An nIndex above 31 leaves the points unchanged.
	/// </summary>
	public static void rw(ChartPoints* b, int nIndex)
	{
		IntPtr handleValue = new IntPtr(*(int*)((nint)b + 56));
		GCHandle handle = (GCHandle)handleValue;
		Dundas.Charting.WinControl.DataPointCollection points = ((Dundas.Charting.WinControl.Series)handle.Target).Points;
		int count = points.Count;
		int pointIndex = 0;
		if (0 < count)
		{
			do
			{
				Dundas.Charting.WinControl.DataPoint dataPoint = points[pointIndex];
				int slot = nIndex;
				if (nIndex <= 31)
				{
					do
					{
						double newVal;
						if (slot < 31)
						{
							newVal = dataPoint.YValues[slot + 1];
						}
						else
						{
							newVal = Module.fc;
						}
						dataPoint.YValues[slot] = newVal;
						slot = slot + 1;
					}
					while (slot <= 31);
				}
				pointIndex = pointIndex + 1;
			}
			while (pointIndex < count);
		}
	}

	/// <summary>
	/// 17 and 16 are the Windows virtual-key codes for Control and Shift. GetKeyState sets the
	/// high-order bit of its result while a key is down, and the shift by 8 with the byte cast
	/// tests that bit. Returns true if either key is held.
	/// </summary>
	public static bool rx()
	{
		short controlState = Module.GetKeyState(17);
		short shiftState = Module.GetKeyState(16);
		return (byte)(controlState >> 8) != 0 || (byte)(shiftState >> 8) != 0;
	}

	/// <summary>
	/// True when the point's index in the series at +60 equals the stored selection at +64.
	/// </summary>
	public static bool sa(ChartPoints* b, Dundas.Charting.WinControl.DataPoint displayPt)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 60));
			GCHandle handle = (GCHandle)handleValue;
			return ((Dundas.Charting.WinControl.Series)handle.Target).Points.IndexOf(displayPt) == *(int*)((nint)b + 64);
		}
	}

	public static void sh(ChartPoint* b)
	{
		Module.aqs((CCmdTarget*)b);
	}

	/// <summary>
	/// Returns the color of the data point at +36 as an OLE color value.
	/// </summary>
	public static uint si(ChartPoint* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 36));
			GCHandle handle = (GCHandle)handleValue;
			Color color = ((Dundas.Charting.WinControl.DataPointAttributes)handle.Target).Color;
			return (uint)ColorTranslator.ToOle(color);
		}
	}

	/// <summary>
	/// Returns the X value of the data point at +36; sp writes the same property.
	/// </summary>
	public static double so(ChartPoint* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 36));
			GCHandle handle = (GCHandle)handleValue;
			return ((Dundas.Charting.WinControl.DataPoint)handle.Target).XValue;
		}
	}

	public static void sp(ChartPoint* b, double newVal)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 36));
			GCHandle handle = (GCHandle)handleValue;
			((Dundas.Charting.WinControl.DataPoint)handle.Target).XValue = newVal;
		}
	}

	/// <summary>
	/// Only Y slot 0 is read here, and sr writes only that slot.
	/// </summary>
	public static double sq(ChartPoint* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 36));
			GCHandle handle = (GCHandle)handleValue;
			return ((Dundas.Charting.WinControl.DataPoint)handle.Target).YValues[0];
		}
	}

	public static void sr(ChartPoint* b, double newVal)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 36));
			GCHandle handle = (GCHandle)handleValue;
			((Dundas.Charting.WinControl.DataPoint)handle.Target).YValues[0] = newVal;
		}
	}

	/// <summary>
	/// Returns the raw integer stored at +40 of the point.
	/// </summary>
	public static int ss(ChartPoint* b)
	{
		return *(int*)((nint)b + 40);
	}

	/// <summary>
	/// Returns the data point's Empty flag.
	/// </summary>
	public static bool st(ChartPoint* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 36));
			GCHandle handle = (GCHandle)handleValue;
			return ((Dundas.Charting.WinControl.DataPoint)handle.Target).Empty;
		}
	}

	/// <summary>
	/// The label is built from newVal read as a null-terminated ANSI string.
	/// </summary>
	public static void sw(ChartPoint* b, sbyte* newVal)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)((nint)b + 36));
			GCHandle handle = (GCHandle)handleValue;
			((Dundas.Charting.WinControl.DataPointAttributes)handle.Target).Label = new string(newVal);
		}
	}

	/// <summary>
	/// True only when aqt returns 0 for the two strings.
	/// </summary>
	public static bool tc(ATL.a* str1, sbyte* psz2)
	{
		return Module.aqt(str1, psz2) == 0;
	}

	public static std.i* td(std.i* b, std.i* unused)
	{
		return b;
	}

	public static std.k* te(std.k* b, std.k* unused)
	{
		return b;
	}

	/// <summary>
	/// Starts an empty array with first, last and end at +4, +8 and +12 all set to zero.
	/// </summary>
	public static std.ad* tf(std.ad* b)
	{
		checked
		{
			*(int*)((nint)b + 4) = 0;
			*(int*)((nint)b + 8) = 0;
			*(int*)((nint)b + 12) = 0;
			return b;
		}
	}

	/// <summary>
	/// Frees the buffer only if first is non-zero, then resets all three pointers so that a
	/// repeated call deletes nothing.
	/// </summary>
	public static void tg(std.ad* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		if (first != 0u)
		{
			Module.delete(first);
		}
		*(int*)((nint)b + 4) = 0;
		*(int*)((nint)b + 8) = 0;
		*(int*)((nint)b + 12) = 0;
	}

	/// <summary>
	/// The begin iterator holds the first pointer and ti's end iterator holds the last pointer, so
	/// the two compare equal when the array is empty.
	/// </summary>
	public static std.ad.iterator* th(std.ad* b, std.ad.iterator* e)
	{
		checked
		{
			*(int*)e = *(int*)((nint)b + 4);
			return e;
		}
	}

	public static std.ad.iterator* ti(std.ad* b, std.ad.iterator* e)
	{
		checked
		{
			*(int*)e = *(int*)((nint)b + 8);
			return e;
		}
	}

	/// <summary>
	/// The element count is (last - first) &gt;&gt; 2 for 4-byte elements: first 1000 and last 1012
	/// give 3. A zero first pointer gives 0 without reading last.
	/// </summary>
	public static uint tk(std.ad* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		int count = 0;
		if (first != 0u)
		{
			count = checked(unchecked(*(int*)((nint)b + 8) - (int)first >> 2));
		}
		return (uint)count;
	}

	/// <summary>
	/// Computes the same count for the array whose pointers start at +36 of the aj block.
	/// </summary>
	public static int tr(aj* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 32 + 4)));
		int count = 0;
		if (first != 0u)
		{
			count = checked(unchecked(*(int*)((nint)b + 32 + 8) - (int)first >> 2));
		}
		return count;
	}

	public static std.ae* tu(std.ae* b)
	{
		checked
		{
			*(int*)((nint)b + 4) = 0;
			*(int*)((nint)b + 8) = 0;
			*(int*)((nint)b + 12) = 0;
			return b;
		}
	}

	public static void tv(std.ae* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		if (first != 0u)
		{
			Module.delete(first);
		}
		*(int*)((nint)b + 4) = 0;
		*(int*)((nint)b + 8) = 0;
		*(int*)((nint)b + 12) = 0;
	}

	/// <summary>
	/// Forwards to the three-argument overload with 0 as the third argument.
	/// </summary>
	public static void tw(std.ae* b, uint _Newsize)
	{
		Module.tw(b, _Newsize, 0);
	}

	/// <summary>
	/// Exchanges first, last and end with _Right, so each array takes over the other's buffer
	/// without allocating or copying elements.
	/// </summary>
	public static void ty(std.ae* b, std.ae* _Right)
	{
		int first = *(int*)((nint)b + 4);
		*(int*)((nint)b + 4) = *(int*)((nint)_Right + 4);
		*(int*)((nint)_Right + 4) = first;
		int last = *(int*)((nint)b + 8);
		*(int*)((nint)b + 8) = *(int*)((nint)_Right + 8);
		*(int*)((nint)_Right + 8) = last;
		int end = *(int*)((nint)b + 12);
		*(int*)((nint)b + 12) = *(int*)((nint)_Right + 12);
		*(int*)((nint)_Right + 12) = end;
	}

	/// <summary>
	/// Allocates a GCHandle with no target and stores its value as a 32-bit integer in the first
	/// field. ub, uc and ua convert that integer back, and converting a zero value to GCHandle
	/// throws InvalidOperationException, so this must run first.
	/// </summary>
	public static al* tz(al* b)
	{
		checked
		{
			GCHandle handle = GCHandle.Alloc(null);
			IntPtr handleValue = (IntPtr)handle;
			*(int*)b = handleValue.ToInt32();
			return b;
		}
	}

	/// <summary>
	/// Frees the handle and zeroes the field; after that, the wrapper must be allocated again
	/// before any further use.
	/// </summary>
	public static void ua(al* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)b);
			GCHandle handle = (GCHandle)handleValue;
			handle.Free();
			*(int*)b = 0;
		}
	}

	/// <summary>
	/// Retargets the existing handle instead of allocating a new one.
	/// </summary>
	public static al* ub(al* b, Dundas.Charting.WinControl.Series t)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)b);
			GCHandle handle = (GCHandle)handleValue;
			handle.Target = t;
			return b;
		}
	}

	/// <summary>
	/// Returns the handle's target cast to Series; a handle with no target gives null.
	/// </summary>
	public static Dundas.Charting.WinControl.Series uc(al* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)b);
			GCHandle handle = (GCHandle)handleValue;
			return (Dundas.Charting.WinControl.Series)handle.Target;
		}
	}

	public static std.ab* ud(std.ab* b)
	{
		checked
		{
			*(int*)((nint)b + 4) = 0;
			*(int*)((nint)b + 8) = 0;
			*(int*)((nint)b + 12) = 0;
			return b;
		}
	}

	public static void ue(std.ab* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		if (first != 0u)
		{
			Module.delete(first);
		}
		*(int*)((nint)b + 4) = 0;
		*(int*)((nint)b + 8) = 0;
		*(int*)((nint)b + 12) = 0;
	}

	public static std.ab.iterator* uf(std.ab* b, std.ab.iterator* e)
	{
		checked
		{
			*(int*)e = *(int*)((nint)b + 4);
			return e;
		}
	}

	public static std.ab.iterator* ug(std.ab* b, std.ab.iterator* e)
	{
		checked
		{
			*(int*)e = *(int*)((nint)b + 8);
			return e;
		}
	}

	public static uint uh(std.ab* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		int count = 0;
		if (first != 0u)
		{
			count = checked(unchecked(*(int*)((nint)b + 8) - (int)first >> 2));
		}
		return (uint)count;
	}

	/// <summary>
	/// True when the count is zero, including when no buffer was ever allocated.
	/// </summary>
	public static bool ui(std.ab* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		int count = 0;
		if (first != 0u)
		{
			count = checked(unchecked(*(int*)((nint)b + 8) - (int)first >> 2));
		}
		return count == 0;
	}

	public static void ul(std.ab* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		if (first != 0u)
		{
			Module.delete(first);
		}
		*(int*)((nint)b + 4) = 0;
		*(int*)((nint)b + 8) = 0;
		*(int*)((nint)b + 12) = 0;
	}

	public static std.af* um(std.af* b)
	{
		checked
		{
			*(int*)((nint)b + 4) = 0;
			*(int*)((nint)b + 8) = 0;
			*(int*)((nint)b + 12) = 0;
			return b;
		}
	}

	public static void un(std.af* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		if (first != 0u)
		{
			Module.delete(first);
		}
		*(int*)((nint)b + 4) = 0;
		*(int*)((nint)b + 8) = 0;
		*(int*)((nint)b + 12) = 0;
	}

	public static std.af.iterator* uo(std.af* b, std.af.iterator* e)
	{
		checked
		{
			*(int*)e = *(int*)((nint)b + 4);
			return e;
		}
	}

	public static std.af.iterator* up(std.af* b, std.af.iterator* e)
	{
		checked
		{
			*(int*)e = *(int*)((nint)b + 8);
			return e;
		}
	}

	public static uint uq(std.af* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		int count = 0;
		if (first != 0u)
		{
			count = checked(unchecked(*(int*)((nint)b + 8) - (int)first >> 2));
		}
		return (uint)count;
	}

	/// <summary>
	/// Works like tz, for a wrapper whose target is later set to a DataPoint by uw.
	/// </summary>
	public static ao* uu(ao* b)
	{
		checked
		{
			GCHandle handle = GCHandle.Alloc(null);
			IntPtr handleValue = (IntPtr)handle;
			*(int*)b = handleValue.ToInt32();
			return b;
		}
	}

	public static void uv(ao* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)b);
			GCHandle handle = (GCHandle)handleValue;
			handle.Free();
			*(int*)b = 0;
		}
	}

	public static ao* uw(ao* b, Dundas.Charting.WinControl.DataPoint t)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)b);
			GCHandle handle = (GCHandle)handleValue;
			handle.Target = t;
			return b;
		}
	}

	public static Dundas.Charting.WinControl.DataPoint ux(ao* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)b);
			GCHandle handle = (GCHandle)handleValue;
			return (Dundas.Charting.WinControl.DataPoint)handle.Target;
		}
	}

	/// <summary>
	/// Does the same as ux: returns the handle target as a DataPoint.
	/// </summary>
	public static Dundas.Charting.WinControl.DataPoint uy(ao* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)b);
			GCHandle handle = (GCHandle)handleValue;
			return (Dundas.Charting.WinControl.DataPoint)handle.Target;
		}
	}

	/// <summary>
	/// Returns the target of the handle in the first field as a Chart.
	/// </summary>
	public static Dundas.Charting.WinControl.Chart uz(ap* b)
	{
		checked
		{
			IntPtr handleValue = new IntPtr(*(int*)b);
			GCHandle handle = (GCHandle)handleValue;
			return (Dundas.Charting.WinControl.Chart)handle.Target;
		}
	}

	/// <summary>
	/// Sets the iterator to a null pointer.
	/// </summary>
	public static std.ab.iterator* va(std.ab.iterator* b)
	{
		checked
		{
			*(int*)b = 0;
			return b;
		}
	}

	/// <summary>
	/// Returns the pointer stored in the iterator.
	/// </summary>
	public static Bin** vb(std.ab.iterator* b)
	{
		return *(Bin***)b;
	}

	/// <summary>
	/// Inequality test: true when the two iterators hold different pointers.
	/// </summary>
	public static bool vd(std.ab.const_iterator* b, std.ab.const_iterator* _Right)
	{
		bool result;
		if (*(int*)b == *(int*)_Right)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	public static std.ad.iterator* ve(std.ad.iterator* b)
	{
		checked
		{
			*(int*)b = 0;
			return b;
		}
	}

	public static int* vf(std.ad.iterator* b)
	{
		return *(int**)b;
	}

	public static bool vh(std.ad.const_iterator* b, std.ad.const_iterator* _Right)
	{
		bool result;
		if (*(int*)b == *(int*)_Right)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	public static bool vi(std.af.const_iterator* b, std.af.const_iterator* _Right)
	{
		bool result;
		if (*(int*)b == *(int*)_Right)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Capacity is (end - first) &gt;&gt; 2. It differs from the count by reading end at +12
	/// instead of last at +8.
	/// </summary>
	public static uint vk(std.ad* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		int capacity = 0;
		if (first != 0u)
		{
			capacity = checked(unchecked(*(int*)((nint)b + 12) - (int)first >> 2));
		}
		return (uint)capacity;
	}

	/// <summary>
	/// Allocates room for _Capacity elements and leaves the array empty, with last equal to first.
	/// The pointers are zeroed without freeing, so any old buffer must be released beforehand. A
	/// capacity of 0 returns false and allocates nothing. 1073741823 is the largest count whose
	/// byte size fits in 32 bits: times 4 it gives 4294967292, while 1073741824 times 4 wraps to 0.
	/// Any larger request calls xh.
	/// </summary>
	public static bool vm(std.ad* b, uint _Capacity)
	{
		checked
		{
			*(int*)((nint)b + 4) = 0;
			*(int*)((nint)b + 8) = 0;
			*(int*)((nint)b + 12) = 0;
			if (_Capacity == 0u)
			{
				return false;
			}
			if (_Capacity > 1073741823u)
			{
				Module.xh(b);
			}
			uint byteCount = unchecked(_Capacity * 4u);
			int buffer = (int)Module.@new(byteCount);
			*(int*)((nint)b + 4) = buffer;
			*(int*)((nint)b + 8) = buffer;
			*(int*)((nint)b + 12) = unchecked((int)byteCount + buffer);
			return true;
		}
	}

	public static void vn(std.ad* b, int* _First, int* _Last)
	{
	}

	public static void vo(std.ad* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		if (first != 0u)
		{
			Module.delete(first);
		}
		*(int*)((nint)b + 4) = 0;
		*(int*)((nint)b + 8) = 0;
		*(int*)((nint)b + 12) = 0;
	}

	/// <summary>
	/// aao receives the start, count and value. The return is the address just past the range: _Ptr
	/// 2000 with _Count 3 gives 2012.
	/// </summary>
	public static int* vq(std.ad* b, int* _Ptr, uint _Count, int* _Val)
	{
		std._Scalar_ptr_iterator_tag tag = default;
		Module.aao(_Ptr, _Count, _Val, (std.ai*)b, tag);
		return (int*)((int)(_Count * 4u) + (nint)_Ptr);
	}

	public static std.au* vr(std.au* b, std.ai* _Al)
	{
		return b;
	}

	public static std.ai* vs(std.ai* b)
	{
		return b;
	}

	/// <summary>
	/// Copy-assigns _Right's elements into b, and does nothing when both arguments are the same
	/// array. An empty source releases b's buffer and leaves it empty.
	/// </summary>
	public static std.ae* vt(std.ae* b, std.ae* _Right)
	{
		if ((nint)b != (nint)_Right)
		{
			uint rightFirst = (uint)(*(int*)((nint)_Right + 4));
			int rightLast = 0;
			int rightCount = 0;
			if (rightFirst != 0u)
			{
				rightLast = *(int*)((nint)_Right + 8);
				rightCount = rightLast - (int)rightFirst >> 2;
			}
			if (rightCount == 0)
			{
				uint oldFirst = (uint)(*(int*)((nint)b + 4));
				if (oldFirst != 0u)
				{
					Module.delete(oldFirst);
				}
				*(int*)((nint)b + 4) = 0;
				*(int*)((nint)b + 8) = 0;
				*(int*)((nint)b + 12) = 0;
			}
			else
			{
				uint first = (uint)(*(int*)((nint)b + 4));
				int size;
				if (first == 0u)
				{
					size = 0;
				}
				else
				{
					size = *(int*)((nint)b + 8) - (int)first >> 2;
				}
				// When b already holds at least rightCount elements, the whole source range goes
				// to aar over b's start. last is then set to first plus rightCount elements, and
				// capacity is kept.
				if ((uint)rightCount <= (uint)size)
				{
					std._Scalar_ptr_iterator_tag copyTag = default;
					Module.aar(rightFirst, rightLast, first, copyTag);
					uint copiedFirst = (uint)(*(int*)((nint)_Right + 4));
					int copiedCount;
					if (copiedFirst == 0u)
					{
						copiedCount = 0;
					}
					else
					{
						copiedCount = *(int*)((nint)_Right + 8) - (int)copiedFirst >> 2;
					}
					*(int*)((nint)b + 8) = copiedCount * 4 + *(int*)((nint)b + 4);
				}
				else
				{
					int capacity;
					if (first == 0u)
					{
						capacity = 0;
					}
					else
					{
						capacity = *(int*)((nint)b + 12) - (int)first >> 2;
					}
					// When the source fits the capacity but not the size, the first size elements
					// go through aar and the rest through abg at b's last. With size 2 and the
					// source at 3000, middle is 3008: [3000, 3008) goes to aar and [3008,
					// sourceLast) goes to abg.
					if ((uint)rightCount <= (uint)capacity)
					{
						int middle = (int)(Module.vv(b) * 4u) + (int)rightFirst;
						std._Scalar_ptr_iterator_tag copyTag = default;
						Module.aar(rightFirst, middle, first, copyTag);
						int last = *(int*)((nint)b + 8);
						int sourceLast = *(int*)((nint)_Right + 8);
						std._Scalar_ptr_iterator_tag appendTag = default;
						*(int*)((nint)b + 8) = Module.abg(middle, sourceLast, last, (std.ak*)b, appendTag);
					}
					else
					{
						// Otherwise the old buffer is deleted and vz is called with the source
						// count. The elements are passed to abg only if vz returns true.
						if (first != 0u)
						{
							Module.delete(first);
						}
						if (Module.vz(b, Module.vv(_Right)))
						{
							int destination = *(int*)((nint)b + 4);
							int sourceLast = *(int*)((nint)_Right + 8);
							int sourceFirst = *(int*)((nint)_Right + 4);
							std._Scalar_ptr_iterator_tag fillTag = default;
							*(int*)((nint)b + 8) = Module.abg(sourceFirst, sourceLast, destination, (std.ak*)b, fillTag);
						}
					}
				}
			}
		}
		return b;
	}

	public static std.ae.iterator* vu(std.ae* b, std.ae.iterator* e)
	{
		checked
		{
			*(int*)e = *(int*)((nint)b + 4);
			return e;
		}
	}

	/// <summary>
	/// Returns the element count, (last - first) &gt;&gt; 2, as an unsigned value, or 0 when no
	/// buffer exists.
	/// </summary>
	public static uint vv(std.ae* b)
	{
		uint first = checked((uint)(*(int*)((nint)b + 4)));
		int count = 0;
		checked
		{
			if (first != 0u)
			{
				count = unchecked(*(int*)((nint)b + 8) - (int)first >> 2);
			}
			return (uint)count;
		}
	}
}
