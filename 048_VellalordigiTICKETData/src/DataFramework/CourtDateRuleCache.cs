/*
 * Caches court date rules keyed by integer and keeps each court's CourtDateRules list in the court
 * cache in step with it. When rules are added, removed or first loaded, or courts are added or the
 * court cache loads, each affected court's list is cleared and refilled from this cache filtered
 * by court id. Court cache events are subscribed only after a successful load with non-null items,
 * and the rule-change and reset handlers skip court updates while the court cache is not loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public partial class CourtDateRuleCache : DatabaseObjectCacheBase<Int32, ICourtDateRule>, IChangeSetResolver
    {
        /// <summary>
        /// The single shared instance, built over the default court cache when the type is
        /// initialised.
        /// </summary>
        private static CourtDateRuleCache _Default = new CourtDateRuleCache(CourtCache.Default);
        /// <summary>
        /// Stops repeated loads from subscribing to the court cache events more than once.
        /// </summary>
        private bool _IsListeningToCourtCache;

        public static CourtDateRuleCache Default { get { return _Default; } }
        protected CourtCache CourtCache { get; private set; }

        protected override IDatabaseObject LoadTemplate
        {
            get
            {
                // The load template is a lookup group named "CourtDateRule", the name of
                // ObjectType.
                return new LookupGroup() { Name = ObjectType.Name };
            }
        }

        public override Type ObjectType { get { return typeof(CourtDateRule); } }

        private CourtDateRuleCache(CourtCache courtCache)
            : base(null, EqualityComparer<Int32>.Default)
        {
            this.CourtCache = courtCache;
        }

        /// <summary>
        /// Old items are handled before new ones, so a replace that moves a rule from court 3 to
        /// court 7 refreshes both courts.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                //Clear gets handled in ClearItems method, no need to listen here - stops it being called twice
            }
            else
            {
                if (e.OldItems != null)
                    OnRulesRemoved(e.OldItems.Cast<ICourtDateRule>());
                    
                if (e.NewItems != null)
                    OnRulesAdded(e.NewItems.Cast<ICourtDateRule>());
            }
            
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Rebuilds one court's list from every cached rule with that court id; an id the court
        /// cache does not know is ignored.
        /// </summary>
        private void RefreshCourt(Int32 courtId)
        {
            ICourt court;
            if (CourtCache.TryLookup(courtId, out court))
            {
                court.CourtDateRules.Clear();
                court.CourtDateRules.AddRange(this.Where(x => x.CourtId == courtId));
            }
        }

        private void OnCourtCacheCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (CourtCache.IsLoaded)
            {
                // A reset of the court cache empties every court's rule list; for other actions
                // only added courts are refreshed, and removed courts are left alone.
                if (e.Action == NotifyCollectionChangedAction.Reset)
                    CourtCache.ForEach(x => x.CourtDateRules.Clear());
                else
                {
                    if (e.NewItems != null)
                    {
                        foreach (var court in e.NewItems.Cast<ICourt>())
                            RefreshCourt(court.CourtId);
                    }
                }
            }
        }
        /// <summary>
        /// Court lists are emptied before the base clear so that no court keeps rules the cache no
        /// longer holds.
        /// </summary>
        protected override void ClearItems()
        {
            if (CourtCache.IsLoaded)
                CourtCache.ForEach(x => x.CourtDateRules.Clear());
            
            base.ClearItems();
        }

        protected override void OnLoaded(IEnumerable<ICourtDateRule> items, Exception error)
        {
            if (error == null)
            {
                if (items != null)
                {
                    // Captured before base.OnLoaded so the check reflects the state prior to this
                    // load; only a first load pushes its rules to courts here.
                    var wasLoaded = IsLoaded;
                    // Materialised once so the same snapshot goes to the base and to the court
                    // refresh.
                    var itemsArray = items.ToArray();

                    base.OnLoaded(itemsArray, null);
                    if (!wasLoaded)
                        OnRulesAdded(itemsArray);

                    if (!_IsListeningToCourtCache)
                    {
                        CourtCache.CollectionChanged += OnCourtCacheCollectionChanged;
                        CourtCache.Loaded += OnCourtCacheLoaded;
                        _IsListeningToCourtCache = true;
                    }
                }
                else
                    base.OnLoaded(null, null);
            }
            else
                base.OnLoaded(items, error);
        }

        /// <summary>
        /// Refreshes every court once the court cache finishes loading, because courts loaded after
        /// the rules would otherwise have empty lists.
        /// </summary>
        private void OnCourtCacheLoaded(object sender, EventArgs e)
        {
            foreach (var court in CourtCache)
                RefreshCourt(court.CourtId);
        }

        private void OnRulesAdded([NotNull] IEnumerable<ICourtDateRule> items)
        {
            if (items == null) throw new ArgumentNullException("items");
            
            // Distinct refreshes each court once: rules for courts 2, 2 and 5 refresh courts 2 and
            // 5 only.
            if (CourtCache.IsLoaded)
                items.Select(x => x.CourtId).Distinct().ForEach(RefreshCourt);
        }

        private void OnRulesRemoved([NotNull] IEnumerable<ICourtDateRule> items)
        {
            if (items == null) throw new ArgumentNullException("items");
            
            if (CourtCache.IsLoaded)
                items.Select(x => x.CourtId).Distinct().ForEach(RefreshCourt);
        }
    }
}
