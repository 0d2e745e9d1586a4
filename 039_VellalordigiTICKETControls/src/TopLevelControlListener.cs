/*
 * Tracks the Form that contains a control by keeping a stack of the control and its ancestors,
 * with the owner at the bottom and the outermost ancestor on top. Each non-Form ancestor is
 * watched for ParentChanged. When one of them changes parent, the stack is popped back down to it
 * and the new parent chain is pushed. TopLevelControlChanged fires whenever a Form is pushed or
 * popped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls
{
  public class TopLevelControlListener : Disposable
  {
    Stack<Control> _Ancestors = new Stack<Control>();

    public event EventHandler TopLevelControlChanged;

    public Control TopLevelControl
    {
      get
      {
        EnsureNotDisposed();
        // Peeks at the outermost ancestor. The result is null when that ancestor is not a Form,
        // for example a control not yet placed on a form.
        return _Ancestors.Peek() as Form;
      }
    }

    public TopLevelControlListener(Control owner)
    {
      Add(owner);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_Ancestors != null)
        {
          // Popping through RemoveTop unhooks every handler that Add attached and raises the event
          // for a departing Form before the subscribers are cleared.
          while (_Ancestors.Count > 0)
            RemoveTop();

          _Ancestors = null;
        }

        TopLevelControlChanged = null;
      }

      base.Dispose(disposing);
    }

    public void OnTopLevelControlChanged() => TopLevelControlChanged?.Invoke(this, EventArgs.Empty);

    [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
    void Add(Control value)
    {
      Control cur = value;
      do
      {
        _Ancestors.Push(cur);
        // A Form gets no ParentChanged handler, yet the walk still continues to its Parent if it
        // has one.
        if (cur is Form)
          OnTopLevelControlChanged();
        else
        {
          cur.ParentChanged += OnAncestorParentChanged;
        }
      }
      while ((cur = cur.Parent) != null);
    }

    void RemoveTop()
    {
      Control cur = _Ancestors.Pop();
      if (cur is Form)
        OnTopLevelControlChanged();
      else
      {
        cur.ParentChanged -= OnAncestorParentChanged;
      }
    }

    void OnAncestorParentChanged(object sender, EventArgs e)
    {
      var source = (Control)sender;
      Control parent = source.Parent;
      // For example, with owner, panel and form on the stack, a new parent for the panel pops the
      // form and raises the event, then pushes the new chain above the panel.
      while (_Ancestors.Peek() != source)
        RemoveTop();
      if (parent != null)
        Add(parent);
    }
  }
}
