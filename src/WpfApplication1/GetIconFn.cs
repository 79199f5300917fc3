/*
 * Picks a 64x64-sized image for a path. Empty or missing paths get a warning image, and drive
 * roots and folders get built-in images from the application's pack resources. Existing files get
 * the shell's associated icon, converted to a WPF BitmapSource. MyLink calls it lazily when no
 * cached or stored icon is present.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing;
using System.Windows.Interop;

namespace WpfApplication1
{
    public static class GetIconFn
    {
        public static BitmapSource GetIcon(string fileName)
        {
            BitmapSource bs = null;
            FileInfo fi = null;
            string myExt = "";
            if (fileName != string.Empty)
            {
                fi = new FileInfo(fileName);
                myExt = fi.Extension;
            }
            string defIconName = "";
            if (string.IsNullOrEmpty(fileName))
            {
                defIconName = "MyImages/warning.ico";
            }
            else if (!File.Exists(fileName) && !Directory.Exists(fileName))
            {
                defIconName = "MyImages/warning.ico";
            }
            else if (((File.GetAttributes(fileName) & FileAttributes.Directory) == FileAttributes.Directory))
            {
                // A path equal to its own root is a drive, e.g. "C:\" gives "C:\" and shows the
                // drive image, while "C:\Temp" has root "C:\" and shows the folder image.
                if (Path.GetPathRoot(fileName) == fileName)
                    defIconName = "MyImages/diskdrive.ico";
                else
                    defIconName = "MyImages/folder.ico";
            }

            // Any path that picked a built-in image returns here, so the shell icon code below
            // only runs for existing files.
            if (!string.IsNullOrEmpty(defIconName))
            {
                string myFullName = "pack://application:,,,/" + defIconName;
                Uri myUri = new Uri(myFullName, UriKind.RelativeOrAbsolute);
                return BitmapFrame.Create(myUri);
            }
            if (File.Exists(fileName))
            {
                // The Icon holds a native handle, so it is disposed once its pixels have been
                // copied into the BitmapSource.
                using (Icon icon = Icon.ExtractAssociatedIcon(fileName))
                {
                    bs = Imaging.CreateBitmapSourceFromHIcon(
                       icon.Handle,
                       Int32Rect.Empty,
                       BitmapSizeOptions.FromWidthAndHeight(64, 64));
                }
            }
            return bs;
        }

    }

}
