/*
 * Extension methods on the COM bind context IBindCtx that turn its out- and ref-parameter calls
 * into return values. Each one throws ArgumentNullException on a null source and then calls the
 * matching interface method. EnumerateObjectParam uses EnumObjectParam to yield the
 * object-parameter keys one at a time.
 */
namespace System.Runtime.InteropServices.ComTypes
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public static class BindCtxExtends
    {
        public static IEnumerable<string> EnumerateObjectParam(this IBindCtx source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            IEnumString enumerator = source.EnumObjectParam();
            // The one-slot buffer is reused on every Next call, and each call asks for exactly one
            // string.
            string[] rgelt = new string[1];
            // Next returns 0 only when that one string was fetched, and any other result ends the
            // loop.
            while (enumerator.Next(1, rgelt, IntPtr.Zero) == 0)
            {
                yield return rgelt[0];
            }
            Marshal.ReleaseComObject(enumerator);
        }

        public static IEnumString EnumObjectParam(this IBindCtx source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            IEnumString ppenum;
            source.EnumObjectParam(out ppenum);
            return ppenum;
        }

        public static BIND_OPTS GetBindOptions(this IBindCtx source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // cbStruct must hold the structure's size before the call, because GetBindOptions
            // reads it to learn how much it may fill.
            var pbindopts = new BIND_OPTS
            {
                cbStruct = Marshal.SizeOf(typeof(BIND_OPTS))
            };
            source.GetBindOptions(ref pbindopts);
            return pbindopts;
        }

        public static object GetObjectParam(this IBindCtx source, string pszKey)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            object ppunk;
            source.GetObjectParam(pszKey, out ppunk);
            return ppunk;
        }

        public static IRunningObjectTable GetRunningObjectTable(this IBindCtx source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            IRunningObjectTable pprot;
            source.GetRunningObjectTable(out pprot);
            return pprot;
        }
    }
}
