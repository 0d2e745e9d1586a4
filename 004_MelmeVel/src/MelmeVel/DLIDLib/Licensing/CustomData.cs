using System;
using Microsoft.VisualBasic;
namespace MelmeVel.DLIDLib.Licensing
{
    /// <summary>
    /// Used to store custom data associated with a license.
    /// </summary>
    [Serializable]
    public struct CustomData
    {
        /// <summary>
        /// Public mutable fields; lookups in License match on Name with case-sensitive comparison.
        /// </summary>
        public string Name;
        public string Value;

        /// <summary>
        /// this() zero-initialises the struct before the fields are assigned.
        /// </summary>
        public CustomData(string Name, string Value) : this()
        {
            this.Name = Name;
            this.Value = Value;
        }
    }
}
