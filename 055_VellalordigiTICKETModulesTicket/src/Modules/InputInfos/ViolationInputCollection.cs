/*
 * Groups the inputs that describe one violation on a ticket form into a single InputInfo, so they
 * can be handled as one unit. The convenience constructor builds every child input against the
 * same controller, each keyed by a control name, and passes them to the full constructor. The full
 * constructor rejects any null child and stores the rest. The AllInputs override then yields the
 * base inputs followed by every stored child, including the nested speeding collection, so code
 * that walks AllInputs reaches each of them. The set of children is fixed once construction ends,
 * because every property setter is private and only the constructor calls them.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.TypeConverters;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos {
    public class ViolationInputCollection : InputInfo {
        /// <summary>
        /// Control names for the child inputs, public so other code can address the same elements.
        /// The convenience constructor repeats these names as string literals rather than using the
        /// constants, so where a name appears in both places a rename must be made in both, or the
        /// input will be bound to a control that no longer exists.
        /// </summary>
        public const string BOND_AMOUNT_INPUT_NAME = "txtBondAmount";
        public const string BOND_TYPE_INPUT_NAME = "ddlBondType";
        public const string COMMON_LIST_INPUT_NAME = "ddlViolationMRU";
        public const string COUNTY_INPUT_NAME = "chkCounty";
        public const string COURT_DATE_INPUT_NAME = "ddlCourtDate";
        public const string FINE_ADJUSTMENT_INPUT_NAME = "ddlFineAdjustment";
        public const string GRANT_INPUT_NAME = "chkGrant";
        public const string GRANT_TYPE_INPUT_NAME = "ddlGrantType";
        public const string IS_ATTEMPT_INPUT_NAME = "chkIsAttempt";
        public const string IS_CONSTRUCTION_INPUT_NAME = "chkConstruction";
        public const string IS_SCHOOL_ZONE_INPUT_NAME = "chkSchoolZone";
        public const string ORDINANCE_ID_INPUT_NAME = "txtViolation";
        public const string OTHER_COMMENTS_INPUT_NAME = "txtOtherComments";
        public const string OTHER_VIOLATION_INFO1_INPUT_NAME = "txtOtherViolationInfo1";
        public const string OTHER_VIOLATION_INFO2_INPUT_NAME = "txtOtherViolationInfo2";
        public const string PARKING_CITATION_INPUT_NAME = "chkParkingCitation";
        public const string TICKET_CATEGORY1_INPUT_NAME = "ddlTicketCategory1";
        public const string TICKET_CATEGORY2_INPUT_NAME = "ddlTicketCategory2";
        public const string TICKET_SEVERITY_INPUT_NAME = "ddlSeverity";
        public const string VIOLATION_LIST_INPUT_NAME = "cpxViolations";
        public const string WARNING_INPUT_NAME = "chkWarning";
        /// <summary>
        /// Backing fields for the child inputs. Only the full constructor writes them, through the
        /// private setters, and its null checks ensure none of them is null once construction
        /// succeeds.
        /// </summary>
        private IInputInfo<string> bondAmount;
        private IInputInfo<IParameter> bondType;
        private IInputInfo<IOrdinance> commonList;
        private INullableInputInfo<DateTime> courtDateDropDown;
        private IInputInfo<IParameter> fineAdjusted;
        private IInputInfo<string> grantType;
        private IInputInfo<bool> isAttempt;
        private IInputInfo<bool> isConstructionZone;
        private IInputInfo<bool> isCounty;
        private IInputInfo<bool> isGrant;
        private IInputInfo<bool> isParking;
        private IInputInfo<bool> isSchoolZone;
        private IInputInfo<bool> isWarning;
        private IInputInfo<bool> isSpeeding;
        private IInputInfo<string> otherComments;
        private IInputInfo<string> otherInfo1;
        private IInputInfo<string> otherInfo2;
        private IInputInfo<IParameter> severity;
        private SpeedingInputCollection speeding;
        private IInputInfo<IParameter> ticketCategory1;
        private IInputInfo<IParameter> ticketCategory2;
        private IInputInfo violations;

        /// <summary>
        /// Yields the base class's inputs first, then the 22 children listed here. The order is not
        /// the constructor's parameter order, so nothing should depend on the two lining up. A
        /// child added to this class must also be added to this array, or code that walks AllInputs
        /// will skip it. Speeding is itself an input collection, so it appears as one entry rather
        /// than as its own children.
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs {
            get {
                return base.AllInputs.Concat(new IInputInfo[] {BondAmount, BondType, CommonList, CourtDateDropDown, FineAdjusted
                                                              , GrantType, IsAttempt, IsConstructionZone, IsCounty, IsGrant, IsParking
                                                              , IsSchoolZone, IsSpeeding, IsWarning, OtherComments, OtherInfo1, OtherInfo2, Severity, TicketCategory1, TicketCategory2, Violations
                                                              , Speeding});
            }
        }

        public IInputInfo<string> BondAmount {
            get => this.bondAmount;
            private set => this.bondAmount = value;
        }

        public IInputInfo<IParameter> BondType {
            get => this.bondType;
            private set => this.bondType = value;
        }

        public IInputInfo<IOrdinance> CommonList {
            get => this.commonList;
            private set => this.commonList = value;
        }

        /// <summary>
        /// The only child built as a NullableInputInfo, typed for DateTime, while every other child
        /// uses a plain InputInfo.
        /// </summary>
        public INullableInputInfo<DateTime> CourtDateDropDown {
            get => this.courtDateDropDown;
            private set => this.courtDateDropDown = value;
        }

        public IInputInfo<IParameter> FineAdjusted {
            get => this.fineAdjusted;
            private set => this.fineAdjusted = value;
        }

        public IInputInfo<string> GrantType {
            get => this.grantType;
            private set => this.grantType = value;
        }

        public IInputInfo<bool> IsAttempt {
            get => this.isAttempt;
            private set => this.isAttempt = value;
        }

        public IInputInfo<bool> IsConstructionZone {
            get => this.isConstructionZone;
            private set => this.isConstructionZone = value;
        }

        public IInputInfo<bool> IsCounty {
            get => this.isCounty;
            private set => this.isCounty = value;
        }

        public IInputInfo<bool> IsGrant {
            get => this.isGrant;
            private set => this.isGrant = value;
        }

        public IInputInfo<bool> IsParking {
            get => this.isParking;
            private set => this.isParking = value;
        }

        public IInputInfo<bool> IsSchoolZone {
            get => this.isSchoolZone;
            private set => this.isSchoolZone = value;
        }

        public IInputInfo<bool> IsWarning {
            get => this.isWarning;
            private set => this.isWarning = value;
        }

        /// <summary>
        /// Checkbox input bound to the chkSpeeding control, which has no matching name constant
        /// above. It is a separate input from the nested Speeding collection.
        /// </summary>
        public IInputInfo<bool> IsSpeeding {
            get => this.isSpeeding;
            private set => this.isSpeeding = value;
        }

        public IInputInfo<string> OtherComments {
            get => this.otherComments;
            private set => this.otherComments = value;
        }

        public IInputInfo<string> OtherInfo1 {
            get => this.otherInfo1;
            private set => this.otherInfo1 = value;
        }

        public IInputInfo<string> OtherInfo2 {
            get => this.otherInfo2;
            private set => this.otherInfo2 = value;
        }

        public IInputInfo<IParameter> Severity {
            get => this.severity;
            private set => this.severity = value;
        }

        /// <summary>
        /// Nested collection of speeding inputs. The convenience constructor builds it with the
        /// same controller as every other child, and AllInputs lists it as a single entry.
        /// </summary>
        public SpeedingInputCollection Speeding {
            get => this.speeding;
            private set => this.speeding = value;
        }

        public IInputInfo<IParameter> TicketCategory1 {
            get => this.ticketCategory1;
            private set => this.ticketCategory1 = value;
        }

        public IInputInfo<IParameter> TicketCategory2 {
            get => this.ticketCategory2;
            private set => this.ticketCategory2 = value;
        }

        /// <summary>
        /// Input for the violations list control. Unlike the other children it has no value type,
        /// so it carries only the control binding.
        /// </summary>
        public IInputInfo Violations {
            get => this.violations;
            private set => this.violations = value;
        }

        /// <summary>
        /// Builds each default child and passes them positionally to the full constructor. Eight of
        /// the parameters are bool inputs and several share the string or IParameter types, so
        /// swapping two arguments still compiles but binds the wrong control. For example,
        /// exchanging the chkWarning and chkSpeeding inputs would make IsWarning read the speeding
        /// checkbox. Keep this argument list in the full constructor's parameter order. The
        /// common-list input is the only one given a converter, OrdinanceConverter, which supplies
        /// its IOrdinance values.
        /// </summary>
        public ViolationInputCollection([NotNull] IInputElementsController controller) : this(controller, new InputInfo(controller, "cpxViolations")
                                                                                            , new InputInfo<IOrdinance>(controller, "ddlViolationMRU", new OrdinanceConverter())
                                                                                            , new InputInfo<bool>(controller, "chkWarning"), new InputInfo<bool>(controller, "chkSpeeding")
                                                                                            , new InputInfo<bool>(controller, "chkParkingCitation"), new InputInfo<bool>(controller, "chkGrant")
                                                                                            , new InputInfo<string>(controller, "ddlGrantType"), new InputInfo<bool>(controller, "chkSchoolZone")
                                                                                            , new InputInfo<bool>(controller, "chkConstruction"), new InputInfo<bool>(controller, "chkIsAttempt")
                                                                                            , new InputInfo<bool>(controller, "chkCounty"), new InputInfo<IParameter>(controller, "ddlBondType")
                                                                                            , new InputInfo<string>(controller, "txtBondAmount"), new InputInfo<IParameter>(controller, "ddlSeverity")
                                                                                            , new InputInfo<IParameter>(controller, "ddlTicketCategory1"), new InputInfo<IParameter>(controller, "ddlTicketCategory2")
                                                                                            , new InputInfo<string>(controller, "txtOtherComments"), new InputInfo<string>(controller, "txtOtherViolationInfo1")
                                                                                            , new InputInfo<string>(controller, "txtOtherViolationInfo2"), new SpeedingInputCollection(controller)
                                                                                            , new NullableInputInfo<DateTime>(controller, "ddlCourtDate"), new InputInfo<IParameter>(controller, "ddlFineAdjustment")) {}

        /// <summary>
        /// Takes every child input ready-made, so a caller can substitute its own implementations
        /// in place of controller-bound defaults. The base is constructed with the controller and
        /// null as its second argument, so this collection is not given a control name of its own
        /// there.
        /// </summary>
        public ViolationInputCollection([NotNull] IInputElementsController controller, [NotNull] IInputInfo violations, [NotNull] IInputInfo<IOrdinance> commonList, [NotNull] IInputInfo<bool> isWarning
                                      , [NotNull] IInputInfo<bool> isSpeeding, [NotNull] IInputInfo<bool> isParking, [NotNull] IInputInfo<bool> isGrant, [NotNull] IInputInfo<string> grantType
                                      , [NotNull] IInputInfo<bool> isSchoolZone, [NotNull] IInputInfo<bool> isConstructionZone, [NotNull] IInputInfo<bool> isAttempt, [NotNull] IInputInfo<bool> isCounty
                                      , [NotNull] IInputInfo<IParameter> bondType, [NotNull] IInputInfo<string> bondAmount, [NotNull] IInputInfo<IParameter> severity
                                      , [NotNull] IInputInfo<IParameter> ticketCategory1, [NotNull] IInputInfo<IParameter> ticketCategory2, [NotNull] IInputInfo<string> otherComments
                                      , [NotNull] IInputInfo<string> otherInfo1, [NotNull] IInputInfo<string> otherInfo2, [NotNull] SpeedingInputCollection speeding
                                      , [NotNull] INullableInputInfo<DateTime> courtDateDropDown, [NotNull] IInputInfo<IParameter> fineAdjusted) : base(controller, null) {
            // The checks run in parameter order, and the first null argument throws an
            // ArgumentNullException that names it. Every check comes before any assignment, so a
            // throw leaves all child fields unset. The controller is not checked in this
            // constructor.
            if (violations is null) throw new ArgumentNullException(nameof(violations));
            if (commonList is null) throw new ArgumentNullException(nameof(commonList));
            if (isWarning is null) throw new ArgumentNullException(nameof(isWarning));
            if (isSpeeding is null) throw new ArgumentNullException(nameof(isSpeeding));
            if (isParking is null) throw new ArgumentNullException(nameof(isParking));
            if (isGrant is null) throw new ArgumentNullException(nameof(isGrant));
            if (grantType is null) throw new ArgumentNullException(nameof(grantType));
            if (isSchoolZone is null) throw new ArgumentNullException(nameof(isSchoolZone));
            if (isConstructionZone is null) throw new ArgumentNullException(nameof(isConstructionZone));
            if (isAttempt is null) throw new ArgumentNullException(nameof(isAttempt));
            if (isCounty is null) throw new ArgumentNullException(nameof(isCounty));
            if (bondType is null) throw new ArgumentNullException(nameof(bondType));
            if (bondAmount is null) throw new ArgumentNullException(nameof(bondAmount));
            if (severity is null) throw new ArgumentNullException(nameof(severity));
            if (ticketCategory1 is null) throw new ArgumentNullException(nameof(ticketCategory1));
            if (ticketCategory2 is null) throw new ArgumentNullException(nameof(ticketCategory2));
            if (otherComments is null) throw new ArgumentNullException(nameof(otherComments));
            if (otherInfo1 is null) throw new ArgumentNullException(nameof(otherInfo1));
            if (otherInfo2 is null) throw new ArgumentNullException(nameof(otherInfo2));
            if (speeding is null) throw new ArgumentNullException(nameof(speeding));
            if (courtDateDropDown is null) throw new ArgumentNullException(nameof(courtDateDropDown));
            if (fineAdjusted is null) throw new ArgumentNullException(nameof(fineAdjusted));
            // Each child is stored through its private setter, which only writes the backing
            // field. The assignment order has no effect, and after this point the children cannot
            // be replaced from outside the class.
            Violations = violations;
            this.CommonList = commonList;
            this.IsWarning = isWarning;
            this.IsSpeeding = isSpeeding;
            this.IsParking = isParking;
            this.IsGrant = isGrant;
            this.GrantType = grantType;
            this.IsSchoolZone = isSchoolZone;
            this.IsConstructionZone = isConstructionZone;
            this.IsAttempt = isAttempt;
            this.IsCounty = isCounty;
            this.BondType = bondType;
            this.BondAmount = bondAmount;
            this.Severity = severity;
            this.TicketCategory1 = ticketCategory1;
            this.TicketCategory2 = ticketCategory2;
            this.OtherComments = otherComments;
            this.OtherInfo1 = otherInfo1;
            this.OtherInfo2 = otherInfo2;
            // Stored with the other children so that AllInputs can include it. The checkbox passed
            // as isSpeeding is stored separately, as IsSpeeding.
            this.Speeding = speeding;
            this.CourtDateDropDown = courtDateDropDown;
            this.FineAdjusted = fineAdjusted;
        }
    }
}
