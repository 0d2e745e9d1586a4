using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    /// <summary>
    /// The PersonInputCollectionDorveTra class represents a person's input fields.
    /// </summary>
    public class PersonInputCollectionDorveTra : PersonInputCollection
    {
        #region Public ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonInputCollectionDorveTra"/> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="container">The container.</param>
        /// <param name="last">The name last input.</param>
        /// <param name="first">The name first input.</param>
        /// <param name="middle">The name middle input.</param>
        /// <param name="suffix">The name suffix input.</param>
        /// <param name="line1">The address non PO box input.</param>
        /// <param name="city">The address city input.</param>
        /// <param name="state">The address state input.</param>
        /// <param name="zip">The address zip input.</param>
        /// <param name="isSame">The address as driver license input.</param>
        /// <param name="secondaryLine1">The address mailing non PO box input.</param>
        /// <param name="secondaryCity">The address mailing city input.</param>
        /// <param name="secondaryState">The address mailing state input.</param>
        /// <param name="secondaryZip">The address mailing zip input.</param>
        /// <param name="secondaryIsSame">The mailing address isSame input.</param>
        /// <param name="dateOfBirth">The nullable date time date of birth input.</param>
        /// <param name="gender">The parameter gender input.</param>
        /// <param name="socialSecurityNumber">The social security number input.</param>
        /// <param name="phone">The phone input.</param>
        /// <param name="secondaryPhone">The secondary phone input.</param>
        /// <param name="emailAddress">The email address input.</param>
        /// <param name="parentRace">The parent race input.</param>
        /// <param name="parentHeightFeet">The parent height feet input.</param>
        /// <param name="parentHeightInches">The parent height inches input.</param>
        /// <param name="parentEyeColor">The parent eye color input.</param>
        /// <param name="parentOLNNumber">The parent OLN number input.</param>
        /// <param name="parentOLNState">The parent OLN state input.</param>
        /// <param name="parentOLNClass">The parent OLN class input.</param>
        public PersonInputCollectionDorveTra(IInputElementsController controller, string container,
                                                 string last, string first, string middle, string suffix,
                                                 string line1, string city, string state, string zip, string isSame,
                                                 string secondaryLine1, string secondaryCity, string secondaryState,
                                                 string secondaryZip, string secondaryIsSame,
                                                 string dateOfBirth, string gender,
                                                 string socialSecurityNumber, string phone, string secondaryPhone,
                                                 string emailAddress,
                                                 string parentRace,
                                                 string parentHeightFeet, string parentHeightInches,
                                                 string parentEyeColor, string parentOLNNumber,
                                                 string parentOLNState, string parentOLNClass)
            : this(controller, container,
                   new NameInputCollection(controller, null, last, first, middle, suffix),
                   new AddressInputCollection(controller, null, line1, city, state, zip, isSame),
                   new AddressInputCollection(controller, null, secondaryLine1, secondaryCity, secondaryState, secondaryZip, secondaryIsSame),
                   new NullableInputInfo<DateTime>(controller, dateOfBirth),
                   new InputInfo<IParameter>(controller, gender),
                   new InputInfo<string>(controller, socialSecurityNumber),
                   new InputInfo<string>(controller, phone), new InputInfo<string>(controller, secondaryPhone),
                   new InputInfo<string>(controller, emailAddress),
                   new InputInfo<string>(controller, parentRace),
                   new InputInfo<string>(controller, parentHeightFeet),
                   new InputInfo<string>(controller, parentHeightInches),
                   new InputInfo<string>(controller, parentEyeColor),
                   new InputInfo<string>(controller, parentOLNNumber),
                   new InputInfo<string>(controller, parentOLNState),
                   new InputInfo<string>(controller, parentOLNClass))
        {
        }

        #endregion // Public ctors

        #region Public properties

        /// <summary>
        /// Gets the inputs.
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs
        {
            // Overridden so that code iterating AllInputs also picks up the seven parent fields,
            // not only the base person fields.
            get
            {
                // The base inputs come first, followed by the parent inputs in a fixed order:
                // race, height feet, height inches, eye colour, then the three licence fields.
                return base.AllInputs.Concat(ParentRace, ParentHeightFeet, ParentHeightInches, ParentEyeColor,
                                             ParentOLNNumber, ParentOLNState, ParentOLNClass);
            }
        }

        #endregion // Public properties

        #region Public ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonInputCollectionDorveTra"/> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="container">The container.</param>
        /// <param name="name">The name input.</param>
        /// <param name="address">The address input.</param>
        /// <param name="secondaryAddress">The mailing address input.</param>
        /// <param name="dateOfBirth">The nullable date time date of birth input.</param>
        /// <param name="gender">The parameter gender input.</param>
        /// <param name="socialSecurityNumber">The social security number input.</param>
        /// <param name="phone">The phone input.</param>
        /// <param name="secondaryPhone">The secondary phone input.</param>
        /// <param name="emailAddress">The email address input.</param>
        /// <param name="parentRace">The parent race input.</param>
        /// <param name="parentHeightFeet">The parent height feet input.</param>
        /// <param name="parentHeightInches">The parent height inches input.</param>
        /// <param name="parentEyeColor">The parent eye color input.</param>
        /// <param name="parentOLNNumber">The parent OLN number input.</param>
        /// <param name="parentOLNState">The parent OLN state input.</param>
        /// <param name="parentOLNClass">The parent OLN class input.</param>
        public
            PersonInputCollectionDorveTra(IInputElementsController controller, string container,
                                              [NotNull] NameInputCollection name,
                                              [NotNull] AddressInputCollection address,
                                              [NotNull] AddressInputCollection secondaryAddress,
                                              [NotNull] INullableInputInfo<DateTime> dateOfBirth,
                                              [NotNull] IInputInfo<IParameter> gender,
                                              [NotNull] IInputInfo<string> socialSecurityNumber,
                                              [NotNull] IInputInfo<string> phone, [NotNull] IInputInfo<string> secondaryPhone,
                                              [NotNull] IInputInfo<string> emailAddress,
                                              [NotNull] IInputInfo<string> parentRace,
                                              [NotNull] IInputInfo<string> parentHeightFeet,
                                              [NotNull] IInputInfo<string> parentHeightInches,
                                              [NotNull] IInputInfo<string> parentEyeColor,
                                              [NotNull] IInputInfo<string> parentOLNNumber,
                                              [NotNull] IInputInfo<string> parentOLNState,
                                              [NotNull] IInputInfo<string> parentOLNClass)
            : base(controller, container, name, address, secondaryAddress, dateOfBirth, gender, socialSecurityNumber, phone, secondaryPhone, emailAddress)
        {
            // Each parent input is checked before any property is assigned, so a null argument
            // stops construction with nothing set; the base constructor has already run its own
            // checks by then.
            if (parentRace == null) throw new ArgumentNullException("parentRace");
            if (parentHeightFeet == null) throw new ArgumentNullException("parentHeightFeet");
            if (parentHeightInches == null) throw new ArgumentNullException("parentHeightInches");
            if (parentEyeColor == null) throw new ArgumentNullException("parentEyeColor");
            if (parentOLNNumber == null) throw new ArgumentNullException("parentOLNNumber");
            if (parentOLNState == null) throw new ArgumentNullException("parentOLNState");
            if (parentOLNClass == null) throw new ArgumentNullException("parentOLNClass");

            // The setters are private and assigned only here, so these inputs stay non-null for
            // the object's lifetime, which AllInputs depends on.
            ParentRace = parentRace;
            ParentHeightFeet = parentHeightFeet;
            ParentHeightInches = parentHeightInches;
            ParentEyeColor = parentEyeColor;
            ParentOLNNumber = parentOLNNumber;
            ParentOLNState = parentOLNState;
            ParentOLNClass = parentOLNClass;
        }

        #endregion // Public ctors

        #region Public properties

        /// <summary>
        /// Gets the race input.
        /// </summary>
        public IInputInfo<string> ParentRace { get; private set; }

        /// <summary>
        /// Gets the height in feet input.
        /// </summary>
        public IInputInfo<string> ParentHeightFeet { get; private set; }

        /// <summary>
        /// Gets the height in inches input.
        /// </summary>
        public IInputInfo<string> ParentHeightInches { get; private set; }

        /// <summary>
        /// Gets the eye color input.
        /// </summary>
        public IInputInfo<string> ParentEyeColor { get; private set; }

        /// <summary>
        /// Gets the OLN number input.
        /// </summary>
        public IInputInfo<string> ParentOLNNumber { get; private set; }

        /// <summary>
        /// Gets the OLN state input.
        /// </summary>
        public IInputInfo<string> ParentOLNState { get; private set; }

        /// <summary>
        /// Gets the OLN class input.
        /// </summary>
        public IInputInfo<string> ParentOLNClass { get; private set; }

        #endregion // Public properties

        #region Public constants

        /// <summary>
        /// Name of the parent race input.
        /// </summary>
        public const string PARENT_RACE_INPUT_NAME = "ddlParentRace";

        /// <summary>
        /// Name of the parent height feet input.
        /// </summary>
        public const string PARENT_HEIGHT_FEET_INPUT_NAME = "txtParentHeightFeet";

        /// <summary>
        /// Name of the parent height inches input.
        /// </summary>
        public const string PARENT_HEIGHT_INCHES_INPUT_NAME = "txtParentHeightInches";

        /// <summary>
        /// Name of the parent eye color input.
        /// </summary>
        public const string PARENT_EYE_COLOR_INPUT_NAME = "ddlParentEyeColor";

        /// <summary>
        /// Name of the parent OLN number input.
        /// </summary>
        public const string PARENT_OLN_INPUT_NAME = "txtParentDLNumber";

        /// <summary>
        /// Name of the parent OLN state input.
        /// </summary>
        public const string PARENT_OLN_STATE_INPUT_NAME = "ddlParentDLState";

        /// <summary>
        /// Name of the parent OLN class input.
        /// </summary>
        public const string PARENT_OLN_CLASS_INPUT_NAME = "cboParentDLClass";
        #endregion // Public constants
    }
}
