/*
 * Defines seven assembly-internal char constants, each a single uppercase letter, in a sealed
 * class.
 */
namespace App
{
    internal sealed class LetterCodes
    {
        internal const char FirstCode = 'E';
        internal const char SecondCode = 'S';
        internal const char ThirdCode = 'C';
        internal const char FourthCode = 'M';
        internal const char FifthCode = 'D';
        internal const char SixthCode = 'V';
        internal const char SeventhCode = 'H';

        /// <summary>
        /// The constructor sets nothing, since every member is a compile-time constant, so
        /// instances hold no state.
        /// </summary>
        public LetterCodes()
        {
        }
    }
}
