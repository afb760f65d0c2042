namespace Galvonia.BorderlessWindow
{
  /// <summary>
  /// The Win32 RECT structure.
  /// </summary>
  public struct RECT
  {
    public int left;
    public int top;
    public int right;
    public int bottom;
  }
}
