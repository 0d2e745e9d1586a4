using System;
using System.Collections;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// One value view over a text box, check box or combo box (see <see cref="NormalizedControl.Normalize"/>).
    /// </summary>
    public interface INormalizedControl : IDisposable
    {
        event EventHandler<ValueChangedEventArgs<object>> ValueChanged;

        Control BaseControl { get; }

        Type ControlType { get; }

        string DisplayMember { get; set; }

        IEnumerable ItemsSource { get; set; }

        object Value { get; set; }

        Type ValueType { get; }

        string ValueMember { get; set; }
    }
}
