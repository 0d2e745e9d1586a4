/*
 * Ties behaviors to IComponent instances by placing a wrapper component that holds the behavior in
 * the same site container as the component, so the container records what is attached. Attaching
 * adds a wrapper and detaching removes it, matched by behavior reference. DetachBehaviors finds
 * behaviors by scanning the container's wrappers. Each wrapper listens for the component's
 * Disposed event, then removes itself and detaches its behavior. The component must be sited in a
 * container before any behavior is attached or looked up.
 */
namespace Vellalor.digiTICKET.Utilities.Behaviors
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml;

    public abstract class ComponentBehavior<TComponent> : Behavior<TComponent>
        where TComponent : class, IComponent
    {
        /// <summary>
        /// True from a completed OnAttaching until OnDetaching. The wrapper reads it on disposal so
        /// it detaches the behavior only while it is still attached.
        /// </summary>
        private bool _IsAttached;

        protected override void OnAttaching(TComponent associatedObject)
        {
            // The wrapper is registered before the flag is set and before the base call. If the
            // component has no site or container, the argument exception leaves the behavior
            // unattached and base attaching never runs.
            AttachInstanceWrapper(associatedObject, this);
            _IsAttached = true;
            base.OnAttaching(associatedObject);
            return;
        }

        protected override void OnDetaching(TComponent associatedObject)
        {
            // A disposed component has already left its container; its wrapper removes itself.
            if (associatedObject.Site != null)
                DetachInstanceWrapper(associatedObject, this);
            _IsAttached = false;
            base.OnDetaching(associatedObject);
            return;
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // Writes nothing and does not call the base.
            return;
        }

        public static TBehavior AttachBehavior<TBehavior>(TComponent component)
            where TBehavior : ComponentBehavior<TComponent>, new()
        {
            var behavior = new TBehavior();
            behavior.Attach(component);
            return behavior;
        }

        public static bool DetachBehaviors<TBehavior>(TComponent component)
            where TBehavior : ComponentBehavior<TComponent>
        {
            return DetachBehaviors(component, typeof(TBehavior));
        }

        public static bool DetachBehaviors(TComponent component, Type behaviorType)
        {
            if (behaviorType == null)
                throw new ArgumentNullException("behaviorType");
            if (component == null)
                throw new ArgumentNullException("component");
            // Only types in the ComponentBehavior<TComponent> hierarchy can appear among the
            // wrappers, so any other type is rejected.
            if (!typeof(ComponentBehavior<TComponent>).IsAssignableFrom(behaviorType))
                throw new ArgumentException("Invalid behavior type", "behaviorType");
            // Matches the exact runtime type, so subclasses of behaviorType stay attached. ToArray
            // takes a snapshot first because each Detach removes a wrapper from the container that
            // the lazy query reads by index. For example, two matches are both detached and the
            // method returns true, while no match returns false.
            var behaviors = GetAttachedBehviors(component).Where(x => x.GetType() == behaviorType).ToArray();
            foreach (var behavior in behaviors)
                behavior.Detach();
            return behaviors.Length > 0;
        }

        private static void AttachInstanceWrapper(TComponent component, ComponentBehavior<TComponent> behavior)
        {
            if (component == null)
                throw new ArgumentNullException("component");
            if (behavior == null)
                throw new ArgumentNullException("behavior");
            if (component.Site == null)
                throw new ArgumentException("Component's site is null", "component");
            if (component.Site.Container == null)
                throw new ArgumentException("Component's site container is null", "component");
            // The wrapper is itself an IComponent, so it can live in the container beside the
            // component. Its constructor hooks the component's Disposed event through the site.
            component.Site.Container.Add(new ComponentBehaviorInstanceWrapper(component.Site, behavior));
            return;
        }

        private static IEnumerable<ComponentBehavior<TComponent>> GetAttachedBehviors(TComponent component)
        {
            foreach (var behavior in GetAttachedInstanceWrappers(component))
                yield return behavior.Behavior;
        }

        private static IEnumerable<ComponentBehaviorInstanceWrapper> GetAttachedInstanceWrappers(TComponent component)
        {
            if (component == null)
                throw new ArgumentNullException("component");
            if (component.Site == null)
                throw new ArgumentException("Component's site is null", "component");
            if (component.Site.Container == null)
                throw new ArgumentException("Component's site container is null", "component");
            // The checks above run at once, but OfType is lazy, so the container is read only when
            // the caller enumerates.
            var instances = GetComponents(component.Site.Container).OfType<ComponentBehaviorInstanceWrapper>();
            return instances;
        }

        private static IEnumerable<IComponent> GetComponents(IContainer container)
        {
            var components = container.Components;
            for (int i = 0; i < components.Count; i++)
                yield return components[i];
        }

        private static void DetachInstanceWrapper(TComponent component, ComponentBehavior<TComponent> behavior)
        {
            if (component == null)
                throw new ArgumentNullException("component");
            if (behavior == null)
                throw new ArgumentNullException("behavior");
            if (component.Site == null)
                throw new ArgumentException("Component's site is null", "component");
            if (component.Site.Container == null)
                throw new ArgumentException("Component's site container is null", "component");
            ComponentBehaviorInstanceWrapper wrapper;
            // Matching by reference removes only this behavior's wrapper, even when several
            // behaviors of the same type share the container. If none matches, nothing is removed.
            if (GetAttachedInstanceWrappers(component).TryGetFirst(x => object.ReferenceEquals(x.Behavior, behavior), out wrapper))
                component.Site.Container.Remove(wrapper);
            return;
        }

        /// <summary>
        /// Component that carries one behavior inside the container. Site is whatever the container
        /// assigns to it, while _Site is the associated component's site captured at construction.
        /// </summary>
        private class ComponentBehaviorInstanceWrapper : IComponent
        {
            private readonly ISite _Site;

            public ComponentBehavior<TComponent> Behavior { get; private set; }

            public ComponentBehaviorInstanceWrapper(ISite site, ComponentBehavior<TComponent> behavior)
            {
                if (site != null)
                    site.Component.Disposed += OnAttachedComponentDisposed;
                _Site = site;
                this.Behavior = behavior;
                return;
            }

            public event EventHandler Disposed;

            public ISite Site { get; set; }

            public void Dispose()
            {
                // Unhooking stops the component's event from keeping this wrapper alive or
                // disposing it again.
                if (_Site != null)
                    _Site.Component.Disposed -= OnAttachedComponentDisposed;
                if (Behavior._IsAttached)
                {
                    // The wrapper leaves its container before Detach runs, so the behavior's own
                    // detaching finds no wrapper left to remove.
                    if (Site != null && Site.Container != null)
                        Site.Container.Remove(this);
                    Behavior.Detach();
                }
                if (Disposed != null)
                    Disposed(this, EventArgs.Empty);
                return;
            }

            private void OnAttachedComponentDisposed(object sender, EventArgs e)
            {
                Dispose();
                return;
            }
        }
    }

}
