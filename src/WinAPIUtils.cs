/*
 * Declares user32 functions and constants for finding windows, reading their titles, bringing them
 * forward or changing their z-order, and registering clipboard formats. Every import uses Unicode
 * marshaling and records the last Win32 error so that Marshal.GetLastWin32Error can read it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace WelraRel
{
public class WinAPIUtils
	{
		public const int  SWP_NOSIZE = 1;
    public const short SWP_NOMOVE = 2;
    /// <summary>
    /// SWP_NOSIZE | SWP_NOMOVE is 3, so SetWindowPos called with these flags keeps size and
    /// position and changes only the z-order, for example to HWND_TOPMOST or HWND_NOTOPMOST.
    /// </summary>
    public const int  FLAGS = (SWP_NOSIZE | SWP_NOMOVE);
		public const short HWND_TOPMOST = -1;
		public const short HWND_NOTOPMOST = -2;
		public const short GW_HWNDNEXT = 2;
		public const short SW_SHOWDEFAULT = 10;
    public const short GW_CHILD = 5;

		[ DllImport("USER32.DLL", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.StdCall )]
    public static extern int SetForegroundWindow(IntPtr hwnd) ;

    /// <summary>
    /// With ExactSpelling the runtime adds no W suffix, so the Unicode entry point is named
    /// explicitly; functions that have no A and W variants keep their plain names.
    /// </summary>
    [ DllImport("USER32.DLL", EntryPoint="RegisterClipboardFormatW", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.StdCall )]
		public static extern int RegisterClipboardFormat(string lpString );

    [ DllImport("USER32.DLL", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.StdCall )]
		public static extern int ShowWindow(IntPtr hwnd, int nCmdShow ) ;

    [ DllImport("USER32.DLL", EntryPoint="FindWindowW", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.StdCall )]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName) ;


    [ DllImport("USER32.DLL", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.StdCall )]
    public static extern IntPtr SetWindowPos(IntPtr hwnd, int hWndInsertAfter, int x, int y, int cx, int cy, int wFlags);


    /// <summary>
    /// The StringBuilder needs capacity for nMaxCount characters, and the return value is the
    /// number of characters copied.
    /// </summary>
    [ DllImport("USER32.DLL", EntryPoint="GetWindowTextW", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.StdCall )]
    public static extern int GetWindowText(IntPtr hwnd, StringBuilder lpString, int nMaxCount);
}
}
