/*
 * Fills a wrapped WinForms ImageList from image files, embedded resources, Image and Icon objects,
 * and shell icons looked up by path or by extension. Bitmaps are scaled to the list's ImageSize,
 * copied into a 32-bit DIB section and added through the native list handle. Icon files and shell
 * icons go through the managed Images collection. Shell icon handles and DIB handles are released
 * right after they are added.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Native;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal sealed class MetroImageList
    {
        public MetroImageList(ImageList imageList) { _ImageList = imageList; }

        private ImageList _ImageList;

        /// <summary>
        /// Asks the shell for the icon of pszPath with SHGFI.ICON always ORed in, adds it, then
        /// destroys the returned handle, which SHGetFileInfo leaves for the caller to free.
        /// </summary>
        private void Add(string pszPath, SHGFI uFlags)
        {
            var shfi = new SHFILEINFO();
            uint cbFileInfo = (uint)Marshal.SizeOf(shfi);
            IntPtr hSuccess = Win32.SHGetFileInfo(pszPath, 0, ref shfi, cbFileInfo, SHGFI.ICON | uFlags);
            _ImageList.Images.Add(Icon.FromHandle(shfi.hIcon));
            Win32.DestroyIcon(shfi.hIcon);
        }
        private void Add(Bitmap bm)
        {
            IntPtr iconHandle;
            // Example: a 48x48 bitmap added to a list with ImageSize 16x16 is first redrawn into a
            // temporary 16x16 bitmap; an exact size match is copied as is.
            if (bm.Size == _ImageList.ImageSize) iconHandle = CopyBitmap(bm);
            else
            {
                using (var temp = new Bitmap(bm, _ImageList.ImageSize.Width, _ImageList.ImageSize.Height)) iconHandle = CopyBitmap(temp);
            }
            Win32.ImageList_Add(_ImageList.Handle, iconHandle, IntPtr.Zero);
            // ImageList_Add copies the pixels, so the DIB is deleted once it has been added.
            Win32.DeleteObject(iconHandle);
        }

        public void Add(string fileName)
        {
            // The file is opened as a Bitmap only to test its format; icon files are reopened as
            // an Icon, and everything else takes the resizing bitmap path.
            using (Bitmap image = new Bitmap(fileName))
            {
                if (image.RawFormat.Guid == ImageFormat.Icon.Guid)
                {
                    using (Icon icon = new Icon(fileName)) _ImageList.Images.Add(Icon.FromHandle(icon.Handle));
                }
                else Add(image);
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException for an Image that is not a Bitmap, such as a
        /// Metafile.
        /// </summary>
        public void Add(Image value) { Add((Bitmap)value); }
        public void Add(Icon value) { _ImageList.Images.Add(Icon.FromHandle(value.Handle)); }
        /// <summary>
        /// Uses the same format test as Add(string), looking the name up in the assembly that
        /// contains this class; the stream is opened a second time for the Icon.
        /// </summary>
        public void AddEmbeddedResource(string resourceName)
        {
            using (Bitmap image = new Bitmap(GetManifestResourceStream(resourceName)))
            {
                if (image.RawFormat.Guid == ImageFormat.Icon.Guid)
                {
                    using (Icon icon = new Icon(GetManifestResourceStream(resourceName))) _ImageList.Images.Add(Icon.FromHandle(icon.Handle));
                }
                else Add(image);
            }
        }
        /// <summary>
        /// The extension is given without its dot, e.g. "txt" becomes ".txt". USEFILEATTRIBUTES
        /// makes the shell answer from the name alone, so no such file has to exist.
        /// </summary>
        public void AddFileExtensionIcon(string fileExtension, IconSize iconSize, bool selectedState, bool openState, bool linkOverlay)
        {
            var fileExtInfo = SHGFI.USEFILEATTRIBUTES |
                ((iconSize == IconSize.Large) ? SHGFI.LARGEICON : 0) |
                ((iconSize == IconSize.Small) ? SHGFI.SMALLICON : 0) |
                ((iconSize == IconSize.Shell) ? SHGFI.SHELLICONSIZE : 0) |
                ((selectedState) ? SHGFI.SELECTED : 0) |
                ((openState) ? SHGFI.OPENICON : 0) |
                ((linkOverlay) ? SHGFI.LINKOVERLAY : 0);
            Add(fileExtension.Insert(0, "."), fileExtInfo);
        }
        public void AddFileExtensionIcon(string fileExtension) { Add(fileExtension.Insert(0, "."), SHGFI.USEFILEATTRIBUTES); }
        /// <summary>
        /// No USEFILEATTRIBUTES is set here, so the shell inspects the actual file.
        /// </summary>
        public void AddIcon(string fileName, IconSize iconSize, bool selectedState, bool openState, bool linkOverlay)
        {
            var iconInfo = ((iconSize == IconSize.Large) ? SHGFI.LARGEICON : 0) |
                ((iconSize == IconSize.Small) ? SHGFI.SMALLICON : 0) |
                ((iconSize == IconSize.Shell) ? SHGFI.SHELLICONSIZE : 0) |
                ((selectedState) ? SHGFI.SELECTED : 0) |
                ((openState) ? SHGFI.OPENICON : 0) |
                ((linkOverlay) ? SHGFI.LINKOVERLAY : 0);
            Add(fileName, iconInfo);
        }
        public void AddIcon(string fileName) { Add(fileName, 0); }

        /// <summary>
        /// A positive height makes the DIB bottom-up, so rows are flipped before copying to keep
        /// the image upright.
        /// </summary>
        private static IntPtr CopyBitmap(Bitmap bm)
        {
            var lpBitsInfo = new BITMAPINFO { Size = 40, BitCount = 32, Planes = 1, Width = bm.Width, Height = bm.Height };
            // The flip is undone after the copy, so the bitmap it receives is left as it was.
            bm.RotateFlip(RotateFlipType.RotateNoneFlipY);
            BitmapData bmData = bm.LockBits(new Rectangle(0, 0, bm.Width, bm.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            IntPtr bits0 = IntPtr.Zero;
            IntPtr hBitmap = Win32.CreateDIBSection(IntPtr.Zero, ref lpBitsInfo, DIB_COLORS.RGB, out bits0, IntPtr.Zero, 0);
            // Height * Stride bytes; e.g. 16x16 at 32 bits gives a stride of 64 and 1024 bytes,
            // the same size as the DIB.
            Win32.RtlMoveMemory(bits0, bmData.Scan0, bm.Height * bmData.Stride);
            bm.UnlockBits(bmData);
            bm.RotateFlip(RotateFlipType.RotateNoneFlipY);
            return hBitmap;
        }
        private static Stream GetManifestResourceStream(string value) { return Assembly.GetExecutingAssembly().GetManifestResourceStream(value); }
    }
}
