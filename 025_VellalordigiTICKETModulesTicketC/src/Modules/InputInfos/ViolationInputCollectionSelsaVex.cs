/*
 * Extends the violation input collection with four checkbox inputs and one text input, each bound
 * by element name to the controller's input elements. Adding them to AllInputs lets whatever the
 * base class does over all inputs include these five as well. The short constructor builds the
 * bindings from the name constants, and the long constructor accepts prebuilt inputs and rejects
 * nulls.
 */
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
	public class ViolationInputCollectionSelsaVex : ViolationInputCollection
	{
		/// <summary>
		/// These names must match the input element names the controller holds, since InputInfo
		/// binds to elements by name.
		/// </summary>
		public const string ALL_DISTRICT_INPUT_NAME = "chkAllDistrict";
		public const string DISTRICT_INPUT_NAME = "chkDistrict";
		public const string IS_VICTIM_INVOLVED_INPUT_NAME = "chkIsVictimInvolved";
		public const string IS_VICTIM_NOTIFIED_INPUT_NAME = "chkIsVictimNotified";
		public const string SHOW_COURT_DATE_INPUT_NAME = "txtShowCourtDate";

		/// <summary>
		/// The appended order (district before all-district) differs from the constructor parameter
		/// order, so code that relies on AllInputs order sees IsDistrict first.
		/// </summary>
		protected override IEnumerable<IInputInfo> AllInputs => base.AllInputs.Concat(IsDistrict, IsAllDistrict, IsVictimInvolved, IsVictimNotified, ShowCourtDate);

		public IInputInfo<bool> IsAllDistrict { get; private set; }

		public IInputInfo<bool> IsDistrict { get; private set; }

		public IInputInfo<bool> IsVictimInvolved { get; private set; }

		public IInputInfo<bool> IsVictimNotified { get; private set; }
		public IInputInfo<string> ShowCourtDate { get; private set; }


		/// <summary>
		/// Creates each InputInfo from the controller and its name constant, then hands them to the
		/// full constructor for checking and assignment.
		/// </summary>
		public ViolationInputCollectionSelsaVex([NotNull] IInputElementsController controller)
						: this(
							controller,
							new InputInfo<bool>(controller, ALL_DISTRICT_INPUT_NAME),
							new InputInfo<bool>(controller, DISTRICT_INPUT_NAME),
							new InputInfo<bool>(controller, IS_VICTIM_INVOLVED_INPUT_NAME),
							new InputInfo<bool>(controller, IS_VICTIM_NOTIFIED_INPUT_NAME),
							new InputInfo<string>(controller, SHOW_COURT_DATE_INPUT_NAME)
						) { }

		public ViolationInputCollectionSelsaVex([NotNull] IInputElementsController controller,
			[NotNull] IInputInfo<bool> isAllDistrict,
			[NotNull] IInputInfo<bool> isDistrict,
			[NotNull] IInputInfo<bool> isVictimInvolved,
			[NotNull] IInputInfo<bool> isVictimNotified,
			[NotNull] IInputInfo<string> showCourtDate)
			: base(controller)
		{

			// Each input is checked before any property is assigned, so a null input throws
			// ArgumentNullException and leaves all five properties unset.
			if (isAllDistrict == null)
			{
				throw new ArgumentNullException("Parameter: isAllDistrict");
			}

			if (isDistrict == null)
			{
				throw new ArgumentNullException("Parameter: isDistrict");
			}

			if (isVictimInvolved == null)
			{
				throw new ArgumentNullException("Parameter: isVictimInvolved");
			}

			if (isVictimNotified == null)
			{
				throw new ArgumentNullException("Parameter: isVictimNotified");
			}
			if (showCourtDate == null)
			{
				throw new ArgumentNullException("Parameter: showCourtDate");
			}

			IsAllDistrict = isAllDistrict;
			IsDistrict = isDistrict;
			IsVictimInvolved = isVictimInvolved;
			IsVictimNotified = isVictimNotified;
			ShowCourtDate = showCourtDate;
		}
	}
}
