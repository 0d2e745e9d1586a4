/*
 * Extension methods that turn IBaseFilter COM calls, which return an HRESULT plus an out value,
 * into plain return values. Most of them throw a Win32ExceptionCF for any nonzero code, positive
 * success codes included. GetPins works differently: it gathers the pins through an enumerator.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow.Interfaces
{
    static class IBaseFilterExtends
    {
        public static Guid GetClassID(this IBaseFilter filter)
        {
            Guid result;
            var retval = filter.GetClassID(out result);
            if (retval != 0)
                throw new Win32ExceptionCF(retval);
            return result;
        }
        public static IPin FindPin(this IBaseFilter filter, string id)
        {
            IPin result;
            var retval = filter.FindPin(id, out result);
            if (retval != 0)
                throw new Win32ExceptionCF(retval);
            return result;
        }
        public static FILTER_STATE GetState(this IBaseFilter filter, int milliSecsTimeout)
        {
            FILTER_STATE result;
            var retval = filter.GetState(milliSecsTimeout, out result);
            if (retval != 0)
                throw new Win32ExceptionCF(retval);
            return result;
        }
        public static IEnumerable<IPin> GetPins(this IBaseFilter filter)
        {
            var collection = new List<IPin>();

            IEnumPins enumPins;
            filter.EnumPins(out enumPins);

            while (true)
            {
                IPin pin;
                int fetched;
                // Asks for one pin per call and stops at the first nonzero result, or when no pin
                // came back.
                var result = enumPins.Next(1, out pin, out fetched);
                if (result != 0 || fetched != 1)
                    break;
                collection.Add(pin);
            }
            
            // Only the enumerator is released here; each collected pin is handed to the caller
            // still unreleased.
            Marshal.ReleaseComObject(enumPins);
            enumPins = null;

            return collection;
        }
        public static string QueryVendorInfo(this IBaseFilter filter)
        {
            string result;
            var retval = filter.QueryVendorInfo(out result);
            if (retval != 0)
                throw new Win32ExceptionCF(retval);
            return result;
        }
    }

}
