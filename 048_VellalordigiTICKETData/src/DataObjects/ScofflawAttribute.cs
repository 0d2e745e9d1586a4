using System;

namespace Vellalor.digiTICKET.Data.DataObjects
{
    /// <summary>
    /// Only class declarations can carry this attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ScofflawAttribute : System.Attribute
    {
        string _desc;
        /// <summary>
        /// Returns null unless a value is assigned.
        /// </summary>
        public string Description { get => _desc; set => _desc = value; }
    }
}
