/*
 * Declares a Unicode binding to the Win32 MessageBox function for error dialogs.
 */
using System;
using System.Runtime.InteropServices;

internal static class Native {
  [DllImport("user32.dll", EntryPoint = "MessageBox", CharSet = CharSet.Unicode)]
  public static extern int MessageBox(IntPtr hWnd, string text, string caption, uint type);
}
