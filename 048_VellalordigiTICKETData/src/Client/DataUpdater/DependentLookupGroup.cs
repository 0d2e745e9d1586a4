/*
 * Extends a lookup group so that each time its items are set, or it is cleared while holding
 * items, it calls ApplyDependentItems once for every non-empty owner group. The owner groups are
 * the members of LookupGroups.Default whose Key is among the types passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.Client.DataUpdater
{
    [XmlAlias("LookupGroup")]
    internal partial class DependentLookupGroup : LookupGroup
    {
        private IEnumerable<LookupGroup> _DependsOn;
        private IEnumerable<Type> _DependsOnKeys;

        /// <summary>
        /// Resolved on first read and cached as an array, so later changes to LookupGroups.Default
        /// or its keys are not seen.
        /// </summary>
        internal IEnumerable<LookupGroup> DependsOn =>
            _DependsOn ?? (_DependsOn = LookupGroups.Default.Where(x => this._DependsOnKeys.Contains(x.Key)).ToArray());

        public DependentLookupGroup(Type key, IEnumerable<Type> dependsOnKeys) : base(key)
        {
            _DependsOnKeys = dependsOnKeys;
        }

        internal override void SetItems(IEnumerable<IDataFramework> items)
        {
            base.SetItems(items);
            ApplyDependentItems();
        }

        internal override void Clear()
        {
            // Clearing a group that is already empty does nothing, so owner items are not
            // reapplied.
            if (!IsEmpty)
            {
                base.Clear();
                ApplyDependentItems();
            }
        }

        private void ApplyDependentItems()
        {
            foreach (LookupGroup ownerLookupGroup in DependsOn.Where(x => !x.IsEmpty))
            {
                ApplyDependentItems(ownerLookupGroup);
            }
        }
    }
}
