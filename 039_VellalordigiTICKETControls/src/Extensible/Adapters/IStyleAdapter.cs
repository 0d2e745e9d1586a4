/*
 * Declares a disposable adapter exposing a settable style of type TStyle and a StyleChanged event
 * carrying ValueChangedEventArgs of that type.
 */
using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters {
    public interface IStyleAdapter<TStyle> : IDisposable {
        event EventHandler<ValueChangedEventArgs<TStyle>> StyleChanged;
        TStyle Style { get; set; }
    }
}
