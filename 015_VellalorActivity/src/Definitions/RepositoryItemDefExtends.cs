using Vellalor.Activity.Repositories;
using Vellalor.Activity.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.Activity.Definitions
{
    /// <summary>
    /// Extension helpers for <see cref="IRepositoryItemDef"/>s
    /// </summary>
    internal static class RepositoryItemDefExtends
    {
        #region Internal Methods

        /// <summary>
        /// Set the value associated with the actual key to the provided value
        /// </summary>
        /// <param name="source"></param>
        /// <param name="repository"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        internal static void SetValue(this ICollection<IRepositoryItemDef> source, IRepository repository, string name, Object value) {
            if (source == null) throw new ArgumentNullException("source");
            IRepositoryItemDef xput;
            // This throws when no definition has the given name. A missing repository value would
            // not cause this, since SetValue goes ahead without checking one.
            if (!TryGetRepositoryItemDef(source, name, out xput)) throw new KeyNotFoundException("Key not found for \"" + name + "\"");
            repository.SetValue(xput, value);
        }
        
        /// <summary>
        /// Will attempt to find the associated (output) value corresponding to the provided name and 
        /// will set its value in the repository
        /// </summary>
        /// <param name="source"></param>
        /// <param name="repository"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        internal static bool TrySetValue(this ICollection<IRepositoryItemDef> source, IRepository repository, string name, Object value)
        {
            bool result = false;
            if (source == null) throw new ArgumentNullException("source");
            IRepositoryItemDef outputObject;
            // An unknown name returns false without touching the repository. A null repository
            // with a known name fails when SetValue is called.
            if (TryGetRepositoryItemDef(source, name, out outputObject)) {
                repository.SetValue(outputObject, value);
                result = true;
            }
            return result;
        }
        
        /// <summary>
        /// Try to fuzzy get the first entry from the repository with a key matching the
        /// Xput associated with the provided key.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="repository"></param>
        /// <param name="name"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        internal static bool TryGetFirstFuzzy(this IEnumerable<IRepositoryItemDef> source, IRepository repository, string name, out KeyValuePair<string, RepositoryItem> result)
        {
            result = default(KeyValuePair<string, RepositoryItem>);
            bool isSuccess = false;
            IRepositoryItemDef xput;
            if (source != null && TryGetRepositoryItemDef(source, name, out xput)) {
                IEnumerable<KeyValuePair<string, RepositoryItem>> subResult;
                // When the fuzzy lookup finds several entries, only the first one, in the order
                // the repository returns them, is used.
                if (repository.TryGetFuzzy(xput.ActualKey, out subResult)) {
                    result = subResult.First();
                    isSuccess = true;
                }
                else if (xput.IsRequired) {
                    throw new InvalidOperationException("Unable to locate repository value for key \"" + name + "\"");
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Try to get the first <see cref="IRepositoryItemDef"/> in the collection with a name that matches the
        /// provided name. Using this name the internal repository is used to attempt to locate
        /// the value using the actual key.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="repository"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool TryGetItem(this IEnumerable<IRepositoryItemDef> source, IRepository repository, string name, out KeyValuePair<string, RepositoryItem> value)
        {
            bool result;
            IRepositoryItemDef xput;
            RepositoryItem repositoryItem;
            // The test stops at the first false condition, so a null source or repository simply
            // returns false and never throws.
            if (source != null && repository != null && TryGetRepositoryItemDef(source, name, out xput) && repository.TryGetValue(xput.ActualKey, out repositoryItem)) {
                value = new KeyValuePair<string, RepositoryItem>(xput.ActualKey, repositoryItem);
                result = true;
            }
            else {
                value = default(KeyValuePair<string, RepositoryItem>);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Try to get the <see cref="IRepositoryItemDef"/> in the collection with a name that matches the
        /// provided name.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> is null</exception>
        private static bool TryGetRepositoryItemDef(this IEnumerable<IRepositoryItemDef> source, string name, out IRepositoryItemDef value)
        {
            if (source == null) throw new ArgumentNullException("source");

            value = null;
            // Names are compared without regard to case. If two definitions share a name, such as
            // "Out" and "out", SingleOrDefault throws InvalidOperationException. A definition with
            // a null Name throws NullReferenceException.
            IRepositoryItemDef result = source.SingleOrDefault(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (result != null) value = result;
            return (value != null);
        }

        /// <summary>
        /// Try to get the cast value associated with the item found in the collection
        /// of <see cref="IRepositoryItemDef"/>. The name configures the way <paramref name="repository"/>
        /// is evaluated and whether or not if the <see cref="IRepositoryItemDef"/> is required.
        /// The result of a failed <see cref="Nullable{T}"/> returns null.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="repository"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static bool TryGetValue<T>(this IEnumerable<IRepositoryItemDef> source, IRepository repository, string name, out T value)
        {
            value = default(T);
            object result;
            // A value that is found but cannot be cast to T returns false, and value is left as
            // whatever TryCast leaves in it.
            return (TryGetValue(source, repository, name, out result) && TypeHelper.TryCast<T>(result, out value));
        }
        /// <summary>
        /// Try to get the value associated with the item found in the collection
        /// of <see cref="IRepositoryItemDef"/>. The name configures the way <paramref name="repository"/>
        /// is evaluated and whether or not if the <see cref="IRepositoryItemDef"/> is required.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="repository"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException"><paramref name="source"/> doesn't contain an item with the provided key</exception>
        private static bool TryGetValue(this IEnumerable<IRepositoryItemDef> source, IRepository repository, string name, out object value) {

            bool result = false;
            value = null;
            IRepositoryItemDef repositoryDef;
            if (source != null && TryGetRepositoryItemDef(source, name, out repositoryDef)) {
                RepositoryItem repositoryItem;
                // Lookup goes by ActualKey, not Name, so two definitions can point at the same
                // repository entry.
                if (repository.TryGetValue(repositoryDef.ActualKey, out repositoryItem)) {
                    value = repositoryItem.Value;
                    result = true;
                }
                else if (repositoryDef.IsRequired) {
                    throw new KeyNotFoundException("Key not found for \"" + name + "\"");
                }
            }
            return result;
        }

        /// <summary>
        /// Try to get and remove the cast value and runtime item associated with the specified key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="repository"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        internal static bool TryRemoveItem<T>(this IEnumerable<IRepositoryItemDef> source, IRepository repository, string name, out T value) {
            value = default(T);
            bool result = false;
            KeyValuePair<string, RepositoryItem> repositoryItem;
            if (TryGetItem(source, repository, name, out repositoryItem)) {
                // The entry is removed even when the cast fails, so a false result can still take
                // the value out of the repository.
                result = TypeHelper.TryCast<T>(repositoryItem.Value.Value, out value);
                repository.Remove(repositoryItem.Key);
            }
            return result;
        }

        #endregion
    }
}
