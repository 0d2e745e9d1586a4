using System;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// Names the theme style of a component type. A '*' stands for the parent style name, a '$' for
    /// the alias type's name; AlternateName is used when the component asks for its alternate style.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class MetroStyleNameAttribute : Attribute
    {
        public MetroStyleNameAttribute()
        {
        }

        public MetroStyleNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public string AlternateName { get; set; }
    }
}
