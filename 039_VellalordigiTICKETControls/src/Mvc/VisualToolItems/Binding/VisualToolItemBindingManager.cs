/*
 * Keeps one binding per visual tool item and attaches view controllers for the views the item
 * appears in. Add looks up the item's binding by reference. If there is none, it creates one
 * through the VisualToolItemBindingAttribute on the item's type. It then asks the provider for a
 * controller for the view and adds that controller to the binding. Every lookup also drops
 * bindings whose item can no longer be retrieved, so Add prunes the list as a side effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding
{
    internal class VisualToolItemBindingManager
    {
        public void Add([NotNull] IVisualToolItem item, [NotNull] object view)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            var binding = GetOrCreateBinding(item);
            // The controller is created after the binding has been created and stored. A view the
            // provider cannot handle therefore throws while the new binding stays in the list.
            var viewController = this.CreateViewController(view);
            binding.Add(viewController);
        }

        [Pure, NotNull]
        private IViewController CreateViewController([NotNull] object view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            IViewController result;
            // A view for which the provider has no controller throws InvalidOperationException.
            if (!this._ViewControllerProvider.TryGetItem(view, out result))
            {
                throw new InvalidOperationException("Unable to create view controller");
            }
            return result;
        }

        [NotNull]
        private VisualToolItemBinding GetOrCreateBinding(IVisualToolItem item)
        {
            VisualToolItemBinding result;
            if (!this.TryGetBinding(item, out result))
            {
                var bindingAttribute = item.GetType().GetCustomAttributes(typeof(VisualToolItemBindingAttribute)).Cast<VisualToolItemBindingAttribute>().FirstOrDefault();
                if (bindingAttribute == null)
                {
                    throw new InvalidOperationException("VisualToolItemBindingAttribute not set");
                }
                result = CreateBinding(item);
                this._Bindings.Add(result);
            }
            return result;
        }

        private void RemoveBinding([NotNull] VisualToolItemBinding binding)
        {
            if (binding == null)
            {
                throw new ArgumentNullException("binding");
            }

            this._Bindings.Remove(binding);
        }

        private bool TryGetBinding(IVisualToolItem visualToolItem, out VisualToolItemBinding result)
        {
            result = null;
            // Iterates a copy because RemoveBinding changes the list inside the loop, and changing
            // a List while enumerating it would throw.
            var bindings = this._Bindings.ToArray();

            foreach (var binding in bindings)
            {
                IVisualToolItem item;
                if (binding.TryGetItem(out item))
                {
                    if (ReferenceEquals(item, visualToolItem))
                    {
                        result = binding;
                    }
                }
                else
                {
                    // A binding whose TryGetItem fails is removed, so stale entries disappear
                    // during the next lookup.
                    this.RemoveBinding(binding);
                }
            }

            return result != null;
        }

        public static VisualToolItemBindingManager Default
        {
            get { return _Default; }
        }

        [Pure, NotNull]
        private static VisualToolItemBinding CreateBinding(IVisualToolItem visualToolItem)
        {
            // FirstOrDefault takes the first attribute if several are returned; the attribute
            // itself builds the binding.
            var bindingAttribute = visualToolItem.GetType().GetCustomAttributes(typeof(VisualToolItemBindingAttribute)).Cast<VisualToolItemBindingAttribute>().FirstOrDefault();
            if (bindingAttribute == null)
            {
                throw new InvalidOperationException("VisualToolItemBindingAttribute not set");
            }

            return bindingAttribute.CreateBinding(visualToolItem);
        }

        /// <summary>
        /// Holds the bindings for this instance; Default exposes one instance shared by all its
        /// callers.
        /// </summary>
        private IList<VisualToolItemBinding> _Bindings = new List<VisualToolItemBinding>();

        /// <summary>
        /// Fixed at construction; CreateViewController asks only this provider.
        /// </summary>
        private IAssociatedItemProvider<IViewController> _ViewControllerProvider = new ViewControllers.ToolStripItemControllers.ToolStripItemControllerProvider();

        private static VisualToolItemBindingManager _Default = new VisualToolItemBindingManager();
    }
}
