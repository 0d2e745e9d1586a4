/*
 * Abstract base that makes a HID control also a read-only, indexable list of child controls of
 * type T. The non-generic enumerator forwards to the generic one, so subclasses implement
 * enumeration only once.
 */
using System.Collections.Generic;

namespace System.Native.DeviceManagement.Hid.HidCollections
{
    public abstract class HidCollection<T> : HidControl, IReadOnlyList<T>
        where T : HidControl
    {
        public abstract IEnumerator<T> GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public abstract int Count
        {
            get;
        }

        public abstract T this[int index]
        {
            get;
        }
    }
}
