/*
 * Yields, in date order, the dates that working court date rules offer, skipping dates matched by
 * non-working rules and dates whose court docket is already full. The nested MergedEnumerator
 * combines each rule's own date stream into one ascending stream, one for working rules and one
 * for non-working rules. MoveNext then walks the working stream and advances the non-working
 * stream and the court docket enumerator alongside it, like a merge join. All three streams must
 * come in ascending date order. The enumerator disposes all of them, including the docket
 * enumerator passed in.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.CourtDateRuleEnumerators;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Exceptions;
using System.Linq;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    public class CourtDateAndRuleEnumerator : Disposable, IEnumerator<CourtDateAndRule>
    {
        public CourtDateAndRuleEnumerator(
            [NotNull] IEnumerable<ICourtDateRule> workingRules,
            [NotNull] IEnumerable<ICourtDateRule> nonWorkingRules,
            [NotNull] IEnumerator<CourtDocket> courtDocketEnumerator)
        {
            if (workingRules == null) 
                throw new ArgumentNullException("workingRules");

            if (nonWorkingRules == null) 
                throw new ArgumentNullException("nonWorkingRules");

            if (courtDocketEnumerator == null)
                throw new ArgumentNullException("courtDocketEnumerator");
            
            // ToArray creates each rule's enumerator once. Without it, the Select would run again
            // each time MergedEnumerator iterates its list, and Reset, MoveNext and Dispose would
            // each work on a different set of new enumerators.
            this._Working = new MergedEnumerator<ICourtDateRule, DateTime>(workingRules.Select(x => new KeyValuePair<ICourtDateRule, IEnumerator<DateTime>>(x, x.CreateEnumerator())).ToArray());
            this._NonWorking = new MergedEnumerator<ICourtDateRule, DateTime>(nonWorkingRules.Select(x => new KeyValuePair<ICourtDateRule, IEnumerator<DateTime>>(x, x.CreateEnumerator())).ToArray());
            this._CourtDocketsEnumerator = courtDocketEnumerator;
            // Reset primes every stream on its first item so MoveNext can compare current values
            // at once; MergedEnumerator.MoveNext fails if its Reset has not run first.
            this.Reset();
        }

        object System.Collections.IEnumerator.Current
        {
            get { return this.Current; }
        }

        public bool MoveNext()
        {
            CourtDateAndRule retVal = null;

            // Example: working Mon, Tue, Wed; non-working Tue; one docket on Mon at full capacity.
            // Mon is skipped because the docket is full, and Tue is skipped because it matches the
            // non-working date. Next the non-working stream and then the docket stream run out,
            // and Wed is returned. Each pass advances exactly one stream or returns a date, so the
            // loop ends once the working stream is exhausted.
            while (retVal == null && this._CurrentWorking != null)
            {
                // With no non-working dates left the comparison is forced to 1, meaning the
                // working date is free; otherwise DayComparer compares the non-working date with
                // the working date.
                int datesCompare = this._CurrentNonWorking == null ? 1 : DayComparer.Default.Compare(this._CurrentNonWorking.Date, this._CurrentWorking.Date);

                // Case -1: the non-working date is behind, so only that stream advances. Case 0:
                // the working date is blocked and skipped. Any value other than -1, 0 or 1 throws.
                switch (datesCompare)
                {
                    case -1: this.NonWorkingMoveNext(); break;
                    case 0: this.WorkingMoveNext(); break;
                    case 1:
                        // A rule with no Docket value, or a Docket of zero or less, has no
                        // capacity limit, and its dates are returned directly.
                        int maxDocket = this._CurrentWorking.Rule.Docket ?? 0;
                        if (maxDocket > 0)
                        {
                            // Dockets are matched with the exact DateTime comparer, so a docket
                            // counts against a working date only when the two values are equal.
                            // With no docket left, the result is forced to 1.
                            int queryRelation = this._CurrentCourtDocket == null ? 1 : Comparer<DateTime>.Default.Compare(this._CurrentCourtDocket.Date, this._CurrentWorking.Date);

                            switch (queryRelation)
                            {
                                case -1: this.CourtDocketMoveNext(); break;

                                case 0:
                                    if (this._CurrentCourtDocket == null)
                                    {
                                        throw new InvalidOperationException("CurrentCourtDocket is null");
                                    }

                                    int courtDocketTotal = this._CurrentCourtDocket.Total;

                                    // Example: rule Docket 5 and a docket Total of 5 means the
                                    // date is full and skipped; a Total of 4 returns it. The
                                    // working stream advances in both branches.
                                    if (courtDocketTotal < maxDocket)
                                    {
                                        retVal = this._CurrentWorking;
                                        this.WorkingMoveNext();
                                    }
                                    else
                                    {
                                        this.WorkingMoveNext();
                                    }

                                    break;
                                case 1: 
                                    retVal = this._CurrentWorking;
                                    this.WorkingMoveNext();
                                    break;

                                default: 
                                    throw new InvalidOperationException();
                            }
                        }
                        else
                        {
                            retVal = this._CurrentWorking;
                            this.WorkingMoveNext();
                        }
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }

            // After the working stream runs out, Current is null and MoveNext returns false.
            this.Current = retVal;
            return !ReferenceEquals(retVal, null);
        }

        public void Reset()
        {
            this.Current = null;

            this._Working.Reset();
            this.WorkingMoveNext();

            this._NonWorking.Reset();
            this.NonWorkingMoveNext();

            this._CourtDocketsEnumerator.Reset();
            this.CourtDocketMoveNext();
        }

        public CourtDateAndRule Current { get; private set; }

        private void CourtDocketMoveNext()
        {
            this._CurrentCourtDocket = this._CourtDocketsEnumerator.MoveNext() ? this._CourtDocketsEnumerator.Current : null;
        }

        private void NonWorkingMoveNext()
        {
            // Each advance wraps the merged pair of rule and date in a new CourtDateAndRule; null
            // marks an exhausted stream.
            this._CurrentNonWorking = this._NonWorking.MoveNext() ? new CourtDateAndRule(this._NonWorking.Current) : null;
        }

        private void WorkingMoveNext()
        {
            this._CurrentWorking = this._Working.MoveNext() ? new CourtDateAndRule(this._Working.Current) : null;
        }

        /// <summary>
        /// Disposing the merged enumerators disposes every rule enumerator they hold. The fields
        /// are nulled, so a repeated call skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this._Working != null)
            {
                this._Working.Dispose();
                this._Working = null;
            }
            if (this._NonWorking != null)
            {
                this._NonWorking.Dispose();
                this._NonWorking = null;
            }
            if (this._CourtDocketsEnumerator != null)
            {
                this._CourtDocketsEnumerator.Dispose();
                this._CourtDocketsEnumerator = null;
            }

            base.Dispose(disposing);
        }

        CourtDateAndRule _CurrentWorking;
        IEnumerator<KeyValuePair<ICourtDateRule, DateTime>> _Working;
        CourtDateAndRule _CurrentNonWorking;
        IEnumerator<KeyValuePair<ICourtDateRule, DateTime>> _NonWorking;
        CourtDocket _CurrentCourtDocket;
        IEnumerator<CourtDocket> _CourtDocketsEnumerator;

        /// <summary>
        /// Merges several ascending sequences into one ascending sequence, tagging each value with
        /// the key of the sequence it came from. Reset must run before the first MoveNext.
        /// </summary>
        private class MergedEnumerator<TKey, TValue> : Disposable, IEnumerator<KeyValuePair<TKey, TValue>>
        {
            private readonly IComparer<TValue> _Comparer;
            private IEnumerable<KeyValuePair<TKey,IEnumerator<TValue>>> _OrderedEnumerators;
            private bool _PastEnd;
            private List<KeyValuePair<TKey, IEnumerator<TValue>>> _RemainingEnumerators;

            public MergedEnumerator(
                [NotNull] IEnumerable<KeyValuePair<TKey, IEnumerator<TValue>>> orderedEnumerators)
                : this(orderedEnumerators, Comparer<TValue>.Default)
            { 
            }

            private MergedEnumerator(
                [NotNull] IEnumerable<KeyValuePair<TKey, IEnumerator<TValue>>> orderedEnumerators, 
                IComparer<TValue> comparer)
            {
                if (orderedEnumerators == null) 
                    throw new ArgumentNullException("orderedEnumerators");

                this._OrderedEnumerators = orderedEnumerators;
                this._Comparer = comparer;
            }

            object System.Collections.IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                if (!this._PastEnd)
                {
                    if (this._RemainingEnumerators.Count == 0)
                    {
                        this._PastEnd = true;
                    }
                    else
                    {
                        int takeMin = -1;
                        TValue min = default(TValue);

                        
                        // Linear scan of the remaining sources for the smallest current value.
                        // Only a strictly smaller value replaces the minimum, so ties go to the
                        // source listed first: sources A and B both at 3 yield A's 3, then B's 3.
                        for (int i = 0; i < this._RemainingEnumerators.Count; i++)
                        {
                            TValue current = this._RemainingEnumerators[i].Value.Current;
                            if(i == 0 || this._Comparer.Compare(current, min) < 0)
                            {
                                takeMin = i;
                                min = current;
                            }
                        }

                        // Current is taken before the chosen source advances, because its MoveNext
                        // replaces that source's Current.
                        this.Current = new KeyValuePair<TKey, TValue>(this._RemainingEnumerators[takeMin].Key, min);

                        //If we could not move forward in the enumerator that we moved, remove it.
                        //leave the current value intact
                        if (!this._RemainingEnumerators[takeMin].Value.MoveNext())
                        {
                            this._RemainingEnumerators.RemoveAt(takeMin);
                        }
                    }
                }

                // Once every source is exhausted, the next call sets _PastEnd, and later calls
                // return false without touching the sources.
                return !this._PastEnd;
            }

            public void Reset()
            {
                this._PastEnd = false;

                // Starts from the full list, then resets and primes each source; a source that
                // yields nothing is removed, so it never enters the scan.
                this._RemainingEnumerators = new List<KeyValuePair<TKey, IEnumerator<TValue>>>(this._OrderedEnumerators);

                foreach (KeyValuePair<TKey, IEnumerator<TValue>> keyValuePair in this._OrderedEnumerators)
                {
                    keyValuePair.Value.Reset();
                    if (!keyValuePair.Value.MoveNext())
                    {
                        this._RemainingEnumerators.Remove(keyValuePair);
                    }
                }

                this.Current = default(KeyValuePair<TKey, TValue>);
            }

            public KeyValuePair<TKey, TValue> Current { get; private set; }

            protected override void Dispose(bool disposing)
            {
                if (this._OrderedEnumerators != null)
                {
                    foreach (var keyValuePair in this._OrderedEnumerators)
                    {
                        keyValuePair.Value.Dispose();
                    }
                    this._OrderedEnumerators = null;
                }

                base.Dispose(disposing);
            }
        }
    }
}
