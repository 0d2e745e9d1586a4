/*
 * Shrinks the attached control so it does not sit under the on-screen input panel while that panel
 * is shown, and puts it back when the panel hides. Attaching a control creates the InputPanel
 * once, subscribes to EnabledChanged, and adjusts at once if the panel is already open. Detaching
 * (a null new value) unsubscribes and disposes the panel. OnInputPanelShown records the original
 * bounds and dock style in fields, and OnInputPanelHidden reads them back. The flags make sure
 * hiding undoes only what showing changed.
 */
using System;
using System.Drawing;
using System.ServiceModel;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  internal class AdjustForInputPanelControlBehavior<TComponent> : Behavior<TComponent> where TComponent : Control, IExtensibleObject<TComponent>
  {
    #region Protected Override Members
    protected override void OnAssociatedObjectChanged(TComponent oldValue, TComponent newValue)
    {
      if (newValue != null)
      {
        // The panel is created only when none exists yet, so moving the behavior from one control
        // to another keeps the same panel and its single subscription.
        if (_InputPanel == null)
        {
          _InputPanel = new InputPanel();
          _InputPanel.EnabledChanged += this.OnInputPanelEnabledChanged;
        }

        // Covers a panel that is already open when the control is attached, since no
        // EnabledChanged event would arrive for it.
        if (_InputPanel.Enabled)
        {
          this.OnInputPanelShown(newValue, _InputPanel.Bounds);
        }
      }
      else if (_InputPanel != null)
      {
        _InputPanel.EnabledChanged -= this.OnInputPanelEnabledChanged;
        _InputPanel.Dispose();
        _InputPanel = null;
      }
      // The base is told about the change after the panel work, whichever branch ran.
      base.OnAssociatedObjectChanged(oldValue, newValue);
    }
    #endregion
    #region Private Methods Members
    private void OnInputPanelEnabledChanged(object sender, EventArgs e)
    {
      if (_InputPanel.Enabled)
      {
        this.OnInputPanelShown(AssociatedObject, _InputPanel.Bounds);
      }
      else
      {
        OnInputPanelHidden(AssociatedObject);
      }
    }

    /// <summary>
    /// Reduces the control's height by the part the panel covers, unless there is no overlap or the
    /// panel covers the whole control.
    /// </summary>
    protected virtual void OnInputPanelShown(TComponent component, Rectangle inputPanelBounds)
    {
      // The parent-relative bounds are converted to screen coordinates so they can be compared
      // with the panel bounds; a control with no parent uses its own bounds as they are.
      var controlBounds = (component.Parent != null) ? component.Parent.RectangleToScreen(component.Bounds) : component.Bounds;
      var subtractionAreaBounds = Rectangle.Intersect(controlBounds, inputPanelBounds);

      // Example: a control spans screen rows 0 to 300 and the panel spans rows 220 to 300, so the
      // overlap is 80 high and the control ends up 220 high.
      if ((subtractionAreaBounds != Rectangle.Empty) && (subtractionAreaBounds != controlBounds))
      {
        _PreviousBounds = component.Bounds;
        // A docked control's size is set by its parent's layout, so Bottom, Left and Right docking
        // is cleared and Fill becomes Top, which lets the new height hold. Any other DockStyle
        // value throws.
        switch (component.Dock)
        {
          case DockStyle.None:
          case DockStyle.Top:
            _ComponentDockStyleChanged = false;
            break;
          case DockStyle.Bottom:
          case DockStyle.Left:
          case DockStyle.Right:
            _PreviousDockStyle = component.Dock;
            component.Dock = DockStyle.None;
            _ComponentDockStyleChanged = true;
            break;
          case DockStyle.Fill:
            _PreviousDockStyle = component.Dock;
            component.Dock = DockStyle.Top;
            _ComponentDockStyleChanged = true;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }

        component.Height -= subtractionAreaBounds.Height;
        _ComponentResized = true;
      }
      else
      {
        _ComponentResized = false;
        _ComponentDockStyleChanged = false;
      }
    }

    /// <summary>
    /// Does nothing unless the last show resized the control. The saved dock style is restored
    /// first and the saved bounds are applied after it.
    /// </summary>
    protected virtual void OnInputPanelHidden(TComponent component)
    {
      if (_ComponentResized)
      {
        if (_ComponentDockStyleChanged)
        {
          component.Dock = _PreviousDockStyle;
          _ComponentDockStyleChanged = false;
        }
        component.Bounds = _PreviousBounds;
        _ComponentResized = false;
      }
    }
    #endregion
    #region Private Fields Members
    private InputPanel _InputPanel;
    /// <summary>
    /// Holds the parent-relative bounds from before the resize.
    /// </summary>
    private Rectangle _PreviousBounds;
    private bool _ComponentResized;
    private bool _ComponentDockStyleChanged;
    /// <summary>
    /// Holds a meaningful value only while _ComponentDockStyleChanged is true.
    /// </summary>
    private DockStyle _PreviousDockStyle;
    #endregion
  }

}
