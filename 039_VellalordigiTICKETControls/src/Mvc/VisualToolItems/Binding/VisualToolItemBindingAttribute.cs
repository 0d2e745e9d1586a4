/*
 * Class attribute naming the VisualToolItemBinding subtype to build for a tool item. The
 * constructor rejects null or unrelated types. CreateBinding then instantiates the stored type,
 * passing the item as its single constructor argument.
 */
using System;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding
{
    /// <summary>
    /// With Inherited = false, derived classes do not pick up this attribute from their base class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    internal class VisualToolItemBindingAttribute : Attribute
    {
        public Type Type { get; private set; }

        public VisualToolItemBindingAttribute([NotNull] Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (!typeof(VisualToolItemBinding).IsAssignableFrom(type))
            {
                throw new InvalidCastException(string.Format("Type '{0}' cannot be assigned to {1}", type.Name, typeof(VisualToolItemBinding).Name));
            }

            this.Type = type;
        }

        public VisualToolItemBinding CreateBinding(IVisualToolItem item)
        {
            // The stored type needs a public constructor that accepts the item; otherwise
            // Activator throws MissingMethodException.
            return (VisualToolItemBinding)Activator.CreateInstance(this.Type, item);
        }
    }
}
