/*
 * Managed mirror of the Win32 SHFILEINFO record that shell file-information calls fill in.
 */
using System;
using System.Runtime.InteropServices;

namespace PrilaDex.Manufacturing.UI
{
    [StructLayout(LayoutKind.Sequential)]
	public struct SHFILEINFO
	{
		public IntPtr hIcon;

		public IntPtr iIcon;

		public uint dwAttributes;

		/// <summary>
		/// Fixed inline character buffers, sized as in the native struct.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szDisplayName;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;
	}
}
