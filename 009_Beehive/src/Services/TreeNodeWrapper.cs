/*
 * Builds browser tree nodes and, for file routines whose innermost wrapped node can hold a
 * thumbnail, attaches a preview image. CreateTreeNode unwraps decorator nodes with GetInner and
 * looks for an image file next to the routine's file through LoadThumbnail. When no such image is
 * found, it falls back to the Windows shell thumbnail.
 */
using System;
using System.IO;
using System.Linq;
using Beehive.Extensions;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_1;
using Honeycomb.Sdk.v1_1.Adapter.Service.Nodes;

using System.Windows.Media.Imaging;
using Beehive.Helpers;
using File = System.IO.File;

namespace Beehive.Services
{
    public static class TreeNodeWrapper
    {
        /// <summary>
        /// Follows the InnerNode chain recursively and returns the deepest node. A node that is not
        /// an IInnerNode is returned as it is.
        /// </summary>
        private static INode GetInner(INode i_Node)
        {
            INode node = i_Node;
            if (i_Node is IInnerNode innerNode)
            {
                node = innerNode.InnerNode;
                node = GetInner(node);
            }
            return node;
        }
        
        /// <summary>
        /// Returns null for a missing file, which lets the caller fall back to another source.
        /// </summary>
        private static BitmapImage LoadImage(string i_ThumbnailFilename)
        {
            if(!File.Exists(i_ThumbnailFilename)) return null;
            
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            // IgnoreImageCache forces a fresh read from disk, and DecodePixelWidth 150 decodes a
            // small image scaled to that width.
            bitmap.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            bitmap.UriSource = new Uri(i_ThumbnailFilename);
            bitmap.DecodePixelWidth = 150;
            // OnLoad reads the whole file during EndInit, so the image file is not held open.
            // Freeze then makes the bitmap usable from other threads.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.EndInit();
            bitmap.Freeze();
            return bitmap;
        }
        
        private static BitmapImage LoadThumbnail(FileInfo i_FileInfo)
        {
            // A null FileInfo, or a file with no directory, yields null, and the caller then falls
            // back to the shell thumbnail.
            if (i_FileInfo?.Directory == null) return null;
            
            foreach (FileInfo fileInfo in i_FileInfo.Directory.GetFiles().Where(
                         i_X => Path.GetExtension(i_X.FullName)
                                     .Equals(".png", StringComparison.InvariantCultureIgnoreCase) ||
                                 Path.GetExtension(i_X.FullName)
                                     .Equals(".jpg", StringComparison.InvariantCultureIgnoreCase) ||
                                 Path.GetExtension(i_X.FullName)
                                     .Equals(".jpeg", StringComparison.InvariantCultureIgnoreCase) ||
                                 Path.GetExtension(i_X.FullName)
                                     .Equals(".bmp", StringComparison.InvariantCultureIgnoreCase))
                         .ToList())
            {
                // Matches an image whose name without its extension equals the full file name, so
                // a file named probe.xml pairs with probe.xml.png. The extension filter ignores
                // letter case, but this name comparison does not. The first match in directory
                // order wins.
                if (i_FileInfo.Name.Equals(Path.GetFileNameWithoutExtension(fileInfo.Name)))
                {
                    return LoadImage(fileInfo.FullName);
                }
            }
            
            // Falls back to the Find extension, passing the image extensions in both letter cases.
            // A null or nonexistent result gives null.
            string thumbnailFilename = i_FileInfo.Find(".png", ".jpeg", ".jpg", ".bmp", ".PNG", ".JPEG", ".JPG", ".BMP");
            if (!File.Exists(thumbnailFilename)) return null;
            return LoadImage(thumbnailFilename);
        }
        
        public static TreeNode CreateTreeNode(IHoneycombContainer i_HoneycombContainer, INode i_Current, TreeNode i_Parent = null)
        {
            // The node is always created and returned. A thumbnail is only added for file
            // routines.
            var ret = new TreeNode(i_HoneycombContainer, i_Current, i_Parent);
            if (i_Current is IFileMeasurementRoutine file)
            {
                //Check if Image.
                if (GetInner(i_Current) is IHasThumbnail hasThumbnail) //Image decorator.
                {
                    // The routine's UID serves as the file path. A sidecar image is preferred, and
                    // otherwise a 256 by 256 shell thumbnail is requested.
                    hasThumbnail.Data = LoadThumbnail(new FileInfo(file.UID)) ??
                                        WindowsThumbnailProvider.GetThumbnailBitmapImage(file.UID, 256, 256, ThumbnailOptions.None);
                }
            }

            return ret;
        }
    }
}
