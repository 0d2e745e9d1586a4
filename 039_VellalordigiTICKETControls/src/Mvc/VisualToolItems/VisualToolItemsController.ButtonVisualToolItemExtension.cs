/*
 * Makes a button visual tool item usable as an extension of an extensible owner. Attach stores the
 * owner for subclasses, and any Detach call resets it to default.
 */
using System.ServiceModel;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems
{
    public abstract class ButtonVisualToolItemExtensionBase<T> : Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.ButtonVisualToolItem, IExtension<T> where T : IExtensibleObject<T>
    {
        protected T Owner
        {
            get;
            private set;
        }

        public virtual void Attach(T owner)
        {
            Owner = owner;
        }

        public virtual void Detach(T owner)
        {
            Owner = default(T);
        }
    }
}
