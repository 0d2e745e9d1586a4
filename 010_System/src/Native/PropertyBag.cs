/*
 * In-memory IPropertyBag backed by a dictionary. Write stores or overwrites by name and always
 * returns 0. Read returns E_INVALIDARG for an unknown name. The indexer turns any nonzero result
 * into a Win32Exception, and the extension methods turn results into bool returns.
 */
using System.Collections.Generic;
using System.ComponentModel;


namespace System.Native
{

    internal class PropertyBag : IPropertyBag
    {
        /// <summary>
        /// The default comparer is used, so names are case-sensitive and a null name throws
        /// ArgumentNullException.
        /// </summary>
        private Dictionary<string, object> _Values = new Dictionary<string, object>();

        private const int E_INVALIDARG = unchecked((int)0x80070057L);


        public object this[string propertyName]
        {
            get
            {
                // A placeholder that Read replaces only on success.
                object value = new object();

                int hr = Read(propertyName, ref value, null);

                if (hr != 0)
                {
                    // Only an unknown name reaches this line, and the exception carries the
                    // HRESULT as its code.
                    throw new Win32Exception(hr);
                }

                return value;

            }

            set
            {
                int hr = Write(propertyName, ref value);

                if (hr != 0)
                {
                    throw new Win32Exception(hr);
                }
            }
        }

        public int Read(string propertyName, ref object value, IErrorLog errorLog)
        {
            int hr;

            if (_Values.TryGetValue(propertyName, out object item))
            {
                value = item;

                hr = 0;
            }
            else
            {
                hr = E_INVALIDARG;
            }

            return hr;
        }

        public int Write(string propertyName, ref object value)
        {
            // A duplicate name overwrites the earlier value.
            _Values[propertyName] = value;

            return 0;
        }

        ~PropertyBag()
        {
            _Values = null;
        }
    }

    internal static class PropertyBagExtends
    {
        public static bool TryRead(this IPropertyBag source, string pszPropName, out object pVar)
        {
            if (source is null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            object value = new object();

            // A stored null counts as a failure here: Read succeeds, but pVar is null, so TryRead
            // returns false.
            pVar = source.Read(pszPropName, ref value, null) == 0 ? value : null;

            return pVar is not null;
        }

        public static bool TryWrite(this IPropertyBag source, string pszPropName, object pVar)
        {
            if (source is null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // True only when Write returns 0, which PropertyBag always does.
            return source.Write(pszPropName, ref pVar) == 0;
        }
    }
}
