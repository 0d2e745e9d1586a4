/*
 * Lets an object report through IsBusy whether it is currently busy.
 */
namespace Vellalor.Activity.digiTICKET.Utilities.Binding
{
    public interface IBusy
    {
        bool IsBusy { get; }
    }
}
