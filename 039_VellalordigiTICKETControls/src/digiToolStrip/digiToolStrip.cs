using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.digiToolStrip
{
  /// <summary>
  /// The main tool bar that hosts the screens' digiToolStripItems, with the images of its
  /// standard buttons. The art of these buttons is not in the tree: each image is a blank
  /// placeholder of the button size.
  /// </summary>
  public class digiToolStrip : ToolStrip
  {
    private const int IMAGE_SIZE = 32;

    public static readonly Image CancelImage = CreatePlaceholder();
    public static readonly Image CheckoutImage = CreatePlaceholder();
    public static readonly Image EditImage = CreatePlaceholder();
    public static readonly Image LogoutImage = CreatePlaceholder();
    public static readonly Image NewImage = CreatePlaceholder();
    public static readonly Image ProfileImage = CreatePlaceholder();
    public static readonly Image SaveImage = CreatePlaceholder();
    public static readonly Image ScanBarcodeImage = CreatePlaceholder();
    public static readonly Image SyncImage = CreatePlaceholder();

    private static Image CreatePlaceholder()
    {
      return new Bitmap(IMAGE_SIZE, IMAGE_SIZE);
    }
  }
}
