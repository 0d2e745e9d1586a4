/*
 * Extension methods read a pin's direction and name. They throw on a null pin, and the name read
 * returns an empty string if QueryPinInfo fails.
 */
namespace System.Native.DirectShow
{
    internal static class PinExtends
    {
        public static PIN_DIRECTION QueryDirection(this IPin source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            PIN_DIRECTION result;
            source.QueryDirection(out result);

            return result;
        }

        /// <summary>
        /// Gets the pin name.
        /// </summary>
        public static string QueryPinName(this IPin source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            string result = string.Empty;
            PIN_INFO pinInfo;
            // A negative HRESULT skips the copy, leaving the empty string as the result.
            if (source.QueryPinInfo(out pinInfo) >= 0)
            {
                // The filter reference from PIN_INFO is cleared so that only the name is kept.
                pinInfo.filter = null;
                result = pinInfo.name;
            }

            return result;
        }
    }
}
