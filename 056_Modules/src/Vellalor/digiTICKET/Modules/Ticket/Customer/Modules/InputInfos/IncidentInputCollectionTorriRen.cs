/*
 * Extends the base incident input collection with five more inputs: two case numbers, a DWI/BAC
 * checkbox, a custody checkbox and an OCN box. Each input is bound to an element of one shared
 * IInputElementsController by name. The single-argument constructor builds these five inputs from
 * the name constants and passes them to the full constructor. The full constructor builds every
 * base sub-collection and input from fixed element names and hands them to the base. One of these
 * is a ViolationInputCollectionTorriRen, which the Violation property later casts back. It then
 * checks the extra inputs and stores them in get-only properties.
 */
#region Usings
using System;
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Annotations;
#endregion

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    public class IncidentInputCollectionTorriRen : IncidentInputCollection
    {
        #region Constants
        /// <summary>
        /// Each constant names the controller element that one extra input binds to in the
        /// single-argument constructor.
        /// </summary>
        public const string CASE_NUMBER1_INPUT_NAME = "txtCaseNumber";
        public const string CASE_NUMBER2_INPUT_NAME = "txtCaseNumber2";
        public const string DWI_BAC_INPUT = "chkDwiBac";
        public const string OCN_INPUT_NAME = "cboOCN";
        public const string SUBJECT_IN_CUSTODY_INPUT_NAME = "chkCustody";

        #endregion

        #region Properties

        /// <summary>
        /// This cast holds because the constructor always passes a ViolationInputCollectionTorriRen
        /// to the base. Any other type there would make this getter throw InvalidCastException.
        /// </summary>
        public new ViolationInputCollectionTorriRen Violation
            => (ViolationInputCollectionTorriRen)base.Violation;

        /// <summary>
        /// Assigned once in the full constructor; the private setter keeps callers outside the
        /// class from replacing the input.
        /// </summary>
        public IInputInfo<string> CaseNumber { get; private set; }

        public IInputInfo<string> CaseNumber2 { get; private set; }

        public IInputInfo<bool> IsDwiBac { get; private set; }

        public IInputInfo<string> OCN { get; private set; }

        public IInputInfo<bool> IsDefendantInCustody { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates all five extra inputs on the same controller the base inputs use. It builds the
        /// custody input as a concrete InputInfo&lt;bool&gt; because the full constructor's
        /// parameter requires that type rather than the interface.
        /// </summary>
        public IncidentInputCollectionTorriRen([NotNull] IInputElementsController controller)
            : this(controller,
                   new InputInfo<string>(controller, CASE_NUMBER1_INPUT_NAME),
                   new InputInfo<string>(controller, CASE_NUMBER2_INPUT_NAME),
                   new InputInfo<bool>(controller, DWI_BAC_INPUT),
                   new InputInfo<bool>(controller,SUBJECT_IN_CUSTODY_INPUT_NAME),
                   new InputInfo<string>(controller, OCN_INPUT_NAME))
        {
        }

        /// <summary>
        /// The caller supplies the five extra inputs, while every base input is still created here
        /// from fixed element names. The base arguments are positional, so their order must match
        /// the base constructor's parameter list exactly.
        /// </summary>
        public IncidentInputCollectionTorriRen([NotNull] IInputElementsController controller, [NotNull] IInputInfo<string> caseNumber, [NotNull] IInputInfo<string> caseNumber2, [NotNull] IInputInfo<bool> dwiBac, [NotNull] InputInfo<bool> isDefendantInCustody,[NotNull] IInputInfo<string> ocn)
            : base(controller,
                   new DefendantInputCollection(controller),
                   new DriverLicenseInputCollection(controller),
                   new VehicleInputCollection(controller),
                   new DateTimeInputCollection(controller, null, "spnTicketHour", "spnTicketMinute", "calIncidentDate"),
                   new InputInfo<Data.DataFramework.IParameter>(controller, "ddlActivity"),
                   new InputInfo<string>(controller, "ddlArea"),
                   new InputInfo<Data.DataFramework.IParameter>(controller, "ddlHwyType"),
                   new AtOrNearInputCollection(controller),
                   new InputInfo<bool>(controller, "chkIsSeatbelt"),
                   new InputInfo<bool>(controller, "chkFatality"),
                   new InputInfo<bool>(controller, "chkPersonalInjury"),
                   new InputInfo<bool>(controller, "chkPropertyDamage"),
                   new InputInfo<bool>(controller, "chkRestitution"),
                   new InputInfo<string>(controller, "txtIncidentNumber"),
                   new InputInfo<string>(controller, "txtIncidentNumber2"),
                   new ViolationInputCollectionTorriRen(controller),
                   new DateTimeInputCollection(controller, null, "spnCourtHour", "spnCourtMinute", "clnCourtDate"),
                   new InputInfo<Data.DataFramework.IParameter>(controller, "ddlResolution"),
                   new PrintingInputCollection(controller),
                   new InputInfo<System.IO.Stream>(controller, "cpxSignature"),
                   new ValuelessInputInfo(controller, "btnClearSig"),
                   new ValuelessInputInfo(controller, "btnPhoto"),
                   new ValuelessInputInfo(controller, "btnFingerPrint"),
                   new InputInfo<string>(controller, "txtComments"),
                   new InputInfo<string>(controller, "cboEmployer"),
                   new ValuelessInputInfo(controller, "btnShowVoiceNotes"),
                   new RacialProfileInputCollection(controller),
                   new ValuelessInputInfo(controller, "btnFinished"))


        {
            // These checks run only after the base constructor returns, so every base input has
            // already been built when a null extra input is rejected.
            if (caseNumber == null)
                throw new ArgumentException("caseNumber");
            if (caseNumber2 == null)
                throw new ArgumentException("caseNumber2");
            if (ocn == null)
                throw new ArgumentException("OCN");
            if (isDefendantInCustody == null)
                throw new ArgumentNullException(SUBJECT_IN_CUSTODY_INPUT_NAME);


            // Each property takes the argument of the same meaning. For example, ocn comes last in
            // the parameter list but is stored in OCN.
            CaseNumber = caseNumber;
            CaseNumber2 = caseNumber2;
            IsDwiBac = dwiBac;
            OCN = ocn;
            IsDefendantInCustody = isDefendantInCustody;

        }

        #endregion
    }


}
