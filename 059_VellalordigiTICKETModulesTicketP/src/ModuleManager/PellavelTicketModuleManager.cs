/*
 * Selects the reissue items that apply to an incident and builds citation numbers for a
 * customer-specific ticket manager. CreateReissueItems works through a fixed sequence of item
 * checks. While doing so it records the incident's at-or-near parameter type in shared state,
 * which ReissueAtOrNearType exposes and ClearReissueAtOrNearType resets. Subclasses supply the
 * keys used to look up the entity id and alpha suffix in the default parameter cache.
 * FormatCitationNumber wraps the base citation number with those two values when the ticket has a
 * raw citation number.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.ModuleManager.Reissue;


namespace Vellalor.digiTICKET.Modules.Ticket.Pellavel.ModuleManager
{
    /// <summary>
    /// Pellavel ticket manager that picks the reissue items for an incident and wraps citation
    /// numbers with an entity id and alpha suffix.
    /// </summary>
    public abstract class PellavelTicketModuleManager : TicketModuleManager
    {
        /// <summary>
        /// Parameter cache categories; each is paired with a subclass-supplied key to form the
        /// lookups in EntityId and TwoDigitAlphaIncrementalSuffix.
        /// </summary>
        private const string ENTITY_ID_CATEGORY = "EntityId";
        private const string ALPHA_SUFFIX_CATEGORY = "AlphaSuffix";

        #region PROPERTIES

        public abstract string CustomerEntityIdKey { get; }
        public abstract string AlphaIncrementalSuffix { get; }
        /// <summary>
        /// Set as a side effect of enumerating CreateReissueItems. It is kept until
        /// ClearReissueAtOrNearType runs or a later incident with an included at-or-near item
        /// overwrites it, so it can still hold a previous incident's value.
        /// </summary>
        private IParameter _ReissueAtOrNearType;

        #endregion

            #region ACCESSORS

            public IParameter ReissueAtOrNearType
        {
            get { return _ReissueAtOrNearType; }
        }

        #endregion

        #region METHODS

        public void ClearReissueAtOrNearType()
        {
            _ReissueAtOrNearType = null;
        }

        /// <summary>
        /// Items are yielded lazily in a fixed order: defendant, vehicle, at-or-near, activity,
        /// comments, racial profile. Each is yielded only if its IncludeItem check passes. The
        /// at-or-near type is stored only when the caller enumerates past that point, so a partial
        /// enumeration can leave it unchanged.
        /// </summary>
        protected override IEnumerable<IReissueItem> CreateReissueItems(Incident value)
        {
            #region PARTICLE
            //  Customer defendant item
            if (ReissueDefendant.IncludeItem(value))
            {
                yield return new PellavelReissueDefendant();
            }

            //  Customer vehicle item
            if (ReissueVehicle.IncludeItem(value))
            {
                yield return new PellavelReissueVehicle();
            }

            //  Customer at-or-near item
            if (ReissueAtOrNear.IncludeItem(value))
            {
                // Stored before the item is yielded, so ReissueAtOrNearType is already current
                // when the caller receives the at-or-near item; when this is false the earlier
                // value stays in place.
                if (UseMultipleAtOrNearTypes)
                {
                    _ReissueAtOrNearType = value.AtOrNear.Type;
                }

                yield return CustomerReissueAtOrNear();
            }

            //  Activity item
            if (ReissueActivity.IncludeItem(value))
            {
                yield return new PellavelReissueActivity();
            }

            //  Incident comments item
            if (ReissueIncidentComments.IncludeItem(value))
            {
                yield return new ReissueIncidentComments();
            }

            //  Racial profile item
            if (ReissueRacialProfile.IncludeItem(value))
            {
                yield return new PellavelReissueRacialProfile();
            }
            #endregion
        }

        /// <summary>
        /// Override to supply a different at-or-near reissue item; the default is the Pellavel one.
        /// </summary>
        protected virtual IReissueItem CustomerReissueAtOrNear()
        {
       
                return new PellavelReissueAtOrNear();
            
        }

        /// <summary>
        /// Gets optional-per-customer EntityId.
        /// </summary>
        /// <value>The EntityId.</value>
        public virtual IParameter EntityId
        {
            get
            {
                return ParameterCache.Default.Lookup(ENTITY_ID_CATEGORY,
                                                     CustomerEntityIdKey);
            }
        }

        /// <summary>
        /// Gets optional-per-customer AlphaIncrementalSuffix.
        /// </summary>
        /// <value>The AlphaIncrementalSuffix.</value>
        public virtual IParameter TwoDigitAlphaIncrementalSuffix
        {
            get
            {
                return ParameterCache.Default.Lookup(ALPHA_SUFFIX_CATEGORY, AlphaIncrementalSuffix);
            }
        }

        protected override string FormatCitationNumber(Data.DataFramework.Ticket ticket, int ticketIndex)
        {
            var citationNumber = base.FormatCitationNumber(ticket, ticketIndex);

            // Without a raw citation number, the base result is returned as is and neither cache
            // lookup runs. Otherwise, for example, entity id text "07", base "12345" and suffix
            // "AA" give "0712345AA".
            return !ticket.RawCitationNumber.HasValue
                         ? citationNumber
                         : string.Format("{0}{1}{2}", EntityId.Text, citationNumber, TwoDigitAlphaIncrementalSuffix.Text);
        }

        /// <summary>
        /// Defaults to true, so the at-or-near type is recorded for every included at-or-near item
        /// unless a subclass overrides this.
        /// </summary>
        public virtual bool UseMultipleAtOrNearTypes
        {
            get
            {
                return true;
            }
        }

        protected override IEnumerable<IParameter> RequiredCustomLookupTypes
        {
            get
            {
                // Returns every parameter in the CustomLookupTypes category rather than a single
                // keyed entry.
                return ParameterCache.Default.Lookup("CustomLookupTypes");
            }
        }

        #endregion
    }
}
