/*
 * Extension methods that turn IMoniker calls with out and ref parameters into plain return values,
 * each throwing ArgumentNullException for a null moniker. The shorter overloads pass null for the
 * bind context and the left moniker. Enumerate turns the IEnumMoniker from Enum into a lazily read
 * sequence. GetPropertyBag combines a class id lookup with BindToStorage, and the boolean helpers
 * turn HRESULT or flag outputs into true or false.
 */
namespace System.Runtime.InteropServices.ComTypes
{
    using System;
    using System.Collections.Generic;

    public static class MonikerExtends
    {
        /// <summary>
        /// The wrappers share one pattern: check source, call the COM method with out parameters,
        /// return the out value. Failing HRESULTs from these void interface methods surface as
        /// exceptions from the interop layer.
        /// </summary>
        public static object BindToObject(this IMoniker source, IBindCtx pbc, IMoniker pmkToLeft, Guid riidResult)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            object result;
            // riidResult is a by-value copy, so whatever the COM method writes through the ref
            // argument never reaches the caller's Guid.
            source.BindToObject(pbc, pmkToLeft, ref riidResult, out result);
            return result;
        }

        public static object BindToObject(this IMoniker source, Guid riidResult)
        {
            return BindToObject(source, null, null, riidResult);
        }

        public static object BindToStorage(this IMoniker source, IBindCtx pbc, IMoniker pmkToLeft, Guid riidResult)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            object result;
            source.BindToStorage(pbc, pmkToLeft, ref riidResult, out result);
            return result;
        }

        public static object BindToStorage(this IMoniker source, Guid riidResult)
        {
            return BindToStorage(source, null, null, riidResult);
        }

        public static IMoniker CommonPrefixWith(this IMoniker source, IMoniker pmkOther)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            IMoniker result;
            source.CommonPrefixWith(pmkOther, out result);
            return result;
        }

        public static IMoniker ComposeWith(this IMoniker source, IMoniker pmkRight, bool fOnlyIfNotGeneric)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            IMoniker result;
            source.ComposeWith(pmkRight, fOnlyIfNotGeneric, out result);
            return result;
        }

        public static IEnumMoniker Enum(this IMoniker source, bool fForward)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            IEnumMoniker result;
            source.Enum(fForward, out result);
            return result;
        }

        public static IEnumMoniker Enum(this IMoniker source)
        {
            return Enum(source, true);
        }

        /// <summary>
        /// Because this is an iterator, nothing runs until the first MoveNext, so a null source
        /// only throws then, from Enum. Each Next call asks for one moniker into the single-slot
        /// buffer, and the loop stops at the first result other than 0 (S_OK). The enumerator is
        /// released only when that loop ends, not when a caller stops iterating early.
        /// </summary>
        public static IEnumerable<IMoniker> Enumerate(this IMoniker source, bool fForward)
        {
            IEnumMoniker enumMoniker = MonikerExtends.Enum(source, fForward);
            IMoniker[] buffer = new IMoniker[1];
            while (enumMoniker.Next(1, buffer, System.IntPtr.Zero) == 0)
            {
                yield return buffer[0];
            }

            Marshal.ReleaseComObject(enumMoniker);

            yield break;
        }

        public static IEnumerable<IMoniker> Enumerate(this IMoniker source)
        {
            return Enumerate(source, true);
        }

        public static Guid GetClassId(this IMoniker source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Guid result;
            source.GetClassID(out result);
            return result;
        }

        public static string GetDisplayName(this IMoniker source, IBindCtx pbc, IMoniker pmkToLeft)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            string result;
            source.GetDisplayName(pbc, pmkToLeft, out result);
            return result;
        }

        public static string GetDisplayName(this IMoniker source)
        {
            return GetDisplayName(source, null, null);
        }

        public static bool GetIsDirty(this IMoniker source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // IsDirty returns 0 (S_OK) when the object has changed since it was last saved and
            // another success code otherwise, so 0 maps to true.
            return source.IsDirty() == 0;
        }

        /// <summary>
        /// Looks up a Guid for Native.IPropertyBag through Native.Win32.TryGetClassId and throws
        /// InvalidOperationException if that fails. It then binds to storage with no bind context
        /// or left moniker and casts the result.
        /// </summary>
        internal static Native.IPropertyBag GetPropertyBag(this IMoniker source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Guid classId;
            if (!Native.Win32.TryGetClassId<Native.IPropertyBag>(out classId))
            {
                throw new InvalidOperationException("Unable to get class Id");
            }

            return (Native.IPropertyBag)BindToStorage(source, classId);
        }

        public static long GetSizeMax(this IMoniker source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            long result;
            source.GetSizeMax(out result);
            return result;
        }

        public static DateTime GetTimeOfLastChange(this IMoniker source, IBindCtx pbc, IMoniker pmkToLeft)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            FILETIME fileTime;
            source.GetTimeOfLastChange(pbc, pmkToLeft, out fileTime);
            return fileTime.ToDateTimeLocal();
        }

        public static DateTime GetTimeOfLastChange(this IMoniker source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return GetTimeOfLastChange(source, null, null);
        }

        public static int Hash(this IMoniker source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            int result;
            source.Hash(out result);
            return result;
        }

        public static IMoniker Inverse(this IMoniker source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            IMoniker result;
            source.Inverse(out result);
            return result;
        }

        /// <summary>
        /// The bind context and left moniker arguments are not passed on; any nonzero moniker type
        /// reported through pdwMksys counts as true.
        /// </summary>
        public static bool IsSystemMoniker(this IMoniker source, IBindCtx pbc, IMoniker pmkToLeft)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            int pdwMksys;
            source.IsSystemMoniker(out pdwMksys);
            return pdwMksys != 0;
        }

        public static bool IsSystemMoniker(this IMoniker source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Repeats the null check, then delegates to the three-argument overload, which ignores
            // its two extra arguments.
            return IsSystemMoniker(source, null, null);
        }

        /// <summary>
        /// ppmkToLeft is passed by ref to Reduce, but it is a parameter copy, so any replacement
        /// the COM method writes is not seen by the caller.
        /// </summary>
        public static IMoniker Reduce(this IMoniker source, IBindCtx pbc, int dwReduceHowFar, IMoniker ppmkToLeft)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            IMoniker result;
            source.Reduce(pbc, dwReduceHowFar, ref ppmkToLeft, out result);
            return result;
        }

        public static IMoniker RelativePathTo(this IMoniker source, IMoniker pmkOther)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            IMoniker result;
            source.RelativePathTo(pmkOther, out result);
            return result;
        }

        /// <summary>
        /// Success means at least one character of the display name was consumed. pchEaten and
        /// ppmkOut come back exactly as the COM method set them, and a failing HRESULT is raised as
        /// an exception rather than returning false.
        /// </summary>
        public static bool TryParseDisplayName(this IMoniker source, IBindCtx pbc, IMoniker pmkToLeft, string pszDisplayName, out int pchEaten, out IMoniker ppmkOut)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            source.ParseDisplayName(pbc, pmkToLeft, pszDisplayName, out pchEaten, out ppmkOut);
            return pchEaten > 0;
        }

        public static bool TryParseDisplayName(this IMoniker source, string pszDisplayName, out int pchEaten, out IMoniker ppmkOut)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return TryParseDisplayName(source, null, null, pszDisplayName, out pchEaten, out ppmkOut);
        }
    }
}
