using System;
using System.ComponentModel;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
	/// <summary>
	/// Wraps separate feet and inches inputs and exposes them as one total height in inches, so 5
	/// ft 7 in is stored as 67.
	/// </summary>
	public class HeightInputs : NullableInputInfo<int>, IEquatable<HeightInputs>
	{
		#region Properties

		/// <summary>
		/// Gets all inputs contained by this <see cref="InputInfo"/>.
		/// </summary>
		/// <value>All the inputs contained by this <see cref="InputInfo"/>.</value>
		protected override System.Collections.Generic.IEnumerable<IInputInfo> AllInputs
		{
			// The feet and inches inputs are added to the inherited inputs so that operations over
			// all inputs also reach these two.
			get { return base.AllInputs.Concat(Feet, Inches); }
		}

		/// <summary>
		/// Gets the input of the property of the patient's height that represents the feet.
		/// </summary>
		/// <value>The input of the property of the patient's height that represents the feet.</value>
		public INullableInputInfo<int> Feet { get; private set; }

		/// <summary>
		/// Gets the input of the property of the patient's height that represents the inches.
		/// </summary>
		/// <value>The input of the property of the patient's height that represents the inches.</value>
		public INullableInputInfo<int> Inches { get; private set; }

		#endregion

		#region Con(De)structors

		/// <summary>
		/// Initializes a new instance of the <see cref="HeightInputs"/> class.
		/// </summary>
		/// <param name="controller">The input controller.</param>
		/// <param name="container">The name of the container to get focused when this input or any of its inputs are focused.</param>
		/// <param name="feetName">The name of the input element from which to get the value for this input property.</param>
		/// <param name="inchesName">The name of the input element from which to get the value for this input property.</param>
		public HeightInputs(IInputElementsController controller, string container, string feetName, string inchesName)
			: this(controller, container, new NullableInputInfo<int>(controller, feetName, SystemTypeConverter<int?>.Default), new NullableInputInfo<int>(controller, inchesName, SystemTypeConverter<int?>.Default)) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="HeightInputs"/> class.
		/// </summary>
		/// <param name="controller">The input controller.</param>
		/// <param name="container">The name of the container to get focused when this input or any of its inputs are focused.</param>
		/// <param name="feet">The input of the property of the patient's height that represents the feet. The specified input must be of a nullable type.</param>
		/// <param name="inches">The input of the property of the patient's height that represents the inches. The specified input must be of a nullable type.</param>
		protected HeightInputs(IInputElementsController controller, string container, [NotNull] INullableInputInfo<int> feet, [NotNull] INullableInputInfo<int> inches)
			: base(controller, container)
		{
			// Both parts are required because every read, write and comparison below dereferences
			// Feet and Inches without a null check.
			if (feet == null)
				throw new ArgumentNullException("feet");
			if (inches == null)
				throw new ArgumentNullException("inches");

			Feet = feet;
			Inches = inches;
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
		public bool Equals(HeightInputs other)
		{
			// Equality compares the entered feet and inches separately, so 5 ft 12 in and 6 ft 0
			// in are not equal even though both total 72 inches.
			return other != null && Feet.Value == other.Feet.Value && Inches.Value == other.Inches.Value;
		}

		#endregion

		#region Getting and Setting Values

		/// <summary>
		/// Gets the stored value from the input's client whose declared type matches that of this input.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="result">When this method returns, contains the input value of this input. This parameter is passed uninitialized.</param>
		/// <returns>
		/// true if retrieving a nonnull client value of this input from the input value is successful; otherwise, false.
		/// </returns>
		public override bool TryGetValue(ITypeDescriptorContext context, out object result)
		{
			// Starting from null makes any failed or negative part leave the result empty and the
			// method return false.
			result = null;

			int feet, inches;
			// Negative feet or inches are rejected. The inches are not capped at 11, so 5 ft 14 in
			// is accepted and becomes 5 * 12 + 14 = 74.
			if (Feet.TryGetValue(context, out feet) && feet >= 0 && Inches.TryGetValue(context, out inches) && inches >= 0)
				result = feet * 12 + inches;
			
			// Success is signalled by a computed total, never by the raw parts alone.
			return result != null;
		}

		/// <summary>
		/// Sets the value of the input client.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="value">The value of the client.</param>
		/// <exception cref="ArgumentException">
		/// <para>The specified value could not be converted to the type declared by the client.</para>
		/// <para>-or-</para>
		/// <para>The client referenced in the input info is null or not of the expected concrete type.</para>
		/// </exception>
		public override bool TrySetValue(ITypeDescriptorContext context, object value)
		{
			bool result;
			// A null value clears both parts. The result is true if either clear succeeded, and
			// Inches is cleared even when clearing Feet fails.
			if (value == null)
			{
				result = Feet.TryClearValue();
				result = Inches.TryClearValue() ? true : result;
			}
			else if (value is int)
			{
				// The total is split back into parts, so 74 becomes 6 ft 2 in. A negative total
				// yields negative parts, because integer division and remainder keep the sign.
				int val = (int)value;
				// The && means Inches is not set when setting Feet fails, which can leave the two
				// parts out of step.
				result = Feet.TrySetValue(context, val / 12)
					&& Inches.TrySetValue(context, val % 12);
			}
			else
				result = false;

			return result;
		}

		#endregion
	}
}
