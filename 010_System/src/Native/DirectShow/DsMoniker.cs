/*
 * Wraps a COM moniker so that device monikers can be created, queried and bound from managed code.
 * The extension methods turn the out-parameter moniker calls into return values. DsMoniker keeps
 * the wrapped moniker in MPUnknown. It can build that moniker by parsing a display name through a
 * temporary bind context. Properties are read by binding the moniker to storage as an IPropertyBag
 * and reading one named entry. Bind asks for an object by the interface GUID of a type. Bind and
 * GetPropBagValue return null on failure instead of throwing.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
    internal static class MonikerExtends
    {
        /// <summary>
        /// Gets the class ID.
        /// </summary>
        public static Guid GetClassID(this IMoniker source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Guid guid;
            // The ComTypes IMoniker signature reports failure as a COMException, so only a
            // successful call reaches the return.
            source.GetClassID(out guid);

            return guid;
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public static string GetDisplayName(this IMoniker source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            string displayName;
            // Null bind context and null left moniker are passed, so the name is taken from this
            // moniker alone.
            source.GetDisplayName(null, null, out displayName);

            return displayName;
        }
    }

    [ComVisible(false)]
    public class DsMoniker
    : DsObject<IMoniker>
    {
        public Guid ClassId
        {
            // Returns Guid.Empty when no moniker is wrapped, for example after the parameterless
            // constructor.
            get { return MPUnknown == null ? Guid.Empty : MPUnknown.GetClassID(); }
        }

        public string DevicePath
        {
            // Returns the moniker's display name, or an empty string when no moniker is wrapped.
            get { return MPUnknown == null ? string.Empty : MPUnknown.GetDisplayName(); }
        }

        /// <summary>
        /// Display name of this moniker
        /// </summary>
        public string Name
        {
            get
            {
                // Get Name from PropertyBag
                return GetPropBagValue("FriendlyName");
            }
        }

        public string this[string value]
        {
            get
            {
                // Reads any named property bag entry. It yields null if the entry is missing, is
                // not a string, or the read fails.
                return GetPropBagValue(value);
            }
        }

        /// <summary>
        /// Wraps no moniker, so ClassId and DevicePath return defaults and Bind returns null.
        /// </summary>
        public DsMoniker()
        : base(IntPtr.Zero)
        {
        }

        public DsMoniker(IMoniker moniker)
            : base(moniker)
        {
        }

        /// <summary>
        /// Fast constructor
        /// </summary>
        public DsMoniker(string moniker)
        {
            IBindCtx ctx = null;
            try
            {
                // Convert the display name to a moniker.
                int hr = Win32.CreateBindCtx(out ctx);
                // Parsing is attempted only if the bind context was created; otherwise this
                // constructor leaves MPUnknown unset.
                if (hr >= 0)
                {
                    int eaten = 0;

                    // eaten receives the count of parsed characters but is not checked afterwards.
                    hr = Win32.MkParseDisplayName(ctx, moniker, ref eaten, out MPUnknown);
                    Assert(hr >= 0);
                }
            }
            finally
            {
                // The bind context is released whether or not parsing succeeded, while the parsed
                // moniker is kept.
                if (ctx != null)
                {
                    Marshal.ReleaseComObject(ctx);
                }
            }
        }

        public object Bind(Type type)
        {
            object obj = null;
            if (MPUnknown != null)
            {
                // A type without a GUID gives Guid.Empty and is skipped, so null is returned.
                Guid guid = type.GUID;
                if (guid != Guid.Empty)
                {
                    try
                    {
                        MPUnknown.BindToObject(null, null, ref guid, out obj);
                    }
                    catch
                    {
                        // Any failure while binding becomes a null result instead of an exception.
                        obj = null;
                    }
                }
            }
            return obj;
        }

        protected string GetPropBagValue(string sPropName)
        {
            string sValue = null;

            if (MPUnknown != null)
            {
                IPropertyBag var = null;
                try
                {
                    // Get the PropertyBag of the moniker
                    object retobj;
                    Guid guid = typeof(IPropertyBag).GUID;
                    MPUnknown.BindToStorage(null, null, ref guid, out retobj);

                    var = (IPropertyBag)retobj;

                    // Get the name property from the bag
                    object pVal = null;
                    // A null error log is passed to Read.
                    int hr = var.Read(sPropName, ref pVal, null);
                    Assert(hr == (int)HRESULT.S_OK);

                    // A failed HRESULT leaves sValue null, and a non-string value also becomes
                    // null through the as cast.
                    if (hr >= 0)
                    {
                        sValue = pVal as String;
                    }
                }
                catch
                {
                }
                finally
                {
                    // The bag is released in finally, so it is freed on both success and
                    // exception.
                    if (var != null)
                    {
                        Marshal.ReleaseComObject(var);
                    }
                }
            }
            return sValue;
        }
    }
}
