/*
 * Extends the defendant input set with five more inputs: skin color, ethnicity, employed-to-drive,
 * phone area code and CDL. The public constructor binds every input to a fixed element name on one
 * controller with a null container. It then chains to the protected constructor, which hands the
 * shared inputs to the base and checks and stores the five additions. AllInputs appends those
 * additions to the base inputs, so any enumeration of AllInputs covers both sets.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
	public class DefendantInputCollectionSelsaVex : DefendantInputCollection
	{
		/// <summary>
		/// Prefix: ddl
		/// </summary>
		public const string SKIN_COLOR_INPUT_NAME = "ddlSkinColor";

		/// <summary>
		/// Prefix: ddl
		/// </summary>
		public const string ETHNICITY_INPUT_NAME = "ddlEthnicity";

		/// <summary>
		/// Prefix: chk
		/// </summary>
		public const string IS_EMPLOYED_TO_DRIVE_INPUT_NAME = "chkIsEmployedToDrive";

		/// <summary>
		/// Prefix: txt
		/// </summary>
		public const string PHONE_AREA_CODE_INPUT_NAME = "txtPhoneAreaCode";

		/// <summary>
		/// Prefix: chk
		/// </summary>
		public const string CDL_INPUT_NAME = "chkCDL";

		/// <summary>
		/// Yields the base inputs first, then the additions in this order: SkinColor, Ethnicity,
		/// IsEmployedToDrive, PhoneAreaCode, IsCDL.
		/// </summary>
		protected override IEnumerable<IInputInfo> AllInputs
		{
			get
			{
				return base.AllInputs.Concat(SkinColor, Ethnicity, IsEmployedToDrive, PhoneAreaCode, IsCDL);
			}
		}

		/// <summary>
		/// Each of these five properties is assigned only in the protected constructor. Each is
		/// non-null after construction, because that constructor rejects a null argument for each
		/// one.
		/// </summary>
		public IInputInfo<IParameter> SkinColor { get; private set; }
		public IInputInfo<IParameter> Ethnicity { get; private set; }
		public IInputInfo<bool> IsEmployedToDrive { get; private set; }
		public IInputInfo<string> PhoneAreaCode { get; private set; }
		public IInputInfo<bool> IsCDL { get; private set; }

		/// <summary>
		/// Every input shares the given controller and passes null as its container. Element names
		/// for the shared defendant and parent fields are written inline here, while the five
		/// additions take theirs from the public constants above. Weight and date of birth use
		/// nullable inputs, so an empty field can stay without a value.
		/// </summary>
		public DefendantInputCollectionSelsaVex([NotNull]IInputElementsController controller)
			: this(controller, null,
				new NameInputCollection(controller, null, "txtLastName", "txtFirstName", "txtMiddleName", "txtSuffix"),
				new AddressInputCollection(controller, null, "txtAddressLine1", "txtCity", "ddlState", "txtZip", null),
				new AddressInputCollection(controller, null, "txtSecondaryAddressLine1", "txtSecondaryCity",
					"ddlSecondaryState", "txtSecondaryZip", null),
				new NullableInputInfo<DateTime>(controller, "calDateOfBirth"),
				new HeightInputs(controller, null, "txtHeightFeet", "txtHeightInches"),
				new NullableInputInfo<int>(controller, "txtWeight"),
				new InputInfo<IParameter>(controller, "ddlSex"),
				new InputInfo<IParameter>(controller, "ddlRace"),
				new InputInfo<IParameter>(controller, "ddlEyeColor"),
				new InputInfo<IParameter>(controller, "ddlHairColor"),
				new InputInfo<string>(controller, "txtSSN"),
				new InputInfo<string>(controller, "txtPhone"),
				new InputInfo<string>(controller, "txtSecondaryPhone"),
				new InputInfo<string>(controller, "txtEmailAddress"),
				new PersonInputCollection(controller, null,
					"txtParentLastName", "txtParentFirstName", "txtParentMiddleName", "txtParentSuffix",
					"txtParentLine1", "txtParentCity", "ddlParentState", "txtParentZip", "chkSameAddress",
					"txtParentSecondaryLine1", "txtParentSecondaryCity", "ddlParentSecondaryState", "txtParentSecondaryZip", "chkSameSecondaryAddress",
					"calParentDateOfBirth", "ddlParentSex", "txtParentSSN", "txtParentPhone", "txtParentSecondaryPhone", "txtParentEmailAddress"),

				new InputInfo<IParameter>(controller, SKIN_COLOR_INPUT_NAME),
				new InputInfo<IParameter>(controller, ETHNICITY_INPUT_NAME),
				new InputInfo<bool>(controller, IS_EMPLOYED_TO_DRIVE_INPUT_NAME),
				new InputInfo<string>(controller, PHONE_AREA_CODE_INPUT_NAME),
				new InputInfo<bool>(controller, CDL_INPUT_NAME))
		{ }

		/// <summary>
		/// Protected, so a subclass can supply its own input objects. The shared inputs go straight
		/// to the base constructor, and this body deals only with the five additions. The [NotNull]
		/// marks are annotations only, and the explicit checks below are what reject null.
		/// </summary>
		protected DefendantInputCollectionSelsaVex([NotNull]IInputElementsController controller,
			string container,
			NameInputCollection name,
			AddressInputCollection address,
			AddressInputCollection secondaryAddress,
			[NotNull]INullableInputInfo<DateTime> dateOfBirth,
			[NotNull]HeightInputs height,
			[NotNull]INullableInputInfo<int> weight,
			[NotNull]IInputInfo<IParameter> gender,
			[NotNull]IInputInfo<IParameter> race,
			[NotNull]IInputInfo<IParameter> eyeColor,
			[NotNull]IInputInfo<IParameter> hairColor,
			[NotNull]IInputInfo<string> socialSecurityNumber,
			[NotNull]IInputInfo<string> phone,
			[NotNull]IInputInfo<string> secondaryPhone,
			[NotNull]IInputInfo<string> emailAddress,
			[NotNull]PersonInputCollection parent,
			[NotNull]IInputInfo<IParameter> skinColor,
			[NotNull]IInputInfo<IParameter> ethnicity,
			[NotNull]IInputInfo<bool> isEmployedToDrive,
			[NotNull]IInputInfo<string> phoneAreaCode,
			[NotNull]IInputInfo<bool> isCDL)
			: base(controller, container, name, address, secondaryAddress, dateOfBirth, height, weight, gender, race, eyeColor, hairColor, socialSecurityNumber, phone, secondaryPhone, emailAddress, parent)
		{
			// These checks run after the base constructor has finished. The text given to
			// ArgumentNullException fills its parameter-name argument, so ParamName reads
			// "Argument: skinColor" rather than "skinColor".
			if (skinColor == null) throw new ArgumentNullException("Argument: skinColor");
			if (ethnicity == null) throw new ArgumentNullException("Argument: ethnicity");
			if (isEmployedToDrive == null) throw new ArgumentNullException("Argument: isEmployedToDrive");
			if (phoneAreaCode == null) throw new ArgumentNullException("Argument: phoneAreaCode");
			if (isCDL == null) throw new ArgumentNullException("Argument: isCDL");

			// Assignment happens only once all five checks have passed, so a null argument aborts
			// construction before any addition is stored.
			SkinColor = skinColor;
			Ethnicity = ethnicity;
			IsEmployedToDrive = isEmployedToDrive;
			PhoneAreaCode = phoneAreaCode;
			IsCDL = isCDL;
		}
	}
}
