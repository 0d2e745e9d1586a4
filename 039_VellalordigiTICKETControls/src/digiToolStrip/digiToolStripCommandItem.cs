using Vellalor.digiTICKET.Utilities;
using System;
using System.Windows.Forms;
using System.Windows.Input;

namespace Vellalor.digiTICKET.Controls.digiToolStrip
{
  /// <summary>
  /// Base for toolbar items that run an ICommand when their underlying ToolStripItem is clicked.
  /// </summary>
  public abstract class digiToolStripCommandItem : digiToolStripItem
  {
    #region fields and properties
    /// <summary>
    /// Property names passed to OnPropertyChanged; they must match the property names for bindings
    /// to update.
    /// </summary>
    private const string COMMAND = "Command";
    private const string COMMAND_PARAMETER = "CommandParameter";

    /// <summary>
    /// The backing property for the <see cref="Command"/> property.
    /// </summary>
    private ICommand _Command;
    
    /// <summary>
    /// Gets or sets the command.
    /// </summary>
    /// <value>The command.</value>
    public ICommand Command
    {
      get
      {
        return _Command;
      }

      set
      {
        // Reference comparison, so assigning the same command again raises no change notification.
        if (_Command != value)
        {
          _Command = value;

          OnPropertyChanged(COMMAND);
        }
      }
    }

    /// <summary>
    /// The backing property for the <see cref="CommandParameter"/> property.
    /// </summary>
    private Object _CommandParameter;
    
    /// <summary>
    /// Gets or sets the parameter to send with the <see cref="Command"/>.
    /// </summary>
    /// <value>The command parameter.</value>
    public Object CommandParameter
    {
      get
      {
        return _CommandParameter;
      }

      set
      {
        // Uses reference comparison on object, so a boxed value equal to the current one still
        // counts as a change and raises the notification.
        if (_CommandParameter != value)
        {
          _CommandParameter = value;

          OnPropertyChanged(COMMAND_PARAMETER);
        }
      }
    }
    #endregion fields and property

    /// <summary>
    /// Initializes a new instance of the <see cref="digiToolStripCommandItem"/> class.
    /// </summary>
    protected digiToolStripCommandItem(ToolStripItem toolStripItem, ICommand command, Object commandParameter)
      : base(toolStripItem)
    {
      // The base constructor has already received toolStripItem by this point, so this check runs
      // only after the base constructor finishes.
      if (toolStripItem == null)
      {
        throw new ArgumentNullException("toolStripItem");
      }

      this.Command = command;
      this.CommandParameter = commandParameter;
      // The handler stays attached for the lifetime of the ToolStripItem; nothing here detaches
      // it.
      toolStripItem.Click += this.OnClick;
    }

    /// <summary>
    /// Called when the item is clicked.
    /// </summary>
    /// <param name="sender">The item being clicked.</param>
    /// <param name="e">Arguments regarding this click.</param>
    private void OnClick(Object sender, EventArgs e)
    {
      // Shared click guard: the command runs only when digiButton allows a click, and
      // ClickFinished is called afterwards so that later clicks are let through again.
      if (digiButton.CanClick())
      {
        // Without an explicit parameter the item itself is sent to the command, so the command can
        // always tell which item raised it.
        _Command.TryExecute(_CommandParameter ?? this);
        // Skipped if TryExecute throws, so the guard is not released in that case.
        digiButton.ClickFinished();
      }
    }
  }
}
