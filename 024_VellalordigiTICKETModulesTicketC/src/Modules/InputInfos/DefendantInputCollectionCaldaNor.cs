/*
 * Gathers the CaldaNor defendant form inputs: every input of the base defendant collection, plus
 * skin colour, ethnicity and an employed-to-drive checkbox. The public constructor binds each
 * input to a named control through the controller and chains to the protected constructor. That
 * constructor hands the shared inputs to DefendantInputCollection, then null-checks and stores the
 * three extra ones. AllInputs adds the extras to the base sequence, so any code that walks every
 * input also reaches them.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    public class DefendantInputCollectionCaldaNor : DefendantInputCollection
    {
        /// <summary>
        /// These control names are public so other code can refer to the same three controls; the
        /// public constructor binds to them by these exact strings.
        /// </summary>
        public const string SKIN_COLOR_INPUT_NAME = "ddlSkinColor";
        public const string ETHNICITY_INPUT_NAME = "ddlEthnicity";
        public const string IS_EMPLOYED_TO_DRIVE_INPUT_NAME = "chkIsEmployedToDrive";

        /// <summary>
        /// The arguments are positional. Sex, race, eye colour and hair colour are all
        /// IInputInfo&lt;IParameter&gt;, so if two of them were swapped the code would still
        /// compile but each would bind to the wrong control. The container is null, and each
        /// address gets null as its last argument.
        /// </summary>
        public DefendantInputCollectionCaldaNor([NotNull] IInputElementsController controller)
            : this(controller, null,
                new NameInputCollection(controller, null, "txtLastName", "txtFirstName", "txtMiddleName", "txtSuffix"),
                new AddressInputCollection(controller, null, "txtAddressLine1", "txtCity", "ddlState", "txtZip", null),
                new AddressInputCollection(controller, null, "txtSecondaryAddressLine1", "txtSecondaryCity", "ddlSecondaryState", "txtSecondaryZip", null),
                new NullableInputInfo<DateTime>(controller, "calDateOfBirth"), new HeightInputs(controller, null, "txtHeightFeet", "txtHeightInches"),
                new NullableInputInfo<int>(controller, "txtWeight"),
                new InputInfo<IParameter>(controller, "ddlSex"),
                new InputInfo<IParameter>(controller, "ddlRace"),
                new InputInfo<IParameter>(controller, "ddlEyeColor"),
                new InputInfo<IParameter>(controller, "ddlHairColor"),
                new InputInfo<string>(controller, "txtSSN"), new InputInfo<string>(controller, "txtPhone"), new InputInfo<string>(controller, "txtSecondaryPhone"), new InputInfo<string>(controller, "txtEmailAddress"),
                new PersonInputCollection(controller, null,
                    "txtParentLastName", "txtParentFirstName", "txtParentMiddleName", "txtParentSuffix",
                    "txtParentLine1", "txtParentCity", "ddlParentState", "txtParentZip", "chkSameAddress",
                    "txtParentSecondaryLine1", "txtParentSecondaryCity", "ddlParentSecondaryState", "txtParentSecondaryZip", "chkSameSecondaryAddress",
                    "calParentDateOfBirth", "ddlParentSex", "txtParentSSN", "txtParentPhone", "txtParentSecondaryPhone", "txtParentEmailAddress"),
                new InputInfo<IParameter>(controller, SKIN_COLOR_INPUT_NAME),
                new InputInfo<IParameter>(controller, ETHNICITY_INPUT_NAME),
                new InputInfo<bool>(controller, IS_EMPLOYED_TO_DRIVE_INPUT_NAME))
        {
        }

        /// <summary>
        /// Protected so that a subclass can pass different inputs. Only the three CaldaNor inputs
        /// are null-checked here. Container, name and both addresses carry no NotNull mark and go
        /// straight to the base.
        /// </summary>
        protected DefendantInputCollectionCaldaNor([NotNull] IInputElementsController controller,
            string container,
            NameInputCollection name, AddressInputCollection address,
            AddressInputCollection secondaryAddress,
            [NotNull] INullableInputInfo<DateTime> dateOfBirth, [NotNull] HeightInputs height,
            [NotNull] INullableInputInfo<int> weight, [NotNull] IInputInfo<IParameter> gender,
            [NotNull] IInputInfo<IParameter> race, [NotNull] IInputInfo<IParameter> eyeColor,
            [NotNull] IInputInfo<IParameter> hairColor, [NotNull] IInputInfo<string> socialSecurityNumber,
            [NotNull] IInputInfo<string> phone, [NotNull] IInputInfo<string> secondaryPhone, [NotNull] IInputInfo<string> emailAddress, [NotNull] PersonInputCollection parent,
            [NotNull] IInputInfo<IParameter> skinColor,
            [NotNull] IInputInfo<IParameter> ethnicity, [NotNull] IInputInfo<bool> isEmployedToDrive)
            : base(
                controller, container, name, address, secondaryAddress, dateOfBirth, height, weight, gender, race, eyeColor, hairColor,
                socialSecurityNumber,
                phone, secondaryPhone, emailAddress, parent)
        {
            // Null is rejected, so the three CaldaNor properties are never null once construction
            // succeeds.
            if (skinColor == null) throw new ArgumentNullException("Argument: skinColor");
            // These checks run only after the base constructor has finished, so a null here is
            // reported after the base has already taken its inputs.
            if (ethnicity == null) throw new ArgumentNullException("Argument: ethnicity");
            if (isEmployedToDrive == null) throw new ArgumentNullException("Argument: isEmployedToDrive");

            // The setters are private and this constructor is the only place they are assigned, so
            // each reference stays the same for the life of the object.
            SkinColor = skinColor;
            Ethnicity = ethnicity;
            IsEmployedToDrive = isEmployedToDrive;
        }

        /// <summary>
        /// Overrides the base sequence so that code handling every input of the collection also
        /// covers skin colour, ethnicity and the employed-to-drive checkbox.
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs
        {
            // The base inputs come first, then the three CaldaNor ones in a fixed order.
            get { return base.AllInputs.Concat(SkinColor, Ethnicity, IsEmployedToDrive); }
        }

        public IInputInfo<IParameter> SkinColor { get; private set; }

        public IInputInfo<IParameter> Ethnicity { get; private set; }

        public IInputInfo<bool> IsEmployedToDrive { get; private set; }
    }
}
