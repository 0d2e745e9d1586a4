/*
 * Holds a settable command and its parameter; disposing the adapter releases it.
 */
using System;
using System.Windows.Input;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public interface ICommandingAdapter : IDisposable
    {
        ICommand Command { get; set; }
        object CommandParameter { get; set; }
    }
}
