/*
 * Generic base for a controller extension that attaches to an owner object and builds, caches and
 * tears down a list of toolbar items through one SynchronizedVisualPart. The part is created on
 * first access of SynchronizedToolBarItems and is handed this class's create and destroy
 * callbacks. Creation puts an options item first, kept only if the subclass fills it, then
 * whatever AddItems appends. PartChanged notifications from the part are re-raised as
 * ToolBarItemsChanged. Owner is set by Attach and reset to default by Detach.
 */
namespace Vellalor.digiTICKET.Controls.Mvc
{
    using Vellalor.digiTICKET.Controls.Mvc.Controllers;
    using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Events;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using Vellalor.digiTICKET.Utilities;

    public abstract class ToolBarControllerExtensionBase<T> : ControllerBase, IToolBarControllerExtension<T> where T : IExtensibleObject<T>
    {
        /// <summary>
        /// Stays null until SynchronizedToolBarItems is first read, so TryDestroyToolBarItems can
        /// report false without forcing the part into existence.
        /// </summary>
        private SynchronizedVisualPart<IEnumerable<IVisualToolItem>> _SynchronizedToolBarItems;
        private T _Owner;

        protected T Owner
        {
            get
            {
                return _Owner;
            }
            private set
            {
                _Owner = value;
            }
        }

        protected SynchronizedVisualPart<IEnumerable<IVisualToolItem>> SynchronizedToolBarItems
        {
            get
            {
                // Every read goes through the lazy setup, so the disposal checks run on each
                // access, not only on the first.
                this.EnsureSynchronizedToolBarItems();
                return _SynchronizedToolBarItems;
            }
        }

        void IExtension<T>.Attach(T owner)
        {
            // Comparing with default(T) rejects null references and, for a value-type T, the
            // default value as well.
            if (Equals(owner, default(T)))
            {
                throw new ArgumentNullException("owner");
            }

            this.OnOwnerAttached(owner);
        }

        void IExtension<T>.Detach(T owner)
        {
            if (Equals(owner, default(T)))
            {
                throw new ArgumentNullException("owner");
            }

            // Only the current owner may detach. Attach makes no such check, so a second Attach
            // replaces the owner.
            if (!Equals(owner, this.Owner))
            {
                throw new ArgumentException("Value is not attached to this object", "owner");
            }

            this.OnOwnerDetached(owner);
        }

        public event EventHandler<ValueChangedEventArgs<IEnumerable<IVisualToolItem>>> ToolBarItemsChanged;

        public void SetToolBarItems(IEnumerable<IVisualToolItem> values)
        {
            // Reading the property here creates the part if it does not exist yet.
            this.SynchronizedToolBarItems.SetPart(values);
        }

        bool IToolBarController.TryDestroyToolBarItems()
        {
            return this.TryDestroyToolBarItems();
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Based on boolean.")]
        public bool TryGetExistingToolBarItems(out IEnumerable<IVisualToolItem> result)
        {
            return this.SynchronizedToolBarItems.TryGetExistingVisualPart(out result);
        }

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "Internal only.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Based on boolean.")]
        public bool TryGetOrCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
        {
            return this.SynchronizedToolBarItems.TryGetOrCreateVisualPart(context, out result);
        }

        /// <summary>
        /// The list may already hold the options item at index 0 when this is called.
        /// </summary>
        protected abstract void AddItems(ViewContext context, IList<IVisualToolItem> items);

        /// <summary>
        /// Receives the item built by ToolBarControllerHelper. If this leaves it with Count 0, the
        /// item is dropped.
        /// </summary>
        protected abstract void AddOptionItems(ViewContext context, IVisualToolItem options);

        /// <summary>
        /// Base version only checks the argument. It is passed to the part as its destroy callback,
        /// so overrides run whenever the part destroys its items.
        /// </summary>
        protected virtual void DestroyToolBarItems([NotNull]IEnumerable<IVisualToolItem> values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
        }

        private void EnsureSynchronizedToolBarItems()
        {
            this.EnsureNotDisposed();
            if (_SynchronizedToolBarItems == null)
            {
                // Disposing is checked only when the part must be created, so an existing part is
                // still returned during disposal.
                this.EnsureNotDisposing();
                // The part gets the controller-state predicate and the create and destroy
                // callbacks. The PartChanged subscription follows.
                _SynchronizedToolBarItems = new SynchronizedVisualPart<IEnumerable<IVisualToolItem>>(this.IsControllerState, this.TryCreateToolBarItems, DestroyToolBarItems);
                _SynchronizedToolBarItems.PartChanged += this.OnToolBarItemsChanged;
            }
        }

        protected virtual void OnOwnerAttached(T owner)
        {
            this.Owner = owner;
        }

        protected virtual void OnOwnerDetached(T owner)
        {
            this.Owner = default(T);
        }

        private void OnToolBarItemsChanged(object sender, ValueChangedEventArgs<IEnumerable<IVisualToolItem>> e)
        {
            // The field can still be null here, so the guard avoids touching a missing part.
            if (_SynchronizedToolBarItems != null)
            {
                _SynchronizedToolBarItems.SetPart(e.Value);
            }
            this.OnToolBarItemsChanged(e);
        }

        protected virtual void OnToolBarItemsChanged(ValueChangedEventArgs<IEnumerable<IVisualToolItem>> e)
        {
            EventHandler<ValueChangedEventArgs<IEnumerable<IVisualToolItem>>> toolBarItemsChanged = this.ToolBarItemsChanged;
            if (toolBarItemsChanged != null)
            {
                toolBarItemsChanged(this, e);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1", Justification = "Internal.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Based on boolean.")]
        private bool TryCreateOptionItem(ViewContext context, out IVisualToolItem result)
        {
            IVisualToolItem createOptionVisualToolItem = ToolBarControllerHelper.CreateOptionVisualToolItem(context);
            this.AddOptionItems(context, createOptionVisualToolItem);
            // An options item that ends with Count 0 gives result null and false, and is not added
            // to the toolbar.
            result = (createOptionVisualToolItem.Count != 0) ? createOptionVisualToolItem : null;
            return result != null;
        }

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1", Justification = "Internal.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification="Based on bool.")]
        private bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
        {
            IVisualToolItem optionVisualToolItem;
            List<IVisualToolItem> createdToolBarItems = new List<IVisualToolItem>();
            if (TryCreateOptionItem(context, out optionVisualToolItem))
            {
                createdToolBarItems.Add(optionVisualToolItem);
            }
            AddItems(context, createdToolBarItems);
            result = createdToolBarItems;
            // With no options children and nothing from AddItems, result is an empty list and the
            // method returns false. With only the options item it returns true.
            return createdToolBarItems.Count > 0;
        }

        protected bool TryDestroyToolBarItems()
        {
            // Returns false without creating the part, unlike the other accessors.
            if (_SynchronizedToolBarItems == null)
            {
                return false;
            }

            return _SynchronizedToolBarItems.TryDestroyVisualPart();
        }
    }
}
