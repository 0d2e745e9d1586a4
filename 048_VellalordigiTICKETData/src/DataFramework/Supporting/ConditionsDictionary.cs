/*
 * Presents an entity's grouped parameter rows as a two-level dictionary, category then parameter
 * key, matched case-insensitively at both levels. Each entry is a selectable value whose changes
 * are written back to the rows. Keys are recomputed from ParameterGroup on every call. Each
 * category's inner dictionary is built from ParameterCache on first access and then kept, so its
 * initial selection flags reflect the rows as they were at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    /// <summary>
    /// The conditions picked on an entity (a stop, a racial profile), by parameter category then
    /// parameter key: each parameter of a category is offered as a selectable value, selected when
    /// the entity's ParameterGroup holds an active row for it. Selecting adds or reactivates the
    /// row; clearing deactivates it.
    /// </summary>
    internal class ConditionsDictionary : IReadOnlyDictionary<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>>
    {
        private readonly IDataFrameworkConditions _Owner;
        /// <summary>
        /// Cache of built category dictionaries; case-insensitive, so "Stop" and "STOP" share one
        /// entry.
        /// </summary>
        private readonly Dictionary<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>> _Categories =
            new Dictionary<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>>(StringComparer.OrdinalIgnoreCase);

        public ConditionsDictionary([NotNull] IDataFrameworkConditions owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");

            _Owner = owner;
        }

        public IReadOnlyDictionary<string, ISelectableValue<IParameter>> this[string key]
        {
            get
            {
                IReadOnlyDictionary<string, ISelectableValue<IParameter>> result;
                // Throws only for a null or empty key; any other category, even one with no rows,
                // is built and returned.
                if (!TryGetValue(key, out result)) throw new KeyNotFoundException(key);
                return result;
            }
        }

        /// <summary>
        /// The categories the entity has rows for.
        /// </summary>
        public IEnumerable<string> Keys
        {
            // Rebuilt on every call from the rows' GroupKey, dropping blanks and duplicates that
            // differ only by case. Inactive rows still count.
            get { return _Owner.ParameterGroup.Select(x => x.GroupKey).Where(x => !string.IsNullOrEmpty(x)).Distinct(StringComparer.OrdinalIgnoreCase).ToArray(); }
        }

        public IEnumerable<IReadOnlyDictionary<string, ISelectableValue<IParameter>>> Values
        {
            get { return Keys.Select(x => this[x]).ToArray(); }
        }

        public int Count
        {
            // Count, ContainsKey and Values each rescan the rows on every call.
            get { return Keys.Count(); }
        }

        public bool ContainsKey(string key)
        {
            return Keys.Contains(key, StringComparer.OrdinalIgnoreCase);
        }

        public bool TryGetValue(string key, out IReadOnlyDictionary<string, ISelectableValue<IParameter>> value)
        {
            value = null;
            if (string.IsNullOrEmpty(key)) return false;

            // Each parameter from ParameterCache becomes a SelectableValue: IsSelected gives its
            // initial flag, and its callback updates the rows. ToDictionary throws if the cache
            // returns two keys that differ only by case.
            if (!_Categories.TryGetValue(key, out value))
            {
                value = ParameterCache.Default.Lookup(key).ToDictionary(x => x.Key,
                    x => (ISelectableValue<IParameter>)new SelectableValue<IParameter>(x, IsSelected(key, x), y => OnSelectionChanged(key, y)),
                    StringComparer.OrdinalIgnoreCase);
                _Categories[key] = value;
            }
            return true;
        }

        private bool IsSelected(string category, IParameter parameter)
        {
            // A row whose Active is null counts as selected; only an explicit false deselects it.
            return _Owner.ParameterGroup.Any(x => x.ParameterId == parameter.ParameterId && string.Equals(x.GroupKey, category, StringComparison.OrdinalIgnoreCase) && (x.Active ?? true));
        }

        private void OnSelectionChanged(string category, ISelectableValue<IParameter> value)
        {
            // The match ignores Active, so an existing inactive row is reused rather than
            // duplicated. A row is added only when selecting, so clearing a parameter that has no
            // row changes nothing.
            var row = _Owner.ParameterGroup.FirstOrDefault(x => x.ParameterId == value.Value.ParameterId && string.Equals(x.GroupKey, category, StringComparison.OrdinalIgnoreCase));
            if (row != null)
                row.Active = value.IsSelected;
            else if (value.IsSelected)
                _Owner.ParameterGroup.Add(new GroupedParameter { ParameterId = value.Value.ParameterId, GroupKey = category, Active = true });
        }

        public IEnumerator<KeyValuePair<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>>> GetEnumerator()
        {
            // Enumeration goes through the indexer, so it builds and caches every category's
            // dictionary as it goes.
            return Keys.Select(x => new KeyValuePair<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>>(x, this[x])).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
