/*
 * Attaches extension objects to arbitrary objects without changing their classes. Each component
 * gets, on first need, a proxy kept in a per-type ProxyManager, which maps the component (by its
 * Equals and GetHashCode) to a WeakExtensibleProxy. That proxy owns a WeakExtensionCollection,
 * which calls Attach and Detach on extensions as they are added and removed. The registry of
 * managers is guarded by its own lock and each manager by a private lock; TryGetProxy takes the
 * registry lock first, then the manager lock. Add, Find, GetExtensions and TryGetValue create the
 * proxy if it is missing, while Contains, ContainsProxy and Remove only look it up.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Collections;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Proxy
{
    public static class ExtensibleProxyManager
    {
        #region Add
        /// <summary>
        /// Creates the component's proxy if it has none, then appends the extension; the collection
        /// calls Attach before storing it, so an extension whose Attach throws is left out, and a
        /// null extension is rejected by InsertItem.
        /// </summary>
        public static void Add([NotNull] this object component, IExtension<IExtensibleProxy> extension)
        {
            if (component == null) { throw new ArgumentNullException("component"); }
            GetExtensions(component).Add(extension);
        }

        /// <summary>
        /// Builds a new TExtension with its parameterless constructor and adds it as above; each
        /// call adds a fresh instance even when one of the same type is already attached.
        /// </summary>
        public static TExtension Add<TExtension>(this object component)
            where TExtension : IExtension<IExtensibleProxy>, new()
        {
            if (component == null) { throw new ArgumentNullException("component"); }
            TExtension extension = new TExtension();
            GetExtensions(component).Add(extension);
            return extension;
        }
        #endregion

        #region Métodos Públicos estáticos
        #region Contains
        /// <summary>
        /// Looks up an existing proxy without creating one, so asking about a component that never
        /// had extensions returns false and leaves no entry behind.
        /// </summary>
        public static bool Contains<TExtension>(this object component)
            where TExtension : IExtension<IExtensibleProxy>
        {
            if (component == null) { throw new ArgumentNullException("component"); }
            IExtensionCollection<IExtensibleProxy> extensions;
            return TryGetExistingExtensions(component, out extensions)
                && extensions.Contains<IExtensibleProxy, TExtension>();
        }

        /// <summary>
        /// True only when a proxy was already created for this component, for example by an earlier
        /// Add or GetExtensions.
        /// </summary>
        public static bool ContainsProxy([NotNull] object component)
        {
            if (component == null) { throw new ArgumentNullException("component"); }
            IExtensibleProxy result;
            return TryGetProxy(component, out result);
        }
        #endregion
        #region Find
        /// <summary>
        /// Creates the proxy if missing, then delegates to the collection's Find, which returns the
        /// last matching extension in the list or default(E) when none matches.
        /// </summary>
        public static E Find<E>(object component)
        {
            if (component == null) { throw new ArgumentNullException("component"); }
            return GetExtensions(component).Find<E>();
        }
        #endregion
        #region Gets
        /// <summary>
        /// Each call for the same component, or for another object of the same runtime type that is
        /// Equals to it, returns the same collection instance.
        /// </summary>
        public static IExtensionCollection<IExtensibleProxy> GetExtensions(object component)
        {
            if (component == null) { throw new ArgumentNullException("component"); }
            return GetOrAddProxy(component).Extensions;
        }

        public static IExtensibleProxy GetOrAddProxy([NotNull] this object component)
        {
            if (component == null) { throw new ArgumentNullException("component"); }
            // Managers are keyed by the runtime type, so an object of a derived class passed as
            // its base type still goes to the derived type's manager, which is also where
            // TryGetProxy looks.
            return GetOrAddProxyManager(component.GetType()).GetOrAddProxy(component);
        }

        private static ProxyManager GetOrAddProxyManager(Type type)
        {
            ProxyManager manager;
            // The registry lock covers both the check and the insert, so two threads asking for a
            // new type end up sharing one manager.
            lock (_ProxyManagers)
            {
                if (!_ProxyManagers.TryGetValue(type, out manager)) { _ProxyManagers[type] = manager = new ProxyManager(); }
                return manager;
            }
        }
        #endregion
        #region Remove
        /// <summary>
        /// Removes every extension that is a TExtension, subclasses included, from an existing
        /// proxy; with no proxy, nothing is created and false is returned.
        /// </summary>
        public static bool Remove<TExtension>([NotNull] this object value)
            where TExtension : IExtension<IExtensibleProxy>
        {
            if (value == null) { throw new ArgumentNullException("value"); }
            bool result = false;
            IExtensibleProxy proxy;
            if (TryGetProxy(value, out proxy))
            {
                result = proxy.Extensions.RemoveAll(x => x is TExtension) > 0;
            }
            return result;
        }
        #endregion
        #region Try
        /// <summary>
        /// Returns false, with result null, when the component has no proxy yet.
        /// </summary>
        private static bool TryGetExistingExtensions(object component, out IExtensionCollection<IExtensibleProxy> result)
        {
            IExtensibleProxy proxy;
            result = TryGetProxy(component, out proxy) ? proxy.Extensions : null;
            return result != null;
        }

        /// <summary>
        /// Unlike the other public members, a null component returns false instead of throwing;
        /// both locks are held for the lookup, registry lock outside and manager lock inside.
        /// </summary>
        public static bool TryGetProxy(object component, out IExtensibleProxy result)
        {
            result = null;
            ProxyManager manager;
            lock (_ProxyManagers)
            {
                return ((component != null)
                    && _ProxyManagers.TryGetValue(component.GetType(), out manager))
                    && manager.TryGetProxy(component, out result);
            }
        }

        /// <summary>
        /// Creates the proxy if missing, then delegates the search for a TExtension to TryFind on
        /// its collection.
        /// </summary>
        public static bool TryGetValue<TExtension>(object component, out TExtension result)
            where TExtension : IExtension<IExtensibleProxy>
        {
            if (component == null) { throw new ArgumentNullException("component"); }
            return GetExtensions(component).TryFind<IExtensibleProxy, TExtension>(out result);
        }
        #endregion
        #endregion

        #region Campos Privados estáticos
        /// <summary>
        /// Shared by all threads and never replaced; every access locks on the dictionary itself.
        /// </summary>
        private static IDictionary<Type, ProxyManager> _ProxyManagers = new Dictionary<Type, ProxyManager>();
        #endregion

        #region Clases Privadas
        /// <summary>
        /// Holds its component strongly. Dispose sets Component to null, which is what IsDisposed
        /// tests, so any later read of Extensions throws ObjectDisposedException.
        /// </summary>
        internal class ExtensibleProxy : IExtensibleProxy, ISynchronizable, IDisposable
        {
            #region Declarations
            public ExtensibleProxy([NotNull] object component)
            {
                if (component == null) { throw new ArgumentNullException("component"); }
                Component = component;
                // Captures the context of the constructing thread; this is null on a thread that
                // has none set.
                Context = SynchronizationContext.Current;
            }

            public void Dispose() { Component = null; }
            #endregion

            #region IExtensibleProxy Members
            public IExtensionCollection<IExtensibleProxy> Extensions { get { EnsureExtensions(); return _Extensions; } }
            #endregion
            #region ISynchronizable Members
            #region Public
            public object Component { get; private set; }
            public SynchronizationContext Context { get; private set; }
            #endregion
            #endregion

            #region Private fields
            private IExtensionCollection<IExtensibleProxy> _Extensions;
            #endregion

            #region Private properties
            private bool IsDisposed { get { return Component == null; } }
            #endregion

            #region Methods
            /// <summary>
            /// Builds the collection lazily on first access to Extensions, after the disposed
            /// check.
            /// </summary>
            private void EnsureExtensions()
            {
                EnsureNotDisposed();
                if (_Extensions == null) { _Extensions = new ExtensionCollection<IExtensibleProxy>(this); }
            }
            protected void EnsureNotDisposed()
            { if (IsDisposed) { throw new ObjectDisposedException(GetType().Name); } }
            #endregion
        }

        /// <summary>
        /// Holds the proxies for components of one runtime type; every read and write of its
        /// dictionary runs through InvokeSafe under _SyncRoot.
        /// </summary>
        internal class ProxyManager
        {
            #region Public methods
            public IExtensibleProxy GetOrAddProxy([NotNull] object value)
            {
                if (value == null) { throw new ArgumentNullException("value"); }
                return InvokeSafe(value, GetOrAddImpl);
            }

            /// <summary>
            /// A null value yields false rather than an exception because GetOrNullImpl checks for
            /// null before the dictionary lookup, which would otherwise throw.
            /// </summary>
            public bool TryGetProxy(object value, out IExtensibleProxy result)
            {
                result = InvokeSafe(value, GetOrNullImpl);
                return result != null;
            }
            #endregion

            #region Private static methods
            private static IExtensibleProxy GetOrAddImpl(object value, IDictionary<object, IExtensibleProxy> dictionary)
            {
                IExtensibleProxy manager;
                // The key is the component itself, compared with its own Equals and GetHashCode,
                // so a type that overrides them gives equal instances one shared proxy; a
                // component whose hash code changes after insertion can no longer find its proxy.
                if (!dictionary.TryGetValue(value, out manager)) { dictionary[value] = manager = new WeakExtensibleProxy(value); }
                return manager;
            }

            private static IExtensibleProxy GetOrNullImpl(object value, IDictionary<object, IExtensibleProxy> dictionary)
            {
                IExtensibleProxy proxy;
                return (value != null) && dictionary.TryGetValue(value, out proxy) ? proxy : null;
            }
            #endregion

            #region Private methods
            /// <summary>
            /// Hands the dictionary to a static worker only while the lock is held, so the workers
            /// never touch it outside the lock.
            /// </summary>
            private IExtensibleProxy InvokeSafe(object value, Func<object, IDictionary<object, IExtensibleProxy>, IExtensibleProxy> method)
            {
                lock (_SyncRoot)
                {
                    return method(value, _ExtensibleProxies);
                }
            }
            #endregion

            #region Private fields
            private IDictionary<object, IExtensibleProxy> _ExtensibleProxies = new Dictionary<object, IExtensibleProxy>();
            private object _SyncRoot = new object();
            #endregion
        }

        /// <summary>
        /// Holds its component through a WeakReference, so the proxy object itself does not keep
        /// the component alive; its extension collection in turn holds this proxy weakly as its
        /// owner.
        /// </summary>
        internal class WeakExtensibleProxy : IExtensibleProxy, ISynchronizable
        {
            #region Declarations
            public WeakExtensibleProxy([NotNull] object component)
            {
                if (component == null) { throw new ArgumentNullException("component"); }
                _WeakComponent = new WeakReference(component);
                Context = SynchronizationContext.Current;
            }
            #endregion

            #region IExtensibleProxy Members
            public IExtensionCollection<IExtensibleProxy> Extensions { get { EnsureExtensions(); return _Extensions; } }
            #endregion
            #region ISynchronizable Members
            /// <summary>
            /// Target is read into a local before IsAlive is checked, so when IsAlive is true the
            /// returned reference is already held and cannot be collected in between; once the
            /// component is gone this throws ObjectDisposedException.
            /// </summary>
            public object Component { get { object result = _WeakComponent.Target; if (!_WeakComponent.IsAlive) { throw new ObjectDisposedException(typeof(WeakExtensibleProxy).Name); } return result; } }
            public SynchronizationContext Context { get; private set; }
            #endregion

            #region Private fields
            private IExtensionCollection<IExtensibleProxy> _Extensions;
            private WeakReference _WeakComponent;
            #endregion

            #region Private methods
            /// <summary>
            /// There is no disposed check here, so Extensions still returns a collection after the
            /// component is collected.
            /// </summary>
            private void EnsureExtensions()
            {
                if (_Extensions == null) { _Extensions = new WeakExtensionCollection<IExtensibleProxy>(this); }
            }
            #endregion
        }

        /// <summary>
        /// A synchronized extension list that drives Attach and Detach itself: each insert, remove
        /// and clear notifies the extension with the owner, and replacing by index is refused.
        /// </summary>
        private sealed class WeakExtensionCollection<T> : SynchronizedCollection<IExtension<T>>, IExtensionCollection<T>
            where T : class, IExtensibleObject<T>
        {
            public WeakExtensionCollection([NotNull] T owner)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                _WeakOwner = new WeakReference<T>(owner);
            }

            /// <summary>
            /// Lets the caller supply the lock object used by the base collection.
            /// </summary>
            public WeakExtensionCollection([NotNull] T owner, object syncRoot)
                : base(syncRoot)
            {
                if (owner == null) { throw new ArgumentNullException("owner"); }
                _WeakOwner = new WeakReference<T>(owner);
            }

            #region ICollection<IExtension<T>> Members
            bool ICollection<IExtension<T>>.IsReadOnly { get { return false; } }
            #endregion
            #region IExtensionCollection<T> Members
            /// <summary>
            /// Items is the base collection's inner list; scanning it backwards under SyncRoot
            /// returns the last matching entry, so an extension added later shadows an earlier one
            /// of the same type.
            /// </summary>
            public E Find<E>()
            {
                var items = Items;
                lock (SyncRoot)
                {
                    for (int index = Count - 1; index >= 0; index--)
                    {
                        var item = items[index];
                        if (item is E) { return (E)item; }
                    }
                }
                return default(E);
            }

            /// <summary>
            /// Returns a new Collection in list order, which callers can iterate without holding
            /// the lock and which later changes here do not affect.
            /// </summary>
            public Collection<E> FindAll<E>()
            {
                var result = new Collection<E>();
                var items = Items;
                lock (SyncRoot)
                {
                    foreach (var item in items.OfType<E>()) { result.Add(item); }
                }
                return result;
            }
            #endregion

            #region Private properties
            /// <summary>
            /// Resolves the weak owner on each use and throws ObjectDisposedException once it is
            /// gone, so insert, remove and clear fail after the owner has been collected.
            /// </summary>
            private T Owner
            {
                get
                {
                    T result;
                    if (!_WeakOwner.TryGetTarget(out result))
                    {
                        throw new ObjectDisposedException(typeof(WeakExtensionCollection<T>).FriendlyName());
                    }
                    return result;
                }
            }
            #endregion
            #region Protected methods
            /// <summary>
            /// Copies the items before clearing so each can still be detached; because the list is
            /// emptied first, each extension already sees itself removed during Detach, and if
            /// Owner is gone the exception comes after the clear, leaving the items removed but not
            /// detached.
            /// </summary>
            protected override void ClearItems()
            {
                IExtension<T>[] copy;
                lock (SyncRoot)
                {
                    copy = new IExtension<T>[Count];
                    CopyTo(copy, 0);
                    base.ClearItems();
                    foreach (var item in copy) { item.Detach(Owner); }
                }
            }

            /// <summary>
            /// Attach runs before the base insert, so an extension whose Attach throws is never
            /// stored; holding SyncRoot keeps Attach and the insert as one step for other threads.
            /// </summary>
            protected override void InsertItem(int index, [NotNull] IExtension<T> item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
                lock (SyncRoot)
                {
                    item.Attach(Owner);
                    base.InsertItem(index, item);
                }
            }

            /// <summary>
            /// Detach runs before the item leaves the list, so an extension whose Detach throws
            /// stays in it.
            /// </summary>
            protected override void RemoveItem(int index)
            {
                lock (SyncRoot)
                {
                    Items[index].Detach(Owner);
                    base.RemoveItem(index);
                }
            }

            /// <summary>
            /// Refusing replacement by index also makes the collection's indexer setter throw.
            /// </summary>
            protected override void SetItem(int index, IExtension<T> item)
            {
                throw new NotSupportedException("Cannot set extension items by index");
            }
            #endregion

            #region Private fields
            private WeakReference<T> _WeakOwner;
            #endregion
        }
        #endregion
    }
}
