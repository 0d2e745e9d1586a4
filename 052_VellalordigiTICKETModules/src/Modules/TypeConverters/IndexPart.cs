/*
 * Names index positions zero through twenty.
 */
namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    public enum IndexPart
    {
        /// <summary>
        /// Default numbering makes each value equal its position: Zero is 0, Twenty is 20.
        /// </summary>
        Zero,
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Eleven,
        Twelve,
        Thirteen,
        Fourteen,
        Fifteen,
        Sixteen,
        Seventeen,
        Eighteen,
        Nineteen,
        Twenty,
    }
}
