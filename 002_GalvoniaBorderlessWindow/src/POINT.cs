namespace Galvonia.BorderlessWindow
{
  /// <summary>
  /// The Win32 POINT structure.
  /// </summary>
  public struct POINT
  {
    public int x;
    public int y;
  }
}
