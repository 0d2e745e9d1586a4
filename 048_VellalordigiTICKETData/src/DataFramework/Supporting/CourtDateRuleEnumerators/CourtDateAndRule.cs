/*
 * Holds a court date and a court date rule as an immutable pair; the private setters mean only the
 * constructors can assign them.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;
 
namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.CourtDateRuleEnumerators
{
    public class CourtDateAndRule
    {
        #region member fields
        private DateTime _Date;
        private ICourtDateRule _Rule;
        #endregion
 
        #region properties
        public DateTime Date
        {
            get
            {
                return this._Date;
            }
 
            private set
            {
                this._Date = value;
            }
        }
 
        public ICourtDateRule Rule
        {
            get
            {
                return this._Rule;
            }
 
            private set
            {
                this._Rule = value;
            }
        }
        #endregion
 
        #region constructors
        /// <summary>
        /// A null rule throws ArgumentNullException, but the date is not checked, so
        /// default(DateTime) is accepted.
        /// </summary>
        internal CourtDateAndRule(DateTime courtDate, [NotNull]ICourtDateRule rule)
        {
            if (rule == null)
                throw new ArgumentNullException("rule");
 
            this.Date = courtDate;
            this.Rule = rule;
        }
 
        /// <summary>
        /// These overloads take a dictionary entry keyed either by date or by rule. Both route
        /// through the main constructor, so they share its null check.
        /// </summary>
        internal CourtDateAndRule(KeyValuePair<DateTime, ICourtDateRule> item)
            : this(item.Key, item.Value)
        {
        }
 
        internal CourtDateAndRule(KeyValuePair<ICourtDateRule, DateTime> item)
            : this(item.Value, item.Key)
        {
        }
        #endregion
    }
}
