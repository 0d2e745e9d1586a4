using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Native;
using System.Reflection;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.AutoUpdater
{
  /// <summary>
  /// The updater's own platform calls. Where the desktop framework does the job (command line,
  /// processes, panel borders, scroll bar width) it is used; window styles, the message loop thread
  /// and the Done button go to the System layer on Windows, and are Windows-only (nothing to do
  /// under Mono on Unix, whose windows take their style from the Form).
  /// </summary>
  internal static class Win32
  {
    private const int SM_CXVSCROLL = 2;

    private static bool IsUnix
    {
      get { return Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX; }
    }

    /// <summary>
    /// Gets the names of the running processes, without extension (one that ends while they are
    /// read has no name any more and is left out).
    /// </summary>
    public static IEnumerable<string> RunningProcessNames
    {
      get { return Process.GetProcesses().Select(process => GetProcessName(process)).Where(name => name != null).ToArray(); }
    }

    private static string GetProcessName(Process process)
    {
      try
      {
        return process.ProcessName;
      }
      catch (InvalidOperationException)
      {
        return null;
      }
    }

    /// <summary>
    /// Gets the command-line arguments without the program's own name, as Windows CE passes them.
    /// </summary>
    public static string[] GetCommandLineArgs()
    {
      return Environment.GetCommandLineArgs().Skip(1).ToArray();
    }

    public static FileInfo GetExecutingAssemblyFile()
    {
      return new FileInfo(Assembly.GetExecutingAssembly().Location);
    }

    public static int GetSystemMetrics(int index)
    {
      return index == SM_CXVSCROLL ? SystemInformation.VerticalScrollBarWidth : System.Native.Win32.GetSystemMetrics((SM)index);
    }

    public static void SetBorderStyle(IntPtr hWnd, BorderStyle borderStyle)
    {
      ((Panel)Control.FromHandle(hWnd)).BorderStyle = borderStyle;
    }

    public static int SetWindowLong(IntPtr hWnd, int index, uint value)
    {
      return IsUnix ? 0 : System.Native.Win32.SetWindowLong(hWnd, (GWL)index, unchecked((int)value));
    }

    /// <summary>
    /// Shows or hides the Done button of the Windows CE shell; other platforms have no such button.
    /// </summary>
    public static void SHDoneButton(IntPtr hWnd, SHDB state)
    {
      if (Environment.OSVersion.Platform == PlatformID.WinCE)
      {
        System.Native.Win32.SHDoneButton(hWnd, state);
      }
    }

    public static bool TryGetMessageLoopThreadId(out int threadId)
    {
      threadId = 0;
      return !IsUnix && System.Native.Win32.TryGetMessageLoopThreadId(out threadId);
    }
  }
}
