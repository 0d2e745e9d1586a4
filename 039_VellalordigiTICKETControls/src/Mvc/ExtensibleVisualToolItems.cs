/*
 * Observable list of visual tool items that fills itself the first time it is enumerated and can
 * also carry extensions. Subclasses supply the items through VisualToolItemsCreate, which
 * GetEnumerator passes to GetInitialItems. On explicit disposal, subclasses can release the items
 * through VisualToolItemsDestroy. The extension collection is created lazily under a lock by
 * casting this list to T, so a subclass must itself be a T or the cast throws
 * InvalidCastException. Disposal follows the usual pattern, and managed cleanup happens only when
 * disposing is true.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc
{
    public abstract class ExtensibleVisualToolItems<T> : ObservableList<IVisualToolItem>, IExtensibleVisualToolItems<T>
        where T : IExtensibleObject<T>
    {
        #region Fields
        private IExtensionCollection<T> _Extensions;

        private readonly object _SyncRoot = new object();

        private bool _GotItems;

        #endregion

        #region Methods
        protected abstract IEnumerable<IVisualToolItem> VisualToolItemsCreate();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag is set only after GetInitialItems returns, so if creating the items throws, the
        /// next enumeration tries again.
        /// </summary>
        public override IEnumerator<IVisualToolItem> GetEnumerator()
        {
            if (!_GotItems)
            {
                GetInitialItems(VisualToolItemsCreate());
                _GotItems = true;
            }
            return base.GetEnumerator();
        }

        #endregion

        public IExtensionCollection<T> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        /// <summary>
        /// The outer check skips the lock once the collection exists. The inner check stops two
        /// threads that both passed the outer check from each creating a collection.
        /// </summary>
        private void EnsureExtensions()
        {
            if (_Extensions == null)
            {
                lock (_SyncRoot)
                {
                    if (_Extensions == null)
                    {
                        _Extensions = ExtensionManager.CreateExtensions((T) (object) this);
                    }
                }
            }
        }

        protected virtual void VisualToolItemsDestroy(IEnumerable<IVisualToolItem> items)
        {
        }

        /// <summary>
        /// The finalizer passes false, so neither the items nor the extensions are touched from the
        /// finalizer thread.
        /// </summary>
        ~ExtensibleVisualToolItems()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Items are destroyed only if they were created, so disposing a list that was
                // never enumerated does not call VisualToolItemsCreate.
                if (_GotItems)
                {
                    VisualToolItemsDestroy(this);
                }
                // Runs after the items are destroyed; the field is passed by ref so
                // ExtensionManager can act on it directly.
                ExtensionManager.DisposeExtensions(ref _Extensions);
            }
        }
    }
}
