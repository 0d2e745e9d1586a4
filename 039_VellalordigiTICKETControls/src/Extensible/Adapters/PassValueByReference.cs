/*
 * Callback that receives a component and a value by ref, so it can read the value and replace it.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal delegate void PassValueByReference<TComponent, T>(TComponent component, ref T value);
}
