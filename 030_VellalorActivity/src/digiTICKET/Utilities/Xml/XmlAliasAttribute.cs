/*
 * Class-level attribute that holds one alias string per use; several can be stacked on one class.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Xml
{
    /// <summary>
    /// Derived classes do not inherit these aliases.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class XmlAliasAttribute : Attribute
    {
        public string Name { get; private set; }

        public XmlAliasAttribute(string name)
        {
            this.Name = name;
        }
    }
}
