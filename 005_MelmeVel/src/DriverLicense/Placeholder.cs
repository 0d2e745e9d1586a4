/*
 * Declares an empty sealed class with only a parameterless constructor.
 */
namespace DriverLicense
{
    sealed class Placeholder
    {
        public Placeholder()
        {
        }
    }
}
