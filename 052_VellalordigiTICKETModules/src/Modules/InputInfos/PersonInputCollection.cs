using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
	/// <summary>
	/// Groups every input for a person's details so they can be copied between forms, compared, and
	/// filled from decoded identity data as one unit.
	/// </summary>
	public class PersonInputCollection : InputInfo, ICopyTo<PersonInputCollection>, IEquatable<PersonInputCollection>
	{
		#region Properties

		/// <summary>
		/// Gets all inputs contained by this <see cref="InputInfo"/>.
		/// </summary>
		/// <value>All the inputs contained by this <see cref="InputInfo"/>.</value>
		protected override IEnumerable<IInputInfo> AllInputs
		{
			// Every child input is added to the inherited inputs so that operations over all
			// inputs reach each field of the person.
			get { return base.AllInputs.Concat(Name, Address, SecondaryAddress, DateOfBirth, Gender, SocialSecurityNumber, Phone, SecondaryPhone, EmailAddress); }
		}

		/// <summary>
		/// Gets the input of the patient's address.
		/// </summary>
		/// <value>The input of the patient's address.</value>
		public AddressInputCollection Address { get; private set; }

		/// <summary>
		/// Gets the input of the property of the patient's record that represents the date of birth.
		/// </summary>
		/// <value>The input of the property of the patient's record that represents the date of birth.</value>
		public INullableInputInfo<DateTime> DateOfBirth { get; private set; }

		/// <summary>
		/// Gets the input of the property of the patient that represents the email address.
		/// </summary>
		/// <value>The input of the property of the patient that represents the email address.</value>
		public IInputInfo<string> EmailAddress { get; private set; }

		/// <summary>
		/// Gets the input of the property of the patient's record that represents the gender.
		/// </summary>
		/// <value>The input of the property of the patient's record that represents the gender.</value>
		public IInputInfo<IParameter> Gender { get; private set; }

		/// <summary>
		/// Gets the input of the patient's name.
		/// </summary>
		/// <value>The input of the patient's name.</value>
		public NameInputCollection Name { get; private set; }

		/// <summary>
		/// Gets the input of the property of the patient that represents the phone number.
		/// </summary>
		/// <value>The input of the property of the patient that represents the phone number.</value>
		public IInputInfo<string> Phone { get; private set; }

		/// <summary>
		/// Gets the input of the patient's secondary address.
		/// </summary>
		/// <value>The input of the patient's secondary address.</value>
		public AddressInputCollection SecondaryAddress { get; private set; }

		/// <summary>
		/// Gets the input of the property of the patient that represents the secondary phone number.
		/// </summary>
		/// <value>The input of the property of the patient that represents the secondary phone number.</value>
		public IInputInfo<string> SecondaryPhone { get; private set; }

		/// <summary>
		/// Gets the input of the property of the patient that represents the social security number.
		/// </summary>
		/// <value>The input of the property of the patient that represents the social security number.</value>
		public IInputInfo<string> SocialSecurityNumber { get; private set; }

		#endregion

		#region Con(De)structors

		/// <summary>
		/// Initializes a new instance of the <see cref="PersonInputCollection"/> class.
		/// </summary>
		/// <param name="controller">The input controller.</param>
		/// <param name="container">The name of the container to get focused when this input or any of its inputs are focused.</param>
		/// <param name="last">The name of the input element from which to get the value for this input property.</param>
		/// <param name="first">The name of the input element from which to get the value for this input property.</param>
		/// <param name="middle">The name of the input element from which to get the value for this input property.</param>
		/// <param name="suffix">The name of the input element from which to get the value for this input property.</param>
		/// <param name="line1">The name of the input element from which to get the value for this input property.</param>
		/// <param name="city">The name of the input element from which to get the value for this input property.</param>
		/// <param name="state">The name of the input element from which to get the value for this input property.</param>
		/// <param name="zip">The name of the input element from which to get the value for this input property.</param>
		/// <param name="isSame">The name of the input element from which to get the value for this input property.</param>
		/// <param name="secondaryLine1">The name of the input element from which to get the value for this input property.</param>
		/// <param name="secondaryCity">The name of the input element from which to get the value for this input property.</param>
		/// <param name="secondaryState">The name of the input element from which to get the value for this input property.</param>
		/// <param name="secondaryZip">The name of the input element from which to get the value for this input property.</param>
		/// <param name="secondaryIsSame">The name of the input element from which to get the value for this input property.</param>
		/// <param name="dateOfBirth">The name of the input element from which to get the value for this input property.</param>
		/// <param name="gender">The name of the input element from which to get the value for this input property.</param>
		/// <param name="socialSecurityNumber">The name of the input element from which to get the value for this input property.</param>
		/// <param name="phone">The name of the input element from which to get the value for this input property.</param>
		/// <param name="secondaryPhone">The name of the input element from which to get the value for this input property.</param>
		/// <param name="emailAddress">The name of the input element from which to get the value for this input property.</param>
		public PersonInputCollection(IInputElementsController controller, string container,
			string last, string first, string middle, string suffix,
			string line1, string city, string state, string zip, string isSame,
			string secondaryLine1, string secondaryCity, string secondaryState, string secondaryZip, string secondaryIsSame,
			string dateOfBirth, string gender, string socialSecurityNumber, string phone, string secondaryPhone, string emailAddress)
			: this(controller, container,
				new NameInputCollection(controller, null, last, first, middle, suffix),
				new AddressInputCollection(controller, null, line1, city, state, zip, isSame),
				new AddressInputCollection(controller, null, secondaryLine1, secondaryCity, secondaryState, secondaryZip, secondaryIsSame),
				new NullableInputInfo<DateTime>(controller, dateOfBirth),
				new InputInfo<IParameter>(controller, gender),
				new InputInfo<string>(controller, socialSecurityNumber),
				new InputInfo<string>(controller, phone),
				new InputInfo<string>(controller, secondaryPhone),
				new InputInfo<string>(controller, emailAddress))
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PersonInputCollection"/> class.
		/// </summary>
		/// <param name="controller">The input controller.</param>
		/// <param name="container">The name of the container to get focused when this input or any of its inputs are focused.</param>
		/// <param name="name">The input of the patient's name. This input must not be null.</param>
		/// <param name="address">The input of the patient's address. This input must not be null.</param>
		/// <param name="secondaryAddress">The secondary address input of the patient. This input must not be null.</param>
		/// <param name="dateOfBirth">The input of the property of the patient's record that represents the date of birth. The specified input must be of a nullable type.</param>
		/// <param name="gender">The input of the property of the patient's record that represents the gender. This input must not be null.</param>
		/// <param name="socialSecurityNumber">The input of the property of the patient that represents the social security number. This input must not be null.</param>
		/// <param name="phone">The input of the property of the patient that represents the phone number. This input must not be null.</param>
		/// <param name="secondaryPhone">The input of the property of the patient that represents the secondary phone number. This input must not be null.</param>
		/// <param name="emailAddress">The input of the property of the patient that represents the email address. This input must not be null.</param>
		public PersonInputCollection(IInputElementsController controller, string container,
			[NotNull] NameInputCollection name, [NotNull] AddressInputCollection address,
			[NotNull] AddressInputCollection secondaryAddress, [NotNull] INullableInputInfo<DateTime> dateOfBirth, [NotNull] IInputInfo<IParameter> gender,
			[NotNull] IInputInfo<string> socialSecurityNumber, [NotNull] IInputInfo<string> phone, [NotNull] IInputInfo<string> secondaryPhone, [NotNull] IInputInfo<string> emailAddress)
			: base(controller, container)
		{
			// Every part is required because copying, comparing and importing dereference each one
			// without a null check.
			if (name == null)
				throw new ArgumentNullException("name");
			if (address == null)
				throw new ArgumentNullException("address");
			if (secondaryAddress == null)
				throw new ArgumentNullException("secondaryAddress");
			if (dateOfBirth == null)
				throw new ArgumentNullException("dateOfBirth");
			if (gender == null)
				throw new ArgumentNullException("gender");
			if (socialSecurityNumber == null)
				throw new ArgumentNullException("socialSecurityNumber");
			if (phone == null)
				throw new ArgumentNullException("phone");
			if (secondaryPhone == null)
				throw new ArgumentNullException("secondaryPhone");
			if (emailAddress == null)
				throw new ArgumentNullException("emailAddress");

			Name = name;
			Address = address;
			SecondaryAddress = secondaryAddress;
			DateOfBirth = dateOfBirth;
			Gender = gender;
			SocialSecurityNumber = socialSecurityNumber;
			Phone = phone;
			SecondaryPhone = secondaryPhone;
			EmailAddress = emailAddress;
		}

		#endregion

		#region Copying

		/// <summary>
		/// Copies any applicable values from the current client of this input over to the client of the specified target input.
		/// </summary>
		/// <param name="target">The target input for the copy operation.</param>
		public void CopyTo(PersonInputCollection target)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			// The name is always copied. The two addresses are copied only when they contain any
			// inputs, so an empty source address leaves the target's address as it was.
			if (Name != null)
				Name.CopyTo(target.Name);
			if (Address != null && Address.Any())
				Address.CopyTo(target.Address);
			if (SecondaryAddress != null && SecondaryAddress.Any())
				SecondaryAddress.CopyTo(target.SecondaryAddress);

			// For each single-value field below, the target is cleared when the source has no
			// value or the target rejects it, so stale target data never survives a copy.
			DateTime dateOfBirth;
			if (!DateOfBirth.TryGetValue(context: null, result: out dateOfBirth) || !target.DateOfBirth.TrySetValue(context: null, value: dateOfBirth))
				target.DateOfBirth.ClearValue();

			// Gender is carried over as the same IParameter instance read from the source.
			IParameter gender;
			if (!Gender.TryGetValue(context: null, result: out gender) || !target.Gender.TrySetValue(context: null, value: gender))
				target.Gender.ClearValue();

			string ssn;
			if (!SocialSecurityNumber.TryGetValue(context: null, result: out ssn) || !target.SocialSecurityNumber.TrySetValue(context: null, value: ssn))
				target.SocialSecurityNumber.ClearValue();

			string phone;
			if (!Phone.TryGetValue(context: null, result: out phone) || !target.Phone.TrySetValue(context: null, value: phone))
				target.Phone.ClearValue();

			string secondaryPhone;
			if (!SecondaryPhone.TryGetValue(context: null, result: out secondaryPhone) || !target.SecondaryPhone.TrySetValue(context: null, value: secondaryPhone))
				target.SecondaryPhone.ClearValue();

			string emailAddress;
			if (!EmailAddress.TryGetValue(context: null, result: out emailAddress) || !target.EmailAddress.TrySetValue(context: null, value: emailAddress))
				target.EmailAddress.ClearValue();
		}

		#endregion

		#region Comparison

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(PersonInputCollection other)
		{
			// The date of birth matches when both are empty or both hold equal dates. Any other
			// combination of empty and filled fails.
			return other != null && Name.Equals(other.Name) && Address.Equals(other.Address) && SecondaryAddress.Equals(other.SecondaryAddress)
				&& ((DateOfBirth.Value == null && other.DateOfBirth.Value == null) || (DateOfBirth.Value != null && other.DateOfBirth.Value != null && DateOfBirth.Value.Value.Equals(other.DateOfBirth.Value.Value)))
				&& ((Gender.Value == null && other.Gender.Value == null) || (Gender.Value != null && Gender.Value.Equals(other.Gender.Value))) // compare "values" (not references)
				&& (string.Equals(SocialSecurityNumber.Value ?? String.Empty, other.SocialSecurityNumber.Value ?? String.Empty, StringComparison.OrdinalIgnoreCase))
				&& (string.Equals(Phone.Value ?? String.Empty, other.Phone.Value ?? String.Empty, StringComparison.OrdinalIgnoreCase))
				&& (string.Equals(SecondaryPhone.Value ?? String.Empty, other.SecondaryPhone.Value ?? String.Empty, StringComparison.OrdinalIgnoreCase))
				&& (string.Equals(EmailAddress.Value ?? String.Empty, other.EmailAddress.Value ?? String.Empty, StringComparison.OrdinalIgnoreCase));
		}

		#endregion

		#region Imports

		/// <summary>
		/// Sets the value of the input info client and all declared inputs of the current instance from the specified decoded patient instance.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="value">The source patient.</param>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="ArgumentException">
		/// <para>The specified value could not be converted to the type declared by the client.</para>
		/// <para>-or-</para>
		/// <para>The client referenced by an input info is null or not of the expected concrete type.</para>
		/// </exception>
		public virtual bool TrySetValue(ITypeDescriptorContext context, [NotNull] IDecodedPerson value)
		{
			// The decoded person must be non-null; its individual members may be null.
			if (value == null)
				throw new ArgumentNullException("value");

			// Name and address are attempted only when the decoded person supplies them. A missing
			// one leaves that input untouched rather than clearing it.
			bool result = (value.Name != null && Name.TrySetValue(context, value.Name));
			// The call is placed before "|| result" so that every field is still attempted after
			// an earlier success. The method returns true if at least one field was set.
			result = (value.Address != null && Address.TrySetValue(context, value.Address)) || result;
			// Birthdate, gender and SSN are passed as they are, even when null, so what happens to
			// the input is left to each input's TrySetValue.
			result = DateOfBirth.TrySetValue(context, value.Birthdate) || result;
			result = Gender.TrySetValue(context, value.Gender) || result;
			result = SocialSecurityNumber.TrySetValue(context, value.Ssn) || result;

			return result;
		}

		#endregion
	}
}
