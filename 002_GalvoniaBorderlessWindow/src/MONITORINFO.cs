using System.Runtime.InteropServices;

namespace Galvonia.BorderlessWindow
{
  /// <summary>
  /// The Win32 MONITORINFO structure, a class so that GetMonitorInfo fills it in place.
  /// </summary>
  [StructLayout( LayoutKind.Sequential )]
  public class MONITORINFO
  {
    public int cbSize = Marshal.SizeOf( typeof( MONITORINFO ) );
    public RECT rcMonitor;
    public RECT rcWork;
    public int dwFlags;
  }
}
