/*
 * Holds IInputInfo items plus nested child collections, and treats them as one set of inputs
 * through enumeration. Each flag property reads every enumerated item and returns their shared
 * value, or null when they disagree or nothing is enumerated. Setting a flag to null changes
 * nothing; any other value is written to every item. Reset, CopyTo and LoadFrom act only on items
 * whose Exists is true. The instance CopyTo copies BaseValue between collections by reflecting
 * over public IInputInfo-typed properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.InputElements;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensions;

namespace Vellalor.digiTICKET.Modules.InputInfos
{
    public class InputInfoCollection : ICollection<IInputInfo>
    {
        protected IModuleInternal Module;
        private ICollection<IInputInfo> _InternalCollection;
        private List<InputInfoCollection> _Children;

        /// <summary>
        /// Exists is read-only; null here means the items disagree or the collection is empty.
        /// </summary>
        public bool? Exists { get { return GetCombinedValue(x => x.Exists); } }
        public bool? IsVisible
        {
            get { return GetCombinedValue(x => x.IsVisible); }
            set { SetCollectionValues((x, y) => x.IsVisible = y, value); }
        }
        public bool? IsLocked
        {
            get { return GetCombinedValue(x => x.IsLocked); }
            set { SetCollectionValues((x, y) => x.IsLocked = y, value); }
        }
        public bool? IsEditable
        {
            get { return GetCombinedValue(x => x.IsEditable); }
            set { SetCollectionValues((x, y) => x.IsEditable = y, value); }
        }
        public bool? IsRequired
        {
            get { return GetCombinedValue(x => x.IsRequired); }
            set { SetCollectionValues((x, y) => x.IsRequired = y, value); }
        }
        public bool? IsAlert
        {
            get { return GetCombinedValue(x => x.IsAlert); }
            set { SetCollectionValues((x, y) => x.IsAlert = y, value); }
        }
        /// <summary>
        /// An empty collection counts as empty-or-default, since All over no items is true.
        /// </summary>
        public bool ValuesAreEmptyOrDefault { get { return this.All(x => x.ValueIsEmptyOrDefault); } }

        public InputInfoCollection(IModuleInternal module)
        {
            Module = module;
            _InternalCollection = new List<IInputInfo>();
            _Children = new List<InputInfoCollection>();
        }

        public bool Remove(IInputInfo item)
        {
            return _InternalCollection.Remove(item);
        }
        /// <summary>
        /// Counts by enumeration, so it includes whatever GetEnumerator yields from children,
        /// whereas Add and Remove touch only this collection's own list.
        /// </summary>
        public int Count { get { return this.Count(x => true); } }
        bool ICollection<IInputInfo>.IsReadOnly { get { return false; } }

        public virtual IEnumerator<IInputInfo> GetEnumerator()
        {
            // Without children, the own list's enumerator is returned directly; otherwise the own
            // items are combined with the children through ConcatRange.
            return _Children.Count == 0 ? _InternalCollection.GetEnumerator() : _InternalCollection.ConcatRange(_Children).GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(IInputInfo item)
        {
            _InternalCollection.Add(item);
        }
        void ICollection<IInputInfo>.Clear()
        {
            _InternalCollection.Clear();
            // Clearing empties each child as well, but the children stay attached to this
            // collection.
            foreach (ICollection<IInputInfo> child in _Children) { child.Clear(); }
        }
        bool ICollection<IInputInfo>.Contains(IInputInfo item)
        {
            return this.Contains(item, EqualityComparer<IInputInfo>.Default);
        }
        void ICollection<IInputInfo>.CopyTo(IInputInfo[] array, int arrayIndex)
        {
            // Writes one slot per enumerated item, child items included, starting at arrayIndex.
            foreach (var item in this) { array[arrayIndex++] = item; }
        }

        /// <summary>
        /// Protected, so only subclasses can attach child collections.
        /// </summary>
        protected void Add(InputInfoCollection child)
        {
            _Children.Add(child);
        }
        public bool Remove(InputInfoCollection child)
        {
            return _Children.Remove(child);
        }

        public virtual void Reset()
        {
            // Resets in descending Input.Sequence order, the reverse of the order LoadFrom uses.
            foreach (var input in this.Where(x => x.Exists).OrderByDescending(x => x.Input.Sequence)) { input.Reset(); }
        }
        public virtual void CopyTo(IDataFramework value)
        {
            // Each existing item writes its own Value into the data object through its binding.
            foreach (var input in this.Where(x => x.Exists)) { input.SetValueUsingBinding(value, input.Value); }
        }
        public virtual void LoadFrom(IDataFramework value)
        {
            // Loads in ascending Input.Sequence order.
            foreach (var input in this.Where(x => x.Exists).OrderBy(x => x.Input.Sequence)) { input.Input.LoadFrom(value); }
        }

        private T? GetCombinedValue<T>(Func<IInputInfo, T> getValueDelegate) where T : struct
        {
            return GetCombinedValue(getValueDelegate, this);
        }
        private void SetCollectionValues<T>(Action<IInputInfo, T> setValueDelegate, T? value) where T : struct
        {
            if (value.HasValue) { SetCollectionValues(setValueDelegate, value.Value, this); }
        }

        public void CopyTo(InputInfoCollection target)
        {
            CopyTo(this, target);
        }

        /// <summary>
        /// ReferenceEquals already covers the case of two nulls; when exactly one side is null, the
        /// result is false.
        /// </summary>
        protected static bool ChildEquals<T>(IEquatable<T> value1, IEquatable<T> value2)
        {
            return
                ReferenceEquals(value1, value2) ||
                (value1 == null && value2 == null) ||
                (value1 != null && value2 != null && value1.Equals(value2));
        }

        private static void CopyTo(InputInfoCollection source, InputInfoCollection target)
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            if (target == null) { throw new ArgumentNullException("target"); }

            // Copying a collection onto itself is skipped.
            if (!ReferenceEquals(source, target))
            {
                foreach (var propertyInfo in GetCopySourceToTargetProperties(source.GetType(), target.GetType()))
                {
                    var value = (IInputInfo)propertyInfo.GetValue(source, null);
                    var child = (IInputInfo)propertyInfo.GetValue(target, null);
                    // Only BaseValue is carried over; flags such as IsVisible are not.
                    child.BaseValue = value.BaseValue;
                }
            }
        }
        private static IEnumerable<System.Reflection.PropertyInfo> GetCopySourceToTargetProperties(Type sourceType, Type targetType)
        {
            Type type;
            // Uses the less-derived of the two types so that every listed property exists on both
            // objects. For example, copying a CommonDateTimeInputInfos into a subclass of it uses
            // CommonDateTimeInputInfos and copies Hour, Minute and Day. Unrelated types throw.
            if (targetType.Equals(sourceType) || sourceType.IsAssignableFrom(targetType)) { type = sourceType; }
            else if (targetType.IsAssignableFrom(sourceType)) { type = targetType; }
            else { throw new InvalidOperationException(string.Format("Cannot copy \"{0}\" to \"{1}\"", sourceType.Name, targetType.Name)); }

            var inputInfoType = typeof(IInputInfo);
            // Only public instance properties whose type is assignable to IInputInfo are chosen.
            // InputInfoCollection itself declares none, so copying between two plain collections
            // copies nothing.
            return type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.SetProperty)
                .Where(x => inputInfoType.IsAssignableFrom(x.PropertyType));
        }
        private static T? GetCombinedValue<T>(Func<IInputInfo, T> getValueDelegate, IEnumerable<IInputInfo> collection) where T : struct
        {
            T? result = null;
            // For example, IsVisible values true, true, false give null, while true, true, true
            // give true; an empty collection gives null.
            if (collection.Any())
            {
                var value = getValueDelegate(collection.First());
                if (collection.Skip(1).All(x => Object.Equals(getValueDelegate(x), value)))
                {
                    result = value;
                }
            }
            return result;
        }
        private static void SetCollectionValues<T>(Action<IInputInfo, T> setValueDelegate, T value, IEnumerable<IInputInfo> collection)
        {
            // Applies the value to every enumerated item, including those yielded from children.
            foreach (var inputInfo in collection) { setValueDelegate(inputInfo, value); }
        }
    }
}
