using System;

namespace Galvonia.BorderlessWindow
{
  /// <summary>
  /// The flags argument of the Win32 SetWindowPos function (SWP_ values cast from uint).
  /// </summary>
  [Flags]
  public enum SetWindowPosFlags : uint
  {
  }
}
