using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
	/// <summary>
	/// Provides the interaction with the <see cref="NullableInputInfo{Int32}"/>s for using a
	/// collection at once.
	/// </summary>
	/// <remarks>
	/// <note type="inheritinfo"><para>
	/// This class can be used only once per controller (derived
	/// <see cref="InputElementsControllerBase"/>) as it registers information about
	/// the standard controls to the controller given in the constructor. </para>
	/// </note>
	/// </remarks>
	public class AllowedChargedActualSafeInputCollection : AllowedChargedActualInputCollection,
		ICopyTo<AllowedChargedActualSafeInputCollection>, IEquatable<AllowedChargedActualSafeInputCollection>
	{
		private INullableInputInfo<Int32> _Safe;

		/// <summary>
		/// Gets a collection that contains all <see cref="IInputInfo"/> objects
		/// that this object contains.
		/// </summary>
		protected override IEnumerable<IInputInfo> AllInputs
		{
			// The safe input is added after the allowed, charged and actual inputs, so everything
			// that goes over all inputs also covers it.
			get { return base.AllInputs.Concat(Safe); }
		}

		/// <summary>
		/// Gets the safe amount that the violator has within the control of
		/// this object.
		/// </summary>
		public INullableInputInfo<Int32> Safe
		{
			get { return _Safe; }
			private set { _Safe = value; }
		}

		/// <summary>
		/// Initializes a new instance of <see cref="AllowedChargedActualSafeInputCollection"/>
		/// class with <see cref="AllowedDigitalTextInputDescriptor"/>,
		/// <see cref="ChargedDigitalTextInputDescriptor"/> and
		/// <see cref="ActualDigitalTextInputDescriptor"/> to <see cref="ViolationsController"/>
		/// given in <paramref name="controller"/> using the specified controls as
		/// their names.
		/// </summary>
		/// <param name="controller">
		/// The parent controller of this object.
		/// </param>
		/// <param name="container">
		/// The container of the controls as control name.
		/// </param>
		/// <param name="allowedName">
		/// The name of the control that indicates the maximum allowed time,
		/// distance or velocity of the violator defined by law.
		/// </param>
		/// <param name="chargedName">
		/// The name of the control that indicates the charged time,
		/// distance or velocity of the violator accounted to his amount.
		/// </param>
		/// <param name="actualName">
		/// The name of the control that indicates the actual time,
		/// distance or velocity of the violator at the time
		/// of reading by staff.
		/// </param>
		/// <param name="safeName">
		/// The name of the control that indicates the safe time
		/// or velocity of the violator.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is null.
		/// </exception>
		public AllowedChargedActualSafeInputCollection(
			IInputElementsController controller, String container,
			String allowedName, String chargedName, String actualName, String safeName)
			: this(controller, container, allowedName, chargedName, actualName, 
				new NullableInputInfo<Int32>(controller,safeName))
		{
		}
		/// <summary>
		/// Initializes a new instance of <see cref="AllowedChargedActualSafeInputCollection"/>
		/// class using the specified control names for the allowed, charged and
		/// actual values and the specified object as the safe info object.
		/// </summary>
		/// <param name="controller">
		/// The parent controller of this object.
		/// </param>
		/// <param name="container">
		/// The container of the controls as control name.
		/// </param>
		/// <param name="allowedName">
		/// The name of the control that indicates the maximum allowed time,
		/// distance or velocity of the violator defined by law.
		/// </param>
		/// <param name="chargedName">
		/// The name of the control that indicates the charged time,
		/// distance or velocity of the violator accounted to his amount.
		/// </param>
		/// <param name="actualName">
		/// The name of the control that indicates the actual time,
		/// distance or velocity of the violator at the time
		/// of reading by staff.
		/// </param>
		/// <param name="safe">
		/// The <see cref="INullableInputInfo{Int32}"/> of the control that indicates
		/// the safe time or velocity of the violator.
		/// </param>
		public AllowedChargedActualSafeInputCollection(
			IInputElementsController controller, String container,
			String allowedName, String chargedName, String actualName,
			INullableInputInfo<Int32> safe)
			: base(controller, container, allowedName, chargedName, actualName)
		{
			// No null check is made here; a null safe info leads to a NullReferenceException later
			// in CopyTo, Equals or when all inputs are enumerated.
			Safe = safe;
		}
		/// <summary>
		/// Initializes a new instance of <see cref="AllowedChargedActualSafeInputCollection"/>
		/// class with <see cref="AllowedDigitalTextInputDescriptor"/>,
		/// <see cref="ChargedDigitalTextInputDescriptor"/> and
		/// <see cref="ActualDigitalTextInputDescriptor"/> to <see cref="ViolationsController"/>
		/// given in <paramref name="controller"/> using the specified objects as
		/// their info objects.
		/// </summary>
		/// <param name="controller">
		/// The parent controller of this object.
		/// </param>
		/// <param name="container">
		/// The container of the controls as control name.
		/// </param>
		/// <param name="allowed">
		/// The <see cref="INullableInputInfo{Int32}"/> of the control that
		/// indicates the maximum allowed time, distance or velocity of the
		/// violator defined by law.
		/// </param>
		/// <param name="charged">
		/// The <see cref="INullableInputInfo{Int32}"/> of the control that indicates
		/// the charged time, distance or velocity of the violator accounted to
		/// his amount.
		/// </param>
		/// <param name="actual">
		/// The <see cref="INullableInputInfo{Int32}"/> of the control that indicates
		/// the actual time, distance or velocity of the violator at the time
		/// of reading by staff.
		/// </param>
		/// <param name="safe">
		/// The <see cref="INullableInputInfo{Int32}"/> of the control that indicates
		/// the safe time or velocity of the violator.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="controller"/> is null.
		/// </exception>
		public AllowedChargedActualSafeInputCollection(
			IInputElementsController controller, String container,
			INullableInputInfo<Int32> allowed, INullableInputInfo<Int32> charged,
			INullableInputInfo<Int32> actual, INullableInputInfo<Int32> safe)
			: base(controller, container, allowed, charged, actual)
		{
			Safe = safe;
		}

		/// <summary>
		/// Copies the values of the current object to the specified
		/// object in <paramref name="target"/>.
		/// </summary>
		/// <param name="target">
		/// The target object that contains the copied values.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="target"/> is null.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// <paramref name="target"/> didn't registered itself
		/// to its parent <see cref="InputElementsControllerBase"/>
		/// controller as default values as it is given as a constructor
		/// parameter for this object or any accompanied methods.
		/// </exception>
		public void CopyTo(AllowedChargedActualSafeInputCollection target)
		{
			if (target == null) throw new ArgumentNullException("target");

			// The base part is copied first, so the allowed, charged and actual values are already
			// in the target when the safe value is written.
			base.CopyTo(target);

			Int32 value;
			// The target's safe value is cleared when the source has none, when the target refuses
			// the value, or when it is negative. A negative value is written first and only
			// cleared afterwards, so the target can briefly hold it. Example: -3 ends with the
			// target empty, 40 ends with the target holding 40.
			if (!Safe.TryGetValue(null, out value) || 
				!target.Safe.TrySetValue(null, value) ||
				value < 0)
				target.Safe.ClearValue();
		}

		#region IEquatable<AllowedChargedActualSafeInputCollection> Members

		/// <summary>
		/// Indicates whether the current object is equal
		/// to another object of the same type.
		/// </summary>
		/// <param name="other">
		/// An object to compare with this object.
		/// </param>
		/// <returns>
		/// <b>true</b> if the current object is equal to the
		/// <paramref name="other"/> parameter; otherwise, <b>false</b>.
		/// </returns>
		public bool Equals(AllowedChargedActualSafeInputCollection other)
		{
			// Having a value and the value itself are compared separately, so an empty safe value
			// never equals a set 0 even though GetValueOrDefault gives 0 for both.
			return other != null && base.Equals(other) &&
				other.Safe.Value.GetValueOrDefault() == Safe.Value.GetValueOrDefault() &&
				other.Safe.Value.HasValue == Safe.Value.HasValue;
		}

		#endregion
	}
}
