/*
 * Extends the base defendant input set with skin color, ethnicity and an employed-to-drive
 * checkbox, each bound to a named control. The public constructor builds every input from fixed
 * control names with a null container and passes them to the protected constructor. That
 * constructor hands the shared inputs to the base class, then checks and stores the three added
 * ones. AllInputs appends the three to the base sequence, so code that walks all inputs also sees
 * them.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    public class DefendantInputCollectionBelraVio :
        DefendantInputCollection
    {
        #region fields
        /// <summary>
        /// Public constants, so other code can address these three controls by the same names the
        /// public constructor uses.
        /// </summary>
        public const string SKIN_COLOR_INPUT_NAME = "ddlSkinColor";
        public const string ETHNICITY_INPUT_NAME = "ddlEthnicity";
        public const string IS_EMPLOYED_TO_DRIVE_INPUT_NAME = "chkIsEmployedToDrive";
        #endregion

        #region properties
        /// <summary>
        /// Base inputs come first and the three added ones follow in the order skin color,
        /// ethnicity, employment; a new sequence is built on each get.
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs
        {
            get
            {
                return base.AllInputs.Concat(new IInputInfo[] { SkinColor, Ethnicity, IsEmployedToDrive });
            }
        }

        public IInputInfo<IParameter> SkinColor { get; private set; }

        public IInputInfo<IParameter> Ethnicity { get; private set; }

        public IInputInfo<bool> IsEmployedToDrive { get; private set; }
        #endregion

        #region constructors
        /// <summary>
        /// Every control is identified by a literal name, so renaming a control on the form
        /// requires changing the matching string here.
        /// </summary>
        public DefendantInputCollectionBelraVio(
            [NotNull] IInputElementsController controller
            )
            : this(
            controller,
            null,
            new NameInputCollection(controller, null, "txtLastName", "txtFirstName", "txtMiddleName", "txtSuffix"),
            new AddressInputCollection(controller, null, "txtAddressLine1", "txtCity", "ddlState", "txtZip", null),
            new AddressInputCollection(controller, null, "txtSecondaryAddressLine1", "txtSecondaryCity", "ddlSecondaryState", "txtSecondaryZip", null),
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
            new PersonInputCollection(controller, null, "txtParentLastName", "txtParentFirstName", "txtParentMiddleName", "txtParentSuffix", "txtParentLine1", "txtParentCity", "ddlParentState", "txtParentZip", "chkSameAddress", "txtParentSecondaryLine1", "txtParentSecondaryCity", "ddlParentSecondaryState", "txtParentSecondaryZip", "chkSameSecondaryAddress", "calParentDateOfBirth", "ddlParentSex", "txtParentSSN", "txtParentPhone", "txtParentSecondaryPhone", "txtParentEmailAddress"),
            new InputInfo<IParameter>(controller, SKIN_COLOR_INPUT_NAME),
            new InputInfo<IParameter>(controller, ETHNICITY_INPUT_NAME),
            new InputInfo<bool>(controller, IS_EMPLOYED_TO_DRIVE_INPUT_NAME)
            )
        {
        }

        /// <summary>
        /// Being protected, it can only be called from this class or a subclass to supply other
        /// inputs. Name, address and secondaryAddress carry no NotNull mark and are passed on
        /// without a check in this class.
        /// </summary>
        protected DefendantInputCollectionBelraVio(
            [NotNull] IInputElementsController controller,
            string container,
            NameInputCollection name,
            AddressInputCollection address,
            AddressInputCollection secondaryAddress,
            [NotNull] INullableInputInfo<DateTime> dateOfBirth,
            [NotNull] HeightInputs height,
            [NotNull] INullableInputInfo<int> weight,
            [NotNull] IInputInfo<IParameter> gender,
            [NotNull] IInputInfo<IParameter> race,
            [NotNull] IInputInfo<IParameter> eyeColor,
            [NotNull] IInputInfo<IParameter> hairColor,
            [NotNull] IInputInfo<string> socialSecurityNumber,
            [NotNull] IInputInfo<string> phone,
            [NotNull] IInputInfo<string> secondaryPhone,
            [NotNull] IInputInfo<string> emailAddress,
            [NotNull] PersonInputCollection parent,
            [NotNull] IInputInfo<IParameter> skinColor,
            [NotNull] IInputInfo<IParameter> ethnicity,
            [NotNull] IInputInfo<bool> isEmployedToDrive
            )
            : base(
            controller,
            container,
            name,
            address,
            secondaryAddress,
            dateOfBirth,
            height,
            weight,
            gender,
            race,
            eyeColor,
            hairColor,
            socialSecurityNumber,
            phone,
            secondaryPhone,
            emailAddress,
            parent
            )
        {
            // The base call comes before this body, so these checks run only after the base
            // constructor has finished; a null throws before any property is set, so a constructed
            // object never has these three left null.
            if (skinColor == null)
            {
                throw new ArgumentNullException("Argument: skinColor");
            }

            if (ethnicity == null)
            {
                throw new ArgumentNullException("Argument: ethnicity");
            }

            if (isEmployedToDrive == null)
            {
                throw new ArgumentNullException("Argument: isEmployedToDrive");
            }
            
            SkinColor = skinColor;
            Ethnicity = ethnicity;
            IsEmployedToDrive = isEmployedToDrive;
        }

        #endregion
    }
}
