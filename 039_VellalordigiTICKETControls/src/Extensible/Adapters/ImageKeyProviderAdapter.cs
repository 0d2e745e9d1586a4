/*
 * Assigns string keys to images so they can be referenced by key in the associated image list.
 * Each image is keyed by the text of its hash code. The first time a hash code is seen, the key is
 * recorded and the image is added to the image list; later requests reuse the recorded key. A
 * single lock guards both the key dictionary and the image list. Reassigning the associated object
 * clears the old list and the dictionary together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal class ImageKeyProviderAdapter<TComponent> : Behavior<TComponent>, IAssociatedItemProvider<Image, string>
        where TComponent : ExtensibleImageList, IExtensibleObject<TComponent>
    {
        /// <summary>
        /// Maps an image hash code to the key text the image was added under; read and written only
        /// while holding _SyncRoot.
        /// </summary>
        private IDictionary<int, string> _KeyDictionary = new Dictionary<int, string>();
        private object _SyncRoot = new object();

        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            string item;
            // A non-Image value fails the cast with InvalidCastException, and a null value reaches
            // the ArgumentNullException check below.
            result = TryGetItem((Image) value, out item) ? item : null;
            return result != null;
        }

        public bool TryGetItem(Image value, out string result)
        {
            if (value == null) { throw new ArgumentNullException("value"); }
            if (AssociatedObject == null) { throw new InvalidOperationException("Associated object not set"); }

            bool lockTaken = false;
            object syncRoot = null;
            try
            {
                // The lockTaken flag lets the finally block release the monitor only if it was
                // actually acquired.
                Monitor.Enter(syncRoot = _SyncRoot, ref lockTaken);

                int hashCode = value.GetHashCode();
                if (!_KeyDictionary.TryGetValue(hashCode, out result))
                {
                    // For example, an image whose hash code is 12345 gets the key "12345".
                    result = hashCode.ToString();
                    _KeyDictionary[hashCode] = result;

                    TComponent component = AssociatedObject;
                    // The image is added only on the first request for its hash code, so the list
                    // holds one entry per hash code.
                    component.Images.Add(result, value);
                }
            }
            finally
            {
                if (lockTaken) { Monitor.Exit(syncRoot); }
            }
            // The result is non-null on both paths (found in the dictionary, or just created), so
            // this returns true whenever no exception is thrown.
            return result != null;
        }

        bool IAssociatedItemProvider<string>.TryGetItem(object value, out string result)
        {
            return TryGetItem((Image) value, out result);
        }

        protected override void OnAssociatedObjectChanged(TComponent oldValue, TComponent newValue)
        {
            // Clearing the old image list drops the images the previously added keys pointed to,
            // so the key dictionary is cleared as well.
            lock (_SyncRoot)
            {
                if (oldValue != null) { oldValue.Images.Clear(); }
                _KeyDictionary.Clear();
            }

            // Base Class
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }
    }
}
