/*
 * Groups the inputs of an address under one InputInfo whose own value is the parts joined into
 * text. Reading joins the non-empty parts. Writing takes null (clears the parts), an
 * IDecodedAddress, or text parsed into one, and sets each part the address carries. All five parts
 * are listed in AllInputs, so the base class's state flags, scanned flag and Dispose reach them.
 * CopyTo, Equals and the value methods ignore IsSame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
	/// <summary>
	/// The inputs of an address: line 1, city, state, zip, and "same as" (the address equals
	/// another one on the page).
	/// </summary>
	public class AddressInputCollection : InputInfo, ICopyTo<AddressInputCollection>, IEquatable<AddressInputCollection>
	{
		/// <summary>
		/// Each part is built from an element name; a null or empty name gives a part whose Exists
		/// is false, and that part then reads as empty and refuses writes.
		/// </summary>
		public AddressInputCollection(IInputElementsController controller, string container, string line1, string city, string state, string zip, string isSame)
			: this(controller, container, new InputInfo<string>(controller, line1), new InputInfo<string>(controller, city), new InputInfo<IParameter>(controller, state), new InputInfo<string>(controller, zip), new NullableInputInfo<bool>(controller, isSame))
		{
		}

		protected AddressInputCollection(IInputElementsController controller, string container, [NotNull] IInputInfo<string> line1, [NotNull] IInputInfo<string> city,
			[NotNull] IInputInfo<IParameter> state, [NotNull] IInputInfo<string> zip, [NotNull] INullableInputInfo<bool> isSame)
			: base(controller, container)
		{
			// Every member dereferences the parts without checking, so each one is required here.
			if (line1 == null) throw new ArgumentNullException(nameof(line1));
			if (city == null) throw new ArgumentNullException(nameof(city));
			if (state == null) throw new ArgumentNullException(nameof(state));
			if (zip == null) throw new ArgumentNullException(nameof(zip));
			if (isSame == null) throw new ArgumentNullException(nameof(isSame));
			Line1 = line1;
			City = city;
			State = state;
			Zip = zip;
			IsSame = isSame;
		}

		protected override IEnumerable<IInputInfo> AllInputs
		{
			// Appending to the base list keeps any parts a base class adds. IsSame is included so
			// that visibility, lock and scanned state reach it even though it holds no part of the
			// address text.
			get { return base.AllInputs.Concat(Line1, City, State, Zip, IsSame); }
		}

		public IInputInfo<string> City { get; private set; }

		public INullableInputInfo<bool> IsSame { get; private set; }

		public IInputInfo<string> Line1 { get; private set; }

		public IInputInfo<IParameter> State { get; private set; }

		public IInputInfo<string> Zip { get; private set; }

		public void CopyTo(AddressInputCollection target)
		{
			if (target == null) throw new ArgumentNullException(nameof(target));

			// A part that cannot be read or written is cleared on the target, as in the other
			// input collections.
			if (!Line1.TryGetValue(null, out string line1) || !target.Line1.TrySetValue((ITypeDescriptorContext)null, line1))
				target.Line1.ClearValue();
			// Each part is copied independently, so a zip that fails to convert does not stop the
			// city from being copied.
			if (!City.TryGetValue(null, out string city) || !target.City.TrySetValue((ITypeDescriptorContext)null, city))
				target.City.ClearValue();
			if (!State.TryGetValue(null, out IParameter state) || !target.State.TrySetValue((ITypeDescriptorContext)null, state))
				target.State.ClearValue();
			if (!Zip.TryGetValue(null, out string zip) || !target.Zip.TrySetValue((ITypeDescriptorContext)null, zip))
				target.Zip.ClearValue();
		}

		public bool Equals(AddressInputCollection other)
		{
			// Text parts compare case-insensitively, and null counts as empty: "1 Main St" equals
			// "1 MAIN ST", and a null city equals "". State uses object Equals on the converted
			// values.
			return other != null &&
			       string.Equals(Line1.Value ?? string.Empty, other.Line1.Value ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
			       string.Equals(City.Value ?? string.Empty, other.City.Value ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
			       Equals(State.Value, other.State.Value) &&
			       string.Equals(Zip.Value ?? string.Empty, other.Zip.Value ?? string.Empty, StringComparison.OrdinalIgnoreCase);
		}

		public override bool TryGetValue(ITypeDescriptorContext context, out object result)
		{
			// Example: Line1 "1 Main St", City empty, State element text "TX", Zip "75001" gives
			// "1 Main St, TX, 75001". State contributes its raw element text (BaseValue), not the
			// converted parameter. The result is false when every part is empty.
			result = string.Join(", ", new[] { Line1.Value, City.Value, State.Exists ? State.BaseValue : null, Zip.Value }.Where(x => !string.IsNullOrEmpty(x)));
			return !string.IsNullOrEmpty((string)result);
		}

		public override bool TrySetValue(ITypeDescriptorContext context, object value)
		{
			if (value == null)
			{
				// The clear call comes before "|| ret", so short-circuiting never skips it: every
				// part is cleared, and the result is true if any clear succeeded. IsSame is left
				// as it is.
				var ret = Line1.TryClearValue();
				ret = City.TryClearValue() || ret;
				ret = State.TryClearValue() || ret;
				return Zip.TryClearValue() || ret;
			}
			var address = value as IDecodedAddress;
			if (address == null)
			{
				// Values that are neither a decoded address nor non-empty text return false and
				// change nothing.
				var text = value as string;
				if (string.IsNullOrEmpty(text))
					return false;
				address = DecodedAddress.Parse(text);
			}
			// The static type is now IDecodedAddress, so this calls the typed overload below.
			return TrySetValue(context, address);
		}

		/// <summary>
		/// Sets every part the decoded address has; true if any was set.
		/// </summary>
		public bool TrySetValue(ITypeDescriptorContext context, [NotNull] IDecodedAddress value)
		{
			if (value == null) throw new ArgumentNullException(nameof(value));
			// A part the decoded address lacks (null) is skipped and keeps its current value. The
			// call stands before "|| result", so every present part is attempted even after an
			// earlier one succeeded.
			var result = value.Line1 != null && Line1.TrySetValue(context, value.Line1);
			result = (value.City != null && City.TrySetValue(context, value.City)) || result;
			// The state goes in as the text of its value, which the part then converts or stores.
			result = (value.State != null && State.TrySetValue(context, value.State.Value.ToString())) || result;
			return (value.ZipCode != null && Zip.TrySetValue(context, value.ZipCode)) || result;
		}
	}
}
