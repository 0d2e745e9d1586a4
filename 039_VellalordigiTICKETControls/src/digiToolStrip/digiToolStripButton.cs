using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Utilities.Commanding;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;

namespace Vellalor.digiTICKET.Controls.digiToolStrip
{
  /// <summary>
  /// Toolbar button whose image and text forward to a wrapped ToolStripButton and raise change
  /// notifications; constructors cover every mix of image, text, command kind and parameter.
  /// </summary>
  public class digiToolStripButton : digiToolStripCommandItem
  {
    #region fields and properties
    private const string IMAGE = "Image";
    private const string TEXT = "Text";

    /// <summary>
    /// Forwards to the wrapped ToolStripItem, so the base class must have set ToolStripItem before
    /// this setter runs.
    /// </summary>
    public Image Image
    {
      get
      {
        return ToolStripItem.Image;
      }

      set
      {
        // Change notification fires only when the stored value actually changes.
        if (ToolStripItem.Image != value)
        {
          ToolStripItem.Image = value;

          OnPropertyChanged(IMAGE);
        }
      }
    }
    
    /// <summary>
    /// Hides any inherited Text member with the same name; it reads and writes the wrapped item's
    /// text.
    /// </summary>
    public String Text
    {
      get
      {
        return ToolStripItem.Text;
      }

      set
      {
        if (ToolStripItem.Text != value)
        {
          ToolStripItem.Text = value;

          OnPropertyChanged(TEXT);
        }
      }
    }
    #endregion fields and properties

    #region constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    public digiToolStripButton(Image image, String text, ICommand command, Object commandParameter)
      : base(new ToolStripButton(), command, commandParameter)
    {
      // Runs after the base constructor has hooked Click, so setting Image and Text here only
      // fills in the display.
      this.Image = image;
      this.Text = text;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="text">The text.</param>
    /// <param name="command">The command.</param>
    public digiToolStripButton(Image image, String text, ICommand command)
      : this(image, text, command, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="command">The command.</param>
    /// <param name="commandParameter">The command parameter.</param>
    public digiToolStripButton(Image image, ICommand command, Object commandParameter)
      : this(image, null, command, commandParameter)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="command">The command.</param>
    public digiToolStripButton(Image image, ICommand command)
      : this(image, null, command, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="command">The command.</param>
    /// <param name="commandParameter">The command parameter.</param>
    public digiToolStripButton(String text, ICommand command, Object commandParameter)
      : this(null, text, command, commandParameter)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="command">The command.</param>
    public digiToolStripButton(String text, ICommand command)
      : this(null, text, command, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="text">The text.</param>
    /// <param name="command">The command.</param>
    public digiToolStripButton(Image image, String text, Action<object> command, Object commandParameter)
      : this(image, text, new DelegateCommand(command), commandParameter)
    {
    }

    /// <summary>
    /// Wraps a parameterless delegate; because no parameter is given, the command will receive the
    /// button itself, and the delegate may ignore it.
    /// </summary>
    public digiToolStripButton(Image image, String text, Action command)
      : this(image, text, new DelegateCommand(command), null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="command">The command.</param>
    public digiToolStripButton(Image image, Action<Object> command, Object commandParameter)
      : this(image, null, new DelegateCommand(command), commandParameter)
    {
    }

    /// <summary>
    /// Image-only button running a parameterless action; the command receives the button itself as
    /// its parameter.
    /// </summary>
    public digiToolStripButton(Image image, Action command)
      : this(image, null, new DelegateCommand(command), null)
    {
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="command">The command.</param>
    public digiToolStripButton(String text, Action<Object> command, Object commandParameter)
      : this(null, text, new DelegateCommand(command), commandParameter)
    {
    }

    /// <summary>
    /// Text-only button running a parameterless action; the command receives the button itself as
    /// its parameter.
    /// </summary>
    public digiToolStripButton(String text, Action command)
      : this(null, text, new DelegateCommand(command), null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="text">The text.</param>
    /// <param name="command">The command.</param>
    public digiToolStripButton(Image image, String text, DataBoundCommand command, Object commandParameter)
      : this(image, text, (ICommand)command, commandParameter)
    {
      // Image and Text were already set by the chained constructor; setting them again changes
      // nothing and raises no further notification.
      this.Image = image;
      this.Text = text;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="text">The text.</param>
    /// <param name="command">The command.</param>
    public digiToolStripButton(Image image, String text, DataBoundCommand command)
      : this(image, text, (ICommand)command, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="command">The command.</param>
    /// <param name="commandParameter">The command parameter.</param>
    public digiToolStripButton(Image image, DataBoundCommand command, Object commandParameter)
      : this(image, null, (ICommand)command, commandParameter)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="command">The command.</param>
    public digiToolStripButton(Image image, DataBoundCommand command)
      : this(image, null, (ICommand)command, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="command">The command.</param>
    /// <param name="commandParameter">The command parameter.</param>
    public digiToolStripButton(String text, DataBoundCommand command, Object commandParameter)
      : this(null, text, (ICommand)command, commandParameter)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripButton"/> class.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="command">The command.</param>
    public digiToolStripButton(String text, DataBoundCommand command)
      : this(null, text, (ICommand)command, null)
    {
    }
    #endregion constructors
  }
}
