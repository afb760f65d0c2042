/*
 * Asks the Windows shell, through COM, for a file's thumbnail and returns it as a frozen WPF
 * BitmapImage. The path gives a shell item's image factory, the factory gives a GDI bitmap, and
 * the bitmap is copied through an in-memory PNG; the bitmap and the factory are released in
 * finally blocks.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Beehive.Helpers
{
    /// <summary>
    /// How the shell makes the thumbnail (the shell's SIIGBF flags).
    /// </summary>
    public enum ThumbnailOptions
    {
        /// <summary>
        /// The value is passed to GetImage unchanged as its flags, so any member added here must
        /// carry the shell's own numeric value.
        /// </summary>
        None = 0
    }

    /// <summary>
    /// The thumbnail that Windows' shell shows for a file.
    /// </summary>
    public static class WindowsThumbnailProvider
    {
        #region Native

        /// <summary>
        /// These attributes bind the interface to the shell's COM interface by its identifier; COM
        /// calls methods by position, so the declared order must match the native one.
        /// </summary>
        [ComImport]
        [Guid("bcc18b79-ba16-442f-80c4-8a59c30c463b")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IShellItemImageFactory
        {
            /// <summary>
            /// PreserveSig hands back the HRESULT instead of throwing, so a failure arrives as a
            /// nonzero number.
            /// </summary>
            [PreserveSig]
            int GetImage(NativeSize i_Size, ThumbnailOptions i_Flags, out IntPtr o_Bitmap);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NativeSize
        {
            public int Width;
            public int Height;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHCreateItemFromParsingName(string i_Path, IntPtr i_BindContext, ref Guid i_InterfaceId, out IShellItemImageFactory o_Factory);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr i_Object);

        #endregion

        /// <summary>
        /// Gets the shell's thumbnail of the file i_FileName, at most i_Width x i_Height pixels.
        /// </summary>
        /// <returns>The thumbnail, or null when the shell has none.</returns>
        public static BitmapImage GetThumbnailBitmapImage(string i_FileName, int i_Width, int i_Height, ThumbnailOptions i_Options)
        {
            Guid factoryId = typeof(IShellItemImageFactory).GUID;

            // A nonzero result, such as for a path the shell cannot parse, means no factory was
            // made, so there is nothing to release.
            if (SHCreateItemFromParsingName(i_FileName, IntPtr.Zero, ref factoryId, out IShellItemImageFactory factory) != 0)
            {
                return null;
            }

            try
            {
                if (factory.GetImage(new NativeSize { Width = i_Width, Height = i_Height }, i_Options, out IntPtr bitmap) != 0)
                {
                    return null;
                }

                try
                {
                    // The PNG round trip yields a BitmapImage built from a stream; OnLoad reads
                    // the whole stream at EndInit, and Freeze lets other threads use the image.
                    BitmapSource source = Imaging.CreateBitmapSourceFromHBitmap(bitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(source));
                    var stream = new MemoryStream();
                    encoder.Save(stream);
                    stream.Position = 0;

                    var image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                    image.Freeze();
                    return image;
                }
                finally
                {
                    // The GDI bitmap is deleted once its pixels are copied, and also when the copy
                    // throws.
                    DeleteObject(bitmap);
                }
            }
            finally
            {
                // Released whatever GetImage returned.
                Marshal.ReleaseComObject(factory);
            }
        }
    }
}
