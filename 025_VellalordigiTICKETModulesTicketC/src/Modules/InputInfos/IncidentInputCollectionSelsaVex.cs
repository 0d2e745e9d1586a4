/*
 * Extends the base incident input collection with a paper-format dropdown. The short constructor
 * creates the SelsaVex defendant, violation and racial profile collections, plus driver-license,
 * vehicle and paper-format inputs, and passes them to the full constructor. The full constructor
 * creates every other input by control name and hands them all to the base. Defendant, Violation
 * and RacialProfile hide the base properties and return the SelsaVex types, and AllInputs adds
 * PaperFormat to the base inputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    public class IncidentInputCollectionSelsaVex : IncidentInputCollection
	{
		/// <summary>
		/// Control name for the paper-format input that the short constructor creates.
		/// </summary>
		public const string PAPER_FORMAT_INPUT_NAME = "ddlPaperFormat";

		/// <summary>
		/// The casts below hold because both constructors pass the SelsaVex defendant, violation and
		/// racial profile collections to the base; a base that held other types would make these
		/// getters throw InvalidCastException.
		/// </summary>
		public new DefendantInputCollectionSelsaVex Defendant
		{
			get {return (DefendantInputCollectionSelsaVex) base.Defendant;}
		}

        public new ViolationInputCollectionSelsaVex Violation
        {
            get { return (ViolationInputCollectionSelsaVex)base.Violation; }
        }

        public new RacialProfileInputCollectionSelsaVex RacialProfile
        {
            get { return (RacialProfileInputCollectionSelsaVex)base.RacialProfile; }
        }

	    /// <summary>
	    /// Adds PaperFormat after the base inputs, so code that walks AllInputs also reaches the
	    /// paper-format control.
	    /// </summary>
	    protected override IEnumerable<IInputInfo> AllInputs
	    {
	        get { return base.AllInputs.Concat(PaperFormat); }
	    }

	    /// <summary>
	    /// The private setter is called only at the end of the full constructor, after the null
	    /// check, so this is non-null once construction completes.
	    /// </summary>
	    public IInputInfo<IParameter> PaperFormat { get; private set; }


		/// <summary>
		/// Builds every sub-collection and the paper-format input from the one controller. Callers
		/// that need other instances, such as in tests, can call the full constructor directly.
		/// </summary>
		public IncidentInputCollectionSelsaVex([NotNull] IInputElementsController controller)
			: this(controller,
			       new DefendantInputCollectionSelsaVex(controller),
			       new DriverLicenseInputCollection(controller),
			       new VehicleInputCollection(controller),
			       new ViolationInputCollectionSelsaVex(controller),
			       new RacialProfileInputCollectionSelsaVex(controller),
			       new InputInfo<IParameter>(controller, PAPER_FORMAT_INPUT_NAME))
		{}

		/// <summary>
		/// Arguments reach the base by position, so this order must match the base constructor's
		/// parameter list. The violation and racialProfile collections sit at fixed slots among the
		/// inputs created here.
		/// </summary>
		public IncidentInputCollectionSelsaVex ([NotNull] IInputElementsController controller,
		                                          [NotNull] DefendantInputCollectionSelsaVex defendant,
		                                          [NotNull] DriverLicenseInputCollection driverLicense,
		                                          [NotNull] VehicleInputCollection vehicle,
		                                          [NotNull] ViolationInputCollectionSelsaVex violation,
                                                  [NotNull] RacialProfileInputCollectionSelsaVex racialProfile,
		                                          [NotNull] IInputInfo<IParameter> paperFormat)
			: base(controller, defendant, driverLicense, vehicle,
                   new DateTimeInputCollection(controller, null, "spnTicketHour", "spnTicketMinute", "calIncidentDate"),
			       new InputInfo<IParameter>(controller, "ddlActivity"),
			       new InputInfo<string>(controller, "ddlArea"),
                   new InputInfo<IParameter>(controller, "ddlHwyType"),
			       new AtOrNearInputCollection(controller),
			       new InputInfo<Boolean>(controller, "chkIsSeatbelt"),
			       new InputInfo<Boolean>(controller, "chkFatality"),
			       new InputInfo<Boolean>(controller, "chkPersonalInjury"),
                   new InputInfo<Boolean>(controller, "chkPropertyDamage"),
                   new InputInfo<Boolean>(controller, "chkRestitution"),
                   new InputInfo<string>(controller, "txtIncidentNumber"),
                   new InputInfo<string>(controller, "txtIncidentNumber2"),
                   violation,
                   new DateTimeInputCollection(controller, null, "spnCourtHour", "spnCourtMinute", "clnCourtDate"),
			       new InputInfo<IParameter>(controller, "ddlResolution"),
			       new PrintingInputCollection(controller),
			       new InputInfo<Stream>(controller, "cpxSignature"),
			       new ValuelessInputInfo(controller, "btnClearSig"),
			       new ValuelessInputInfo(controller, "btnPhoto"),
			       new ValuelessInputInfo(controller, "btnFingerPrint"),
			       new InputInfo<string>(controller, "txtComments"),
                   new InputInfo<string>(controller, "cboEmployer"),
			       new ValuelessInputInfo(controller, "btnShowVoiceNotes"),
                   racialProfile,
			       new ValuelessInputInfo(controller, "btnFinished"))
        {
			// This check runs only after the base constructor has finished with the other
			// arguments.
			if (paperFormat == null)
			{
				throw new ArgumentNullException("Parameter: paperFormat");
			}

			PaperFormat = paperFormat;
		}
	}
}
