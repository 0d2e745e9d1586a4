/*
 * Holds the hot-commands Control given to the constructor; the private setter means the reference
 * cannot be replaced afterwards.
 */
using System.Windows.Forms;


namespace Vellalor.digiTICKET.Controls.PropertyGrid2.Supporting
{

  internal class HotCommandsWrapper
  {
    private Control _Control;

    public Control Control { get { return _Control; } private set { _Control = value; } }

    public HotCommandsWrapper(Control hotCommandsControl)
    {
      Control = hotCommandsControl;
    }
  }
}
