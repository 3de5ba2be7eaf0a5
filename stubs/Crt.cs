// Replaces the C runtime and STL: operator new/delete from one region below 2^31, malloc/free, _isnan and the vector helpers.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct logic_error { }
	[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct m { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct i { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct k { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ab { internal struct iterator { int p; } internal struct const_iterator { int p; } }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ad { internal struct iterator { int p; } internal struct const_iterator { int p; } }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ae { internal struct iterator { int p; } internal struct const_iterator { int p; } }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct af { internal struct iterator { int p; } internal struct const_iterator { int p; } }
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ai { }
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ak { }
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct au { }
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Scalar_ptr_iterator_tag { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct UIntVector { internal struct iterator { int p; } }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CharVector { internal struct const_iterator { int p; } }
}

internal unsafe partial class Module
{
	[DllImport("libc")]
	private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

	private const long HeapSize = 256L << 20;
	private static long heapNext, heapEnd;
	private static readonly Dictionary<uint, Stack<long>> freeBlocks = new Dictionary<uint, Stack<long>>();

	/// <summary>
	/// Unlike C++ operator new, every block comes back zero-filled and rounded up to a multiple of
	/// 16 bytes, with its size stored in the 16 bytes before it. A full region throws
	/// OutOfMemoryException rather than std::bad_alloc. For example, new(20) takes 32 bytes plus
	/// the 16-byte header.
	/// </summary>
	public static void* @new(uint size)
	{
		lock (freeBlocks)
		{
			if (heapEnd == 0)
			{
				heapNext = (long)mmap((IntPtr)0x10000000, (UIntPtr)(ulong)HeapSize, 3, 0x22, -1, IntPtr.Zero);
				if (heapNext <= 0 || heapNext + HeapSize > 0x7fffffff)
					throw new OutOfMemoryException("no native heap below 2^31");
				heapEnd = heapNext + HeapSize;
			}
			uint rounded = (Math.Max(size, 1u) + 15u) & ~15u;
			long block;
			if (freeBlocks.TryGetValue(rounded, out Stack<long> free) && free.Count > 0)
				block = free.Pop();
			else
			{
				if (heapNext + rounded + 16 > heapEnd)
					throw new OutOfMemoryException();
				*(uint*)heapNext = rounded;
				block = heapNext + 16;
				heapNext = block + rounded;
			}
			for (uint index = 0; index < rounded; index++)
				((byte*)block)[index] = 0;
			return (void*)block;
		}
	}

	/// <summary>
	/// Freed blocks are never unmapped or merged. They go on a list for their rounded size, and
	/// only a later request of that same rounded size reuses them.
	/// </summary>
	public static void delete(void* p)
	{
		if (p == null)
			return;
		lock (freeBlocks)
		{
			uint rounded = *(uint*)((byte*)p - 16);
			if (!freeBlocks.TryGetValue(rounded, out Stack<long> free))
				freeBlocks[rounded] = free = new Stack<long>();
			free.Push((long)p);
		}
	}

	public static void delete(uint p) => delete((void*)p);

	public static void* asv(uint size) => (void*)Marshal.AllocHGlobal((int)size);

	public static void aqr(void* p) => Marshal.FreeHGlobal((IntPtr)p);

	public static int _isnan(double value) => double.IsNaN(value) ? 1 : 0;

	public static sbyte* aqq(std.m* b) => *(int*)((nint)b + 24) < 16 ? (sbyte*)((nint)b + 4) : (sbyte*)*(int*)((nint)b + 4);

	public static void aao(int* first, uint count, int* value, std.ai* al, std._Scalar_ptr_iterator_tag tag)
	{
		for (uint index = 0; index < count; index++)
			first[index] = *value;
	}

	public static int aar(uint first, int last, uint dest, std._Scalar_ptr_iterator_tag tag)
	{
		for (; (int)first != last; first += 4, dest += 4)
			*(int*)dest = *(int*)first;
		return (int)dest;
	}

	public static int abg(int first, int last, int dest, std.ak* al, std._Scalar_ptr_iterator_tag tag) => aar((uint)first, last, (uint)dest, tag);

	public static bool vz(std.ae* b, uint capacity)
	{
		if (capacity == 0u)
			return false;
		if (capacity > 1073741823u)
			xh((std.ad*)b);
		int buffer = (int)@new(capacity * 4u);
		*(int*)((nint)b + 4) = buffer;
		*(int*)((nint)b + 8) = buffer;
		*(int*)((nint)b + 12) = buffer + (int)(capacity * 4u);
		return true;
	}

	/// <summary>
	/// Throws InvalidOperationException where the STL throws std::length_error.
	/// </summary>
	public static void xh(std.ad* b) => throw new InvalidOperationException("vector<T> too long");

	public static void tw(std.ae* b, uint newSize, int value)
	{
		uint count = vv(b);
		int first = *(int*)((nint)b + 4);
		if (newSize > count && (first == 0 || newSize > (uint)(*(int*)((nint)b + 12) - first >> 2)))
		{
			vz(b, newSize);
			aar((uint)first, first + (int)(count * 4u), (uint)*(int*)((nint)b + 4), default);
			delete((uint)first);
			first = *(int*)((nint)b + 4);
		}
		if (newSize > count)
			aao((int*)(first + (int)(count * 4u)), newSize - count, &value, (std.ai*)b, default);
		*(int*)((nint)b + 8) = first + (int)(newSize * 4u);
	}
}
