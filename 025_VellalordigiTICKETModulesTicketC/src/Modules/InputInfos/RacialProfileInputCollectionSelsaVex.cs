/*
 * Extends the base input collection with a fixed set of typed input descriptors, one per form
 * control identifier declared as a constant below. The short constructor builds each descriptor
 * from the shared controller and its identifier, then hands them all to the full constructor. The
 * full constructor rejects any null descriptor before it stores them in properties whose setters
 * are private. After construction the set never changes, and AllInputs offers these descriptors
 * together with whatever the base collection already exposes, so code that walks every input also
 * reaches the fields added here.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    public class RacialProfileInputCollectionSelsaVex : RacialProfileInputCollection
    {
        /// <summary>
        /// Identifiers of the selection controls: occupant count, whether occupants were frisked,
        /// and the outcome for the driver. Each string is the key the short constructor passes to
        /// InputInfo with the controller, so it must match the identifier the controller knows for
        /// that control; renaming one side only disconnects the field.
        /// </summary>
        public const string RP_NUMBER_OF_OCCUPANTS = "ddlRPNumberOfOccupants";
        public const string RP_WERE_OCCUPANTS_FRISKED = "ddlRPWereOccupantsFrisked";
        public const string RP_OUTCOME_OF_STOP_FOR_DRIVER = "ddlRPOutcomeOfStopForDriver";

        /// <summary>
        /// The search flag and one checkbox identifier per search reason, ending with a catch-all
        /// other option. Each maps one to one to a bool descriptor of the same position in the
        /// property list and in both constructors.
        /// </summary>
        public const string RP_SEARCH_WAS_CONDUCTED = "chkRPSearchWasConducted";
        public const string RP_REASON_FOR_SEARCH_BC_SEARCH = "chkReasonForSearchBCSearch";
        public const string RP_REASON_FOR_SEARCH_CONSENT = "chkReasonForSearchConsent";
        public const string RP_REASON_FOR_SEARCH_DRUG_DOG_ALERT = "chkReasonForSearchDrugDogAlert";
        public const string RP_REASON_FOR_SEARCH_INCIDENT_TO_ARREST = "chkReasonForSearchIncidentToArrest";
        public const string RP_REASON_FOR_SEARCH_INVENTORY = "chkReasonForSearchInventory";
        public const string RP_REASON_FOR_SEARCH_ODOR = "chkReasonForSearchOdor";
        public const string RP_REASON_FOR_SEARCH_PLAIN_VIEW = "chkReasonForSearchPlainView";
        public const string RP_REASON_FOR_SEARCH_PROBABLE_CAUSE = "chkReasonForSearchProbableCause";
        public const string RP_REASON_FOR_SEARCH_TERRY_STOP = "chkReasonForSearchTerryStop";
        public const string RP_REASON_FOR_SEARCH_WARRANT = "chkReasonForSearchWarrant";
        public const string RP_REASON_FOR_SEARCH_OTHER = "chkReasonForSearchOther";

        /// <summary>
        /// Search duration is read as a string while searched objects is read as an IParameter; the
        /// type chosen here must agree with the generic argument used for its InputInfo in the
        /// short constructor.
        /// </summary>
        public const string RP_SEARCH_DURATION = "ddlRPSearchDuration";
        public const string RP_SEARCHED_OBJECTS = "ddlRPSearchedObjects";
        /// <summary>
        /// Unlike the identifiers around it, this one takes the RP prefix after chk, matching the
        /// other top-level flag, search was conducted; the reason and found-item identifiers skip
        /// it.
        /// </summary>
        public const string RP_CONTRABAND_WAS_FOUND = "chkRPContrabandWasFound";

        /// <summary>
        /// Checkbox identifiers for each kind of item found during the stop, again with a final
        /// other option, all read as bool descriptors.
        /// </summary>
        public const string RP_FOUND_DURING_STOP_ALCOHOL = "chkFoundDuringStopAlcohol";
        public const string RP_FOUND_DURING_STOP_CONTRABAND = "chkFoundDuringStopContraband";
        public const string RP_FOUND_DURING_STOP_CURRENCY = "chkFoundDuringStopCurrency";
        public const string RP_FOUND_DURING_STOP_DRUGS = "chkFoundDuringStopDrugs";
        public const string RP_FOUND_DURING_STOP_DRUG_PARAPHERNALIA = "chkFoundDuringStopDrugParaphernalia";
        public const string RP_FOUND_DURING_STOP_DRUGS_ALCOHOL_PARAPHERNALIA = "chkFoundDuringStopDrugsAlcoholParaphernalia";
        public const string RP_FOUND_DURING_STOP_EVIDENCE = "chkFoundDuringStopEvidence";
        public const string RP_FOUND_DURING_STOP_PARAPHERNALIA = "chkFoundDuringStopParaphernalia";
        public const string RP_FOUND_DURING_STOP_STOLEN_PROPERTY = "chkFoundDuringStopStolenProperty";
        public const string RP_FOUND_DURING_STOP_WEAPON = "chkFoundDuringStopWeapon";
        public const string RP_FOUND_DURING_STOP_OTHER = "chkFoundDuringStopOther";

        /// <summary>
        /// The three selection descriptors use two value types: the occupant count is a string,
        /// while the frisk and driver outcome answers are IParameter values. Every property below
        /// is assigned once, in the full constructor, and cannot be replaced afterwards because its
        /// setter is private.
        /// </summary>
        public IInputInfo<string> RpNumberOfOccupantsSelection { get; private set; }
        public IInputInfo<IParameter> RpWereOccupantsFriskedSelection { get; private set; }
        public IInputInfo<IParameter> RpOutcomeOfStopForDriverSelection { get; private set; }
        
        /// <summary>
        /// Search flag and reason descriptors; the reasons are independent bool inputs, so nothing
        /// here prevents several reasons, or none, from being set at once.
        /// </summary>
        public IInputInfo<bool> RpSearchWasConducted { get; private set; }
        public IInputInfo<bool> RpReasonForSearchBCSearch { get; private set; }
        public IInputInfo<bool> RpReasonForSearchConsent { get; private set; }
        public IInputInfo<bool> RpReasonForSearchDrugDogAlert { get; private set; }
        public IInputInfo<bool> RpReasonForSearchIncidentToArrest { get; private set; }
        public IInputInfo<bool> RpReasonForSearchInventory { get; private set; }
        public IInputInfo<bool> RpReasonForSearchOdor { get; private set; }
        public IInputInfo<bool> RpReasonForSearchPlainView { get; private set; }
        public IInputInfo<bool> RpReasonForSearchProbableCause { get; private set; }
        public IInputInfo<bool> RpReasonForSearchTerryStop { get; private set; }
        public IInputInfo<bool> RpReasonForSearchWarrant { get; private set; }
        public IInputInfo<bool> RpReasonForSearchOther { get; private set; }

        /// <summary>
        /// Duration and searched-objects descriptors sit between the search reasons and the
        /// contraband fields, mirroring the grouping of the identifier constants above.
        /// </summary>
        public IInputInfo<string> RpSearchDurationSelection { get; private set; }
        public IInputInfo<IParameter> RpSearchedObjectsSelection { get; private set; }

        /// <summary>
        /// Contraband flag followed by one bool descriptor per found-item kind, stored in the same
        /// order as their constants and constructor parameters.
        /// </summary>
        public IInputInfo<bool> RpContrabandWasFound { get; private set; }
        public IInputInfo<bool> RpFoundDuringStopAlcohol { get; private set; }
        public IInputInfo<bool> RpFoundDuringStopContraband { get; private set; }
        public IInputInfo<bool> RpFoundDuringStopCurrency { get; private set; }
        public IInputInfo<bool> RpFoundDuringStopDrugs { get; private set; }
        public IInputInfo<bool> RpFoundDuringStopDrugParaphernalia { get; private set; }
        public IInputInfo<bool> RpFoundDuringStopDrugsAlcoholParaphernalia { get; private set; }
        public IInputInfo<bool> RpFoundDuringStopEvidence { get; private set; }
        public IInputInfo<bool> RpFoundDuringStopParaphernalia { get; private set; }
        public IInputInfo<bool> RpFoundDuringStopStolenProperty { get; private set; }
        public IInputInfo<bool> RpFoundDuringStopWeapon { get; private set; }
        public IInputInfo<bool> RpFoundDuringStopOther { get; private set; }

        /// <summary>
        /// Expression-bodied, so the sequence is built again on each access from the current
        /// property values. The base inputs come first, then the descriptors added here in
        /// declaration order. A descriptor added to this class but left out of this argument list
        /// would not be reached by code that walks AllInputs.
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs => base.AllInputs.Concat(RpNumberOfOccupantsSelection,
                                                                                       RpWereOccupantsFriskedSelection,
                                                                                       RpOutcomeOfStopForDriverSelection,
                                                                                       RpSearchWasConducted,
                                                                                       RpReasonForSearchBCSearch,
                                                                                       RpReasonForSearchConsent,
                                                                                       RpReasonForSearchDrugDogAlert,
                                                                                       RpReasonForSearchIncidentToArrest,
                                                                                       RpReasonForSearchInventory,
                                                                                       RpReasonForSearchOdor,
                                                                                       RpReasonForSearchPlainView,
                                                                                       RpReasonForSearchProbableCause,
                                                                                       RpReasonForSearchTerryStop,
                                                                                       RpReasonForSearchWarrant,
                                                                                       RpReasonForSearchOther,
                                                                                       RpSearchDurationSelection,
                                                                                       RpSearchedObjectsSelection,
                                                                                       RpContrabandWasFound,
                                                                                       RpFoundDuringStopAlcohol,
                                                                                       RpFoundDuringStopContraband,
                                                                                       RpFoundDuringStopCurrency,
                                                                                       RpFoundDuringStopDrugs,
                                                                                       RpFoundDuringStopDrugParaphernalia,
                                                                                       RpFoundDuringStopDrugsAlcoholParaphernalia,
                                                                                       RpFoundDuringStopEvidence,
                                                                                       RpFoundDuringStopParaphernalia,
                                                                                       RpFoundDuringStopStolenProperty,
                                                                                       RpFoundDuringStopWeapon,
                                                                                       RpFoundDuringStopOther);

        /// <summary>
        /// Convenience constructor: creates every descriptor from the same controller and the
        /// matching identifier constant, then delegates to the full constructor. The arguments are
        /// positional and twenty-six of them share the type IInputInfo&lt;bool&gt;, so swapping two
        /// still compiles but silently binds a checkbox to the wrong property; keep this order
        /// identical to the parameter list below.
        /// </summary>
        public RacialProfileInputCollectionSelsaVex([NotNull] IInputElementsController controller)
            : this(controller, new InputInfo<string>(controller, RP_NUMBER_OF_OCCUPANTS), new InputInfo<IParameter>(controller, RP_WERE_OCCUPANTS_FRISKED), new InputInfo<IParameter>(controller, RP_OUTCOME_OF_STOP_FOR_DRIVER), new InputInfo<bool>(controller, RP_SEARCH_WAS_CONDUCTED), new InputInfo<bool>(controller, RP_REASON_FOR_SEARCH_BC_SEARCH), new InputInfo<bool>(controller, RP_REASON_FOR_SEARCH_CONSENT), new InputInfo<bool>(controller, RP_REASON_FOR_SEARCH_DRUG_DOG_ALERT), new InputInfo<bool>(controller, RP_REASON_FOR_SEARCH_INCIDENT_TO_ARREST), new InputInfo<bool>(controller, RP_REASON_FOR_SEARCH_INVENTORY), new InputInfo<bool>(controller, RP_REASON_FOR_SEARCH_ODOR), new InputInfo<bool>(controller, RP_REASON_FOR_SEARCH_PLAIN_VIEW), new InputInfo<bool>(controller, RP_REASON_FOR_SEARCH_PROBABLE_CAUSE), new InputInfo<bool>(controller, RP_REASON_FOR_SEARCH_TERRY_STOP), new InputInfo<bool>(controller, RP_REASON_FOR_SEARCH_WARRANT), new InputInfo<bool>(controller, RP_REASON_FOR_SEARCH_OTHER), new InputInfo<string>(controller, RP_SEARCH_DURATION), new InputInfo<IParameter>(controller, RP_SEARCHED_OBJECTS), new InputInfo<bool>(controller, RP_CONTRABAND_WAS_FOUND), new InputInfo<bool>(controller, RP_FOUND_DURING_STOP_ALCOHOL), new InputInfo<bool>(controller, RP_FOUND_DURING_STOP_CONTRABAND), new InputInfo<bool>(controller, RP_FOUND_DURING_STOP_CURRENCY), new InputInfo<bool>(controller, RP_FOUND_DURING_STOP_DRUGS), new InputInfo<bool>(controller, RP_FOUND_DURING_STOP_DRUG_PARAPHERNALIA), new InputInfo<bool>(controller, RP_FOUND_DURING_STOP_DRUGS_ALCOHOL_PARAPHERNALIA), new InputInfo<bool>(controller, RP_FOUND_DURING_STOP_EVIDENCE), new InputInfo<bool>(controller, RP_FOUND_DURING_STOP_PARAPHERNALIA), new InputInfo<bool>(controller, RP_FOUND_DURING_STOP_STOLEN_PROPERTY), new InputInfo<bool>(controller, RP_FOUND_DURING_STOP_WEAPON), new InputInfo<bool>(controller, RP_FOUND_DURING_STOP_OTHER))
        {
        }

        /// <summary>
        /// Full constructor, usable to supply prepared descriptors instead of ones built from
        /// identifiers. The controller goes to the base constructor, which runs before any of the
        /// checks below, and this constructor does not itself test the controller for null.
        /// </summary>
        public RacialProfileInputCollectionSelsaVex([NotNull] IInputElementsController controller,
                                                      [NotNull] IInputInfo<string> rpNumberOfOccupantsSelection,
                                                      [NotNull] IInputInfo<IParameter> rpWereOccupantsFriskedSelection,
                                                      [NotNull] IInputInfo<IParameter> rpOutcomeOfStopForDriverSelection,
                                                      [NotNull] IInputInfo<bool> rpSearchWasConducted,
                                                      [NotNull] IInputInfo<bool> rpReasonForSearchBCSearch,
                                                      [NotNull] IInputInfo<bool> rpReasonForSearchConsent,
                                                      [NotNull] IInputInfo<bool> rpReasonForSearchDrugDogAlert,
                                                      [NotNull] IInputInfo<bool> rpReasonForSearchIncidentToArrest,
                                                      [NotNull] IInputInfo<bool> rpReasonForSearchInventory,
                                                      [NotNull] IInputInfo<bool> rpReasonForSearchOdor,
                                                      [NotNull] IInputInfo<bool> rpReasonForSearchPlainView,
                                                      [NotNull] IInputInfo<bool> rpReasonForSearchProbableCause,
                                                      [NotNull] IInputInfo<bool> rpReasonForSearchTerryStop,
                                                      [NotNull] IInputInfo<bool> rpReasonForSearchWarrant,
                                                      [NotNull] IInputInfo<bool> rpReasonForSearchOther,
                                                      [NotNull] IInputInfo<string> rpSearchDurationSelection,
                                                      [NotNull] IInputInfo<IParameter> rpSearchedObjectsSelection,
                                                      [NotNull] IInputInfo<bool> rpContrabandWasFound,
                                                      [NotNull] IInputInfo<bool> rpFoundDuringStopAlcohol,
                                                      [NotNull] IInputInfo<bool> rpFoundDuringStopContraband,
                                                      [NotNull] IInputInfo<bool> rpFoundDuringStopCurrency,
                                                      [NotNull] IInputInfo<bool> rpFoundDuringStopDrugs,
                                                      [NotNull] IInputInfo<bool> rpFoundDuringStopDrugParaphernalia,
                                                      [NotNull] IInputInfo<bool> rpFoundDuringStopDrugsAlcoholParaphernalia,
                                                      [NotNull] IInputInfo<bool> rpFoundDuringStopEvidence,
                                                      [NotNull] IInputInfo<bool> rpFoundDuringStopParaphernalia,
                                                      [NotNull] IInputInfo<bool> rpFoundDuringStopStolenProperty,
                                                      [NotNull] IInputInfo<bool> rpFoundDuringStopWeapon,
                                                      [NotNull] IInputInfo<bool> rpFoundDuringStopOther)
            : base(controller)
        {
            // Each descriptor is checked in parameter order, and the first null one throws; all
            // checks finish before any property is assigned, so a failing call leaves every
            // property of this class unset.
            if (rpNumberOfOccupantsSelection == null)
            {
                // The single string given to ArgumentNullException becomes its ParamName, so the
                // exception reports the parameter under that text, prefix included.
                throw new ArgumentNullException("Argument: rpNumberOfOccupantsSelection");
            }
            if (rpWereOccupantsFriskedSelection == null)
            {
                throw new ArgumentNullException("Argument: rpWereOccupantsFriskedSelection");
            }
            if (rpOutcomeOfStopForDriverSelection == null)
            {
                throw new ArgumentNullException("Argument: rpOutcomeOfStopForDriverSelection");
            }
            // From here the checks cover the search flag and each reason in turn; a null for any
            // one of them stops construction even if the other descriptors are valid.
            if (rpSearchWasConducted == null)
            {
                throw new ArgumentNullException("Argument: rpSearchWasConducted");
            }
            if (rpReasonForSearchBCSearch == null)
            {
                throw new ArgumentNullException("Argument: rpReasonForSearchBCSearch");
            }
            if (rpReasonForSearchConsent == null)
            {
                throw new ArgumentNullException("Argument: rpReasonForSearchConsent");
            }
            if (rpReasonForSearchDrugDogAlert == null)
            {
                throw new ArgumentNullException("Argument: rpReasonForSearchDrugDogAlert");
            }
            if (rpReasonForSearchIncidentToArrest == null)
            {
                throw new ArgumentNullException("Argument: rpReasonForSearchIncidentToArrest");
            }
            if (rpReasonForSearchInventory == null)
            {
                throw new ArgumentNullException("Argument: rpReasonForSearchInventory");
            }
            if (rpReasonForSearchOdor == null)
            {
                throw new ArgumentNullException("Argument: rpReasonForSearchOdor");
            }
            if (rpReasonForSearchPlainView == null)
            {
                throw new ArgumentNullException("Argument: rpReasonForSearchPlainView");
            }
            if (rpReasonForSearchProbableCause == null)
            {
                throw new ArgumentNullException("Argument: rpReasonForSearchProbableCause");
            }
            if (rpReasonForSearchTerryStop == null)
            {
                throw new ArgumentNullException("Argument: rpReasonForSearchTerryStop");
            }
            if (rpReasonForSearchWarrant == null)
            {
                throw new ArgumentNullException("Argument: rpReasonForSearchWarrant");
            }
            if (rpReasonForSearchOther == null)
            {
                throw new ArgumentNullException("Argument: rpReasonForSearchOther");
            }
            // Duration and searched-objects descriptors are checked like the others even though
            // they differ in value type, string and IParameter.
            if (rpSearchDurationSelection == null)
            {
                throw new ArgumentNullException("Argument: rpSearchDurationSelection");
            }
            if (rpSearchedObjectsSelection == null)
            {
                throw new ArgumentNullException("Argument: rpSearchedObjectsSelection");
            }
            // Contraband flag and found-item descriptors follow, matching the order of their
            // parameters.
            if (rpContrabandWasFound == null)
            {
                throw new ArgumentNullException("Argument: rpContrabandWasFound");
            }
            if (rpFoundDuringStopAlcohol == null)
            {
                throw new ArgumentNullException("Argument: rpFoundDuringStopAlcohol");
            }
            if (rpFoundDuringStopContraband == null)
            {
                throw new ArgumentNullException("Argument: rpFoundDuringStopContraband");
            }
            if (rpFoundDuringStopCurrency == null)
            {
                throw new ArgumentNullException("Argument: rpFoundDuringStopCurrency");
            }
            if (rpFoundDuringStopDrugs == null)
            {
                throw new ArgumentNullException("Argument: rpFoundDuringStopDrugs");
            }
            if (rpFoundDuringStopDrugParaphernalia == null)
            {
                throw new ArgumentNullException("Argument: rpFoundDuringStopDrugParaphernalia");
            }
            if (rpFoundDuringStopDrugsAlcoholParaphernalia == null)
            {
                throw new ArgumentNullException("Argument: rpFoundDuringStopDrugsAlcoholParaphernalia");
            }
            if (rpFoundDuringStopEvidence == null)
            {
                throw new ArgumentNullException("Argument: rpFoundDuringStopEvidence");
            }
            if (rpFoundDuringStopParaphernalia == null)
            {
                throw new ArgumentNullException("Argument: rpFoundDuringStopParaphernalia");
            }
            if (rpFoundDuringStopStolenProperty == null)
            {
                throw new ArgumentNullException("Argument: rpFoundDuringStopStolenProperty");
            }
            if (rpFoundDuringStopWeapon == null)
            {
                throw new ArgumentNullException("Argument: rpFoundDuringStopWeapon");
            }
            // Last check; once it passes, every descriptor parameter is known to be non-null.
            if (rpFoundDuringStopOther == null)
            {
                throw new ArgumentNullException("Argument: rpFoundDuringStopOther");
            }

            // Assignments run only after every check has passed, so once construction completes
            // every property holds a non-null descriptor and AllInputs never yields a null from
            // this class's own fields.
            RpNumberOfOccupantsSelection = rpNumberOfOccupantsSelection;
            RpWereOccupantsFriskedSelection = rpWereOccupantsFriskedSelection;
            RpOutcomeOfStopForDriverSelection = rpOutcomeOfStopForDriverSelection;
            
            // Search flag and reason descriptors are stored under the property of the same name;
            // with positional arguments, this mapping is what ties each checkbox identifier to its
            // property.
            RpSearchWasConducted = rpSearchWasConducted;
            RpReasonForSearchBCSearch = rpReasonForSearchBCSearch;
            RpReasonForSearchConsent = rpReasonForSearchConsent;
            RpReasonForSearchDrugDogAlert = rpReasonForSearchDrugDogAlert;
            RpReasonForSearchIncidentToArrest = rpReasonForSearchIncidentToArrest;
            RpReasonForSearchInventory = rpReasonForSearchInventory;
            RpReasonForSearchOdor = rpReasonForSearchOdor;
            RpReasonForSearchPlainView = rpReasonForSearchPlainView;
            RpReasonForSearchProbableCause = rpReasonForSearchProbableCause;
            RpReasonForSearchTerryStop = rpReasonForSearchTerryStop;
            RpReasonForSearchWarrant = rpReasonForSearchWarrant;
            RpReasonForSearchOther = rpReasonForSearchOther;

            // Duration and searched-objects descriptors keep their separate value types, string
            // and IParameter, as declared on the properties.
            RpSearchDurationSelection = rpSearchDurationSelection;
            RpSearchedObjectsSelection = rpSearchedObjectsSelection;

            // Contraband and found-item descriptors complete the set; after this the instance
            // holds the full group that AllInputs adds to the base inputs.
            RpContrabandWasFound = rpContrabandWasFound;
            RpFoundDuringStopAlcohol = rpFoundDuringStopAlcohol;
            RpFoundDuringStopContraband = rpFoundDuringStopContraband;
            RpFoundDuringStopCurrency = rpFoundDuringStopCurrency;
            RpFoundDuringStopDrugs = rpFoundDuringStopDrugs;
            RpFoundDuringStopDrugParaphernalia = rpFoundDuringStopDrugParaphernalia;
            RpFoundDuringStopDrugsAlcoholParaphernalia = rpFoundDuringStopDrugsAlcoholParaphernalia;
            RpFoundDuringStopEvidence = rpFoundDuringStopEvidence;
            RpFoundDuringStopParaphernalia = rpFoundDuringStopParaphernalia;
            RpFoundDuringStopStolenProperty = rpFoundDuringStopStolenProperty;
            RpFoundDuringStopWeapon = rpFoundDuringStopWeapon;
            // Final assignment; nothing else runs after it, so no property is ever reassigned
            // later.
            RpFoundDuringStopOther = rpFoundDuringStopOther;
        }
    }
}
