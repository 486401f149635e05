using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
	/// <summary>
	/// Calls into the Win32 API, where there is one.
	/// </summary>
	internal static class NativeMethods
	{
		private static readonly bool _isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		/// <summary>
		/// Validates the client area of a window (the whole of it when lpRect is zero); does nothing
		/// and returns false where user32 is not to be had (Mono on Linux has no such entry point).
		/// </summary>
		internal static bool ValidateRect(IntPtr hWnd, IntPtr lpRect)
		{
			return _isWindows && User32ValidateRect(hWnd, lpRect);
		}

		[DllImport("user32.dll", EntryPoint = "ValidateRect")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool User32ValidateRect(IntPtr hWnd, IntPtr lpRect);
	}
}
