/*
 * Managed mirror of the Win32 MINMAXINFO layout, with five POINT fields in native order, marshaled
 * from and back to lParam.
 */
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Interop;
using Point=System.Windows.Point;

namespace Galvonia.BorderlessWindow
{
  public struct MINMAXINFO
  {
    public POINT ptReserved;
    public POINT ptMaxSize;
    public POINT ptMaxPosition;
    public POINT ptMinTrackSize;
    public POINT ptMaxTrackSize;
  }
}
