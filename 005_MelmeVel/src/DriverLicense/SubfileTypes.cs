/*
 * Defines seven single-character subfile category codes as constants. The class has no instance
 * state.
 */
namespace DriverLicense
{
    internal sealed class SubfileTypes
    {
        internal const char CategoryE = 'E';
        internal const char CategoryS = 'S';
        internal const char CategoryC = 'C';
        internal const char CategoryM = 'M';
        internal const char CategoryD = 'D';
        internal const char CategoryV = 'V';
        internal const char CategoryH = 'H';

        public SubfileTypes()
        {
        }
    }
}
