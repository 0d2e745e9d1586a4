/*
 * Holds one read-only entry of name, value and type; the constructor is internal, so only code in
 * this assembly creates entries.
 */
namespace System.Runtime.Serialization
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public struct SerializationEntry
    {
        public readonly Type ObjectType;
        public readonly object Value;
        public readonly string Name;
        internal SerializationEntry(string name, object value, Type objectType)
        {
            this.Value = value;
            this.Name = name;
            this.ObjectType = objectType;
        }
    }
}
