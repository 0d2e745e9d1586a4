/*
 * Gathers the form inputs for a defendant: the person inputs kept by PersonInputCollection plus
 * height, weight, race, eye color, hair color and a nested parent person collection. The public
 * constructor binds each piece to the controller by control name. The protected constructor passes
 * the shared pieces to the base and then checks and stores the extra ones. TrySetValue copies a
 * decoded person into these inputs, splitting total inches into feet and inches, and reports
 * whether at least one assignment took. AllInputs adds the extra inputs to the base list so they
 * are handled along with the rest.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
    public class DefendantInputCollection : PersonInputCollection
    {
        #region Constants

        /// <summary>
        /// Control names for the defendant's and the parent's inputs. The public constructor uses
        /// only some of these constants and writes the other names as literals, so changing a
        /// constant alone does not change which control those inputs bind to.
        /// </summary>
        public const string ADDRESS_CITY_INPUT_NAME = "txtCity";

        public const string ADDRESS_LINE1_INPUT_NAME = "txtAddressLine1";

        public const string ADDRESS_STATE_INPUT_NAME = "ddlState";

        public const string ADDRESS_ZIP_INPUT_NAME = "txtZip";

        public const string DATE_OF_BIRTH_INPUT_NAME = "calDateOfBirth";

        public const string EMAIL_ADDRESS_INPUT_NAME = "txtEmailAddress";

        public const string EYE_COLOR_INPUT_NAME = "ddlEyeColor";

        public const string FIRST_NAME_INPUT_NAME = "txtFirstName";

        public const string HAIR_COLOR_INPUT_NAME = "ddlHairColor";

        public const string HEIGHT_FEET_INPUT_NAME = "txtHeightFeet";

        public const string HEIGHT_INCHES_INPUT_NAME = "txtHeightInches";

        public const string LAST_NAME_INPUT_NAME = "txtLastName";

        public const string MIDDLE_NAME_INPUT_NAME = "txtMiddleName";

        /// <summary>
        /// Passed to the parent collection positionally, right after the parent's zip name;
        /// PARENT_SECONDARY_ADDRESS_IS_SAME_INPUT follows the secondary zip the same way.
        /// </summary>
        public const string PARENT_ADDRESS_IS_SAME_INPUT = "chkSameAddress";

        public const string PARENT_CITY_INPUT_NAME = "txtParentCity";

        public const string PARENT_DATE_OF_BIRTH_INPUT_NAME = "calParentDateOfBirth";

        public const string PARENT_EMAIL_ADDRESS_INPUT_NAME = "txtParentEmailAddress";

        public const string PARENT_FIRST_NAME_INPUT_NAME = "txtParentFirstName";

        public const string PARENT_LAST_NAME_INPUT_NAME = "txtParentLastName";

        public const string PARENT_LINE1_INPUT_NAME = "txtParentLine1";

        public const string PARENT_MIDDLE_NAME_INPUT_NAME = "txtParentMiddleName";

        public const string PARENT_NAME_SUFFIX_INPUT_NAME = "txtParentSuffix";

        public const string PARENT_PHONE_INPUT_NAME = "txtParentPhone";

        public const string PARENT_SECONDARY_ADDRESS_IS_SAME_INPUT = "chkSameSecondaryAddress";

        public const string PARENT_SECONDARY_CITY_INPUT_NAME = "txtParentSecondaryCity";

        public const string PARENT_SECONDARY_LINE1_INPUT_NAME = "txtParentSecondaryLine1";

        public const string PARENT_SECONDARY_PHONE_INPUT_NAME = "txtParentSecondaryPhone";

        public const string PARENT_SOCIAL_SECURITY_NUMBER_INPUT_NAME = "txtParentSSN";

        public const string PARENT_SECONDARY_STATE_INPUT_NAME = "ddlParentSecondaryState";

        public const string PARENT_SECONDARY_ZIP_INPUT_NAME = "txtParentSecondaryZip";

        public const string PARENT_SEX_INPUT_NAME = "ddlParentSex";

        public const string PARENT_STATE_INPUT_NAME = "ddlParentState";

        public const string PARENT_ZIP_INPUT_NAME = "txtParentZip";

        public const string PHONE_INPUT_NAME = "txtPhone";

        public const string RACE_INPUT_NAME = "ddlRace";

        public const string SECONDARY_ADDRESS_CITY_INPUT_NAME = "txtSecondaryCity";

        public const string SECONDARY_ADDRESS_LINE1_INPUT_NAME = "txtSecondaryAddressLine1";

        public const string SECONDARY_ADDRESS_STATE_INPUT_NAME = "ddlSecondaryState";

        public const string SECONDARY_ADDRESS_ZIP_INPUT_NAME = "txtSecondaryZip";

        public const string SECONDARY_PHONE_INPUT_NAME = "txtSecondaryPhone";

        public const string SEX_INPUT_NAME = "ddlSex";

        public const string SOCIAL_SECURITY_NUMBER_INPUT_NAME = "txtSSN";

        public const string SUFFIX_INPUT_NAME = "txtSuffix";

        public const string WEIGHT_INPUT_NAME = "txtWeight";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Eye color, hair color and race hold parameter values, filled from the decoded person's
        /// matching fields in TrySetValue.
        /// </summary>
        private IInputInfo<Data.DataFramework.IParameter> eyeColor;

        private IInputInfo<Data.DataFramework.IParameter> hairColor;

        /// <summary>
        /// Feet and inches are separate inputs; TrySetValue fills both from one inch count.
        /// </summary>
        private HeightInputs height;

        /// <summary>
        /// Parent is a full person collection of its own, with its own name, address, phone and
        /// identity inputs.
        /// </summary>
        private PersonInputCollection parent;

        private IInputInfo<Data.DataFramework.IParameter> race;

        /// <summary>
        /// Nullable whole-number weight; TrySetValue writes it only from a positive pound value.
        /// </summary>
        private INullableInputInfo<int> weight;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Appends Gender and the defendant-only inputs to the base list; Parent is added as a
        /// single entry.
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs => base.AllInputs.Concat(EyeColor, Gender, HairColor, Height, Parent, Race, Weight);

        /// <summary>
        /// Setters are private, and only the protected constructor assigns them after its null
        /// checks, so these properties are never null once construction finishes.
        /// </summary>
        public IInputInfo<Data.DataFramework.IParameter> EyeColor { get => this.eyeColor; private set => this.eyeColor = value; }

        public IInputInfo<Data.DataFramework.IParameter> HairColor { get => this.hairColor; private set => this.hairColor = value; }

        public HeightInputs Height { get => this.height; private set => this.height = value; }

        public PersonInputCollection Parent { get => this.parent; private set => this.parent = value; }

        public IInputInfo<Data.DataFramework.IParameter> Race { get => this.race; private set => this.race = value; }

        public INullableInputInfo<int> Weight { get => this.weight; private set => this.weight = value; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Every piece is built with a null container and bound by control name, and both address
        /// collections get null as their last argument. The parent collection's names are
        /// positional: name parts, address with its same-address checkbox, secondary address with
        /// its checkbox, then date of birth, sex, SSN, phone, secondary phone and email. Reordering
        /// them binds the wrong controls.
        /// </summary>
        public DefendantInputCollection([NotNull]IInputElementsController controller) : this(
            controller,
            container: null,
            name: new NameInputCollection(controller, null, "txtLastName", "txtFirstName", "txtMiddleName", "txtSuffix"),
            address: new AddressInputCollection(controller, null, "txtAddressLine1", "txtCity", "ddlState", "txtZip", null),
            secondaryAddress: new AddressInputCollection(controller, null, "txtSecondaryAddressLine1", "txtSecondaryCity", "ddlSecondaryState", "txtSecondaryZip", null),
            dateOfBirth: new NullableInputInfo<DateTime>(controller, DATE_OF_BIRTH_INPUT_NAME),
            height: new HeightInputs(controller, null, "txtHeightFeet", "txtHeightInches"),
            weight: new NullableInputInfo<int>(controller, "txtWeight"),
            gender: new InputInfo<Data.DataFramework.IParameter>(controller, SEX_INPUT_NAME),
            race: new InputInfo<Data.DataFramework.IParameter>(controller, RACE_INPUT_NAME),
            eyeColor: new InputInfo<Data.DataFramework.IParameter>(controller, EYE_COLOR_INPUT_NAME),
            hairColor: new InputInfo<Data.DataFramework.IParameter>(controller, HAIR_COLOR_INPUT_NAME),
            socialSecurityNumber: new InputInfo<string>(controller, SOCIAL_SECURITY_NUMBER_INPUT_NAME),
            phone: new InputInfo<string>(controller, PHONE_INPUT_NAME),
            secondaryPhone: new InputInfo<string>(controller, SECONDARY_PHONE_INPUT_NAME),
            emailAddress: new InputInfo<string>(controller, EMAIL_ADDRESS_INPUT_NAME),
            parent: new PersonInputCollection(
                controller,
                null,
                "txtParentLastName", "txtParentFirstName", "txtParentMiddleName", "txtParentSuffix",
                "txtParentLine1", "txtParentCity", "ddlParentState", "txtParentZip", "chkSameAddress",
                "txtParentSecondaryLine1", "txtParentSecondaryCity", "ddlParentSecondaryState", "txtParentSecondaryZip", "chkSameSecondaryAddress",
                "calParentDateOfBirth",
                "ddlParentSex",
                "txtParentSSN",
                "txtParentPhone",
                "txtParentSecondaryPhone",
                "txtParentEmailAddress"))
        {
        }

        /// <summary>
        /// Height, weight, race, eye color, hair color and parent are checked here only after the
        /// base constructor has received the rest; name, address and secondaryAddress carry no
        /// NotNull mark.
        /// </summary>
        protected DefendantInputCollection(
            [NotNull]IInputElementsController controller,
            string container,
            NameInputCollection name,
            AddressInputCollection address,
            AddressInputCollection secondaryAddress,
            [NotNull]INullableInputInfo<DateTime> dateOfBirth,
            [NotNull]HeightInputs height,
            [NotNull]INullableInputInfo<int> weight,
            [NotNull]IInputInfo<Data.DataFramework.IParameter> gender,
            [NotNull]IInputInfo<Data.DataFramework.IParameter> race,
            [NotNull]IInputInfo<Data.DataFramework.IParameter> eyeColor,
            [NotNull]IInputInfo<Data.DataFramework.IParameter> hairColor,
            [NotNull]IInputInfo<string> socialSecurityNumber,
            [NotNull]IInputInfo<string> phone,
            [NotNull]IInputInfo<string> secondaryPhone,
            [NotNull]IInputInfo<string> emailAddress,
            [NotNull]PersonInputCollection parent)
                : base(
                    controller,
                    container,
                    name,
                    address,
                    secondaryAddress,
                    dateOfBirth,
                    gender,
                    socialSecurityNumber,
                    phone,
                    secondaryPhone,
                    emailAddress)
        {
            if (height == null) throw new ArgumentNullException(nameof(height));
            if (weight == null) throw new ArgumentNullException(nameof(weight));
            if (race == null) throw new ArgumentNullException(nameof(race));
            if (eyeColor == null) throw new ArgumentNullException(nameof(eyeColor));
            if (hairColor == null) throw new ArgumentNullException(nameof(hairColor));
            if (parent == null) throw new ArgumentNullException(nameof(parent));

            this.Height = height;
            this.Weight = weight;
            this.Race = race;
            this.EyeColor = eyeColor;
            this.HairColor = hairColor;
            this.Parent = parent;
        }

        #endregion Constructors

        #region Methods

        public override bool TrySetValue(System.ComponentModel.ITypeDescriptorContext context, Decoding.Person.IDecodedPerson value)
        {
            // A null value throws before the base method runs, so this method changes no input.
            if (value == null) throw new ArgumentNullException(nameof(value));

            // The base fills the shared person inputs first, and its result seeds the overall
            // success flag.
            var successful = base.TrySetValue(context, value);

            // The call is written before the OR so it always runs; with successful first, a true
            // result would short-circuit and skip the remaining inputs.
            successful = this.EyeColor.TrySetValue(context, value.EyeColor) || successful;
            successful = this.HairColor.TrySetValue(context, value.HairColor) || successful;
            successful = this.Race.TrySetValue(context, value.Race) || successful;

            // Height is written only when present and positive, so a zero or missing height leaves
            // the inputs as they were. For 70 inches, Feet gets 70 / 12 = 5 and Inches gets 70 %
            // 12 = 10.
            if (value.Height != null && value.Height.Inches > 0)
            {
                successful = this.Height.Feet.TrySetValue(context, value.Height.Inches / 12) || successful;
                successful = this.Height.Inches.TrySetValue(context, value.Height.Inches % 12) || successful;
            }

            // Weight is set only for a positive pound count; a zero, negative or missing weight
            // leaves the input untouched.
            if (value.Weight != null && value.Weight.Lbs > 0)
            {
                successful = this.Weight.TrySetValue(context, value.Weight.Lbs) || successful;
            }

            // True when the base or any single extra assignment succeeded; false only when nothing
            // succeeded.
            return successful;
        }

        #endregion Methods
    }
}
