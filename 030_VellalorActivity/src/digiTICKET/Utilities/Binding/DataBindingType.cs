/*
 * Two binding modes, Normal and Safe; Normal is the default value 0.
 */
namespace Vellalor.Activity.digiTICKET.Utilities.Binding
{
    public enum DataBindingType {
        Normal,
        Safe
    }
}
