/*
 * Declares a public NativeBitmap class in System.Drawing that has no members.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using System.Drawing.Imaging;

namespace System.Drawing
{
    public class NativeBitmap
    {
    }
}
