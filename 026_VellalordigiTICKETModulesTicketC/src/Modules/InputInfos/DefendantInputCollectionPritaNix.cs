/*
 * Extends the standard defendant input set with one extra text input for an ID number. The public
 * constructor wires every defendant input to a fixed control name, with a null container. It then
 * hands the set to the protected constructor, which checks the ID number input and passes the rest
 * to the base class. AllInputs exposes the inherited inputs with the ID number input appended, so
 * anything that walks AllInputs also sees it.
 */
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Linq;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
  public class DefendantInputCollectionPritaNix : DefendantInputCollection
  {
    /// <summary>
    /// Control name of the ID number text box. A public const is copied into the assemblies that
    /// reference it at compile time, so those assemblies must be rebuilt if the value changes.
    /// </summary>
    public const string ID_NUMBER_INPUT_NAME = "txtIdNumber";
    private IInputInfo<string> iIdNumber;

    /// <summary>
    /// Base inputs keep their order and the ID number input always comes last, for example [name,
    /// address, …, parent, IdNumber].
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IInputInfo> AllInputs
    {
      get
      {
        // The single IdNumber input is wrapped in a one-element sequence; base inputs come first,
        // then the ID number.
        return base.AllInputs.Concat(new IInputInfo[] { IdNumber });
      }
    }

    /// <summary>
    /// The ID number input is set only by the protected constructor, which rejects null, so after
    /// construction it is never null.
    /// </summary>
    public IInputInfo<string> IdNumber
    {
      get { return this.iIdNumber; }
      private set { this.iIdNumber = value; }
    }

    /// <summary>
    /// The control names are positional. Each one must line up with the parameter order of the
    /// protected constructor, or an input will bind to the wrong control. The parent collection and
    /// the primary and secondary addresses each get their own set of field names.
    /// </summary>
    public DefendantInputCollectionPritaNix([NotNull] IInputElementsController controller) : this(controller, null, new NameInputCollection(controller, null, "txtLastName", "txtFirstName", "txtMiddleName", "txtSuffix"), new AddressInputCollection(controller, null, "txtAddressLine1", "txtCity", "ddlState", "txtZip", null), new AddressInputCollection(controller, null, "txtSecondaryAddressLine1", "txtSecondaryCity", "ddlSecondaryState", "txtSecondaryZip", null), new NullableInputInfo<DateTime>(controller, "calDateOfBirth"), new HeightInputs(controller, null, "txtHeightFeet", "txtHeightInches"), new NullableInputInfo<int>(controller, "txtWeight"), new InputInfo<Data.DataFramework.IParameter>(controller, "ddlSex"), new InputInfo<Data.DataFramework.IParameter>(controller, "ddlRace"), new InputInfo<Data.DataFramework.IParameter>(controller, "ddlEyeColor"), new InputInfo<Data.DataFramework.IParameter>(controller, "ddlHairColor"), new InputInfo<string>(controller, "txtSSN"), new InputInfo<string>(controller, "txtPhone"), new InputInfo<string>(controller, "txtSecondaryPhone"), new InputInfo<string>(controller, "txtEmailAddress"), new PersonInputCollection(controller, null, "txtParentLastName", "txtParentFirstName", "txtParentMiddleName", "txtParentSuffix", "txtParentLine1", "txtParentCity", "ddlParentState", "txtParentZip", "chkSameAddress", "txtParentSecondaryLine1", "txtParentSecondaryCity", "ddlParentSecondaryState", "txtParentSecondaryZip", "chkSameSecondaryAddress", "calParentDateOfBirth", "ddlParentSex", "txtParentSSN", "txtParentPhone", "txtParentSecondaryPhone", "txtParentEmailAddress"), new InputInfo<string>(controller, ID_NUMBER_INPUT_NAME))
    {
    }

    protected DefendantInputCollectionPritaNix([NotNull] IInputElementsController controller, string container, NameInputCollection name, AddressInputCollection address, AddressInputCollection secondaryAddress, [NotNull] INullableInputInfo<DateTime> dateOfBirth, [NotNull] HeightInputs height, [NotNull] INullableInputInfo<int> weight, [NotNull] IInputInfo<Data.DataFramework.IParameter> gender, [NotNull] IInputInfo<Data.DataFramework.IParameter> race, [NotNull] IInputInfo<Data.DataFramework.IParameter> eyeColor, [NotNull] IInputInfo<Data.DataFramework.IParameter> hairColor, [NotNull] IInputInfo<string> socialSecurityNumber, [NotNull] IInputInfo<string> phone, [NotNull] IInputInfo<string> secondaryPhone, [NotNull] IInputInfo<string> emailAddress, [NotNull] PersonInputCollection parent, [NotNull] IInputInfo<string> idNumber) : base(controller, container, name, address, secondaryAddress, dateOfBirth, height, weight, gender, race, eyeColor, hairColor, socialSecurityNumber, phone, secondaryPhone, emailAddress, parent)
    {
      if (idNumber == null)
      {
        // The null check runs only after the base constructor has finished. A null idNumber
        // therefore fails here, after the base has already taken the other inputs.
        throw new ArgumentNullException("idNumber");
      }

      this.IdNumber = idNumber;
    }
  }
}
