/*
 * Managed mirrors of Win32 types and a callback delegate for platform invoke: rectangle and point
 * structs, ExitWindowsEx-style flags, and the last-input-info and critical-section layouts. Field
 * order matches the native structs, because marshaling copies the fields sequentially.
 */
using System;
using System.Runtime.InteropServices;

namespace Win32Api
{
	public delegate void TimerEventHandler(uint id, uint msg, ref uint userCtx, uint rsv1, uint rsv2);

	public struct RECT
	{
		public int	left;
		public int	top;
		public int	right;
		public int	bottom;
	}

	public enum ExitWindows : uint
	{
		// ONE of the following five:
		EWX_LOGOFF		= 0x00000000,
		EWX_SHUTDOWN	= 0x00000001,
		EWX_REBOOT		= 0x00000002,
		EWX_POWEROFF	= 0x00000008,
		EWX_RESTARTAPPS	= 0x00000040,
		// plus AT MOST ONE of the following two:
		EWX_FORCE		= 0x00000004,
		EWX_FORCEIFHUNG	= 0x00000010,
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct LASTINPUTINFO
	{
		/// <summary>
		/// cbSize must hold the struct size, 8 bytes, before the native call reads it.
		/// </summary>
		public uint cbSize;
		public uint dwTime;
	}

	public struct POINT
	{
		public int	x;
		public int	y;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CRITICAL_SECTION
	{
		public IntPtr DebugInfo;
		public int LockCount;
		public int RecursionCount;
		public IntPtr OwningThread;
		public IntPtr LockSemaphore;
		public UIntPtr Reserved;
	}
}
