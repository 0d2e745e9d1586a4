/*
 * Memberless marker attribute; only its presence carries meaning.
 */
namespace System.Native.WMI
{
    public class SupportsDeleteAttribute : Attribute
    {
        public SupportsDeleteAttribute()
        {
        }
    }
}
