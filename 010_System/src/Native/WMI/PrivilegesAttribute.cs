/*
 * Marker attribute; its string argument is accepted but not stored.
 */
using System;

namespace System.Native.WMI
{
    internal class PrivilegesAttribute : Attribute
    {
        public PrivilegesAttribute(string value)
        {
        }
    }
}
