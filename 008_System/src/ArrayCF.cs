/*
 * Exposes one constant used as an upper limit on array length.
 */
namespace System
{
    public class ArrayCF
    {
        public const int MaxArrayLength = 2146435071;
    }
}
