/*
 * Wraps four string input infos for an address (first line, city, state, zip) and adds them to the
 * base collection. It joins their current values into one display string, compares two addresses
 * field by field, and copies values from one instance to another. Every operation reads through
 * the four properties, so replacing one through its setter changes what Value, Equals and CopyTo
 * see, though the base collection keeps the instance the constructor added.
 */
using System;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.InputInfos
{
	public class CommonAddressInputInfos : InputInfoCollection, IEquatable<CommonAddressInputInfos>
	{
		private IInputInfo<string> _Line1;
		public IInputInfo<string> Line1
		{
			get { return this._Line1; }
			set { this._Line1 = value; }
		}


		private IInputInfo<string> _City;
		public IInputInfo<string> City
		{
			get { return this._City; }
			set { this._City = value; }
		}


		private IInputInfo<string> _State;
		public IInputInfo<string> State
		{
			get { return this._State; }
			set { this._State = value; }
		}


		private IInputInfo<string> _Zip;
		public IInputInfo<string> Zip
		{
			get { return this._Zip; }
			set { this._Zip = value; }
		}


		public CommonAddressInputInfos(IModuleInternal module, string line1, string city, string state, string zip)
			: base(module)
		{
			this.Line1 = new InputInfo<string>(line1, module);
			this.City = new InputInfo<string>(city, module);
			this.State = new InputInfo<string>(state, module);
			this.Zip = new InputInfo<string>(zip, module);

			// All four are passed to the base collection in address order, after the properties
			// are set, so the collection and the properties start out holding the same instances.
			this.AddRange<IInputInfo, IInputInfo>(new IInputInfo[] { Line1, City, State, Zip });
		}


		public string Value
		{
			// Rebuilt on every read from the current values, so it is never stale; for example "1
			// A St", "Town", "ST", "12345" gives "1 A St, Town, ST  12345".
			get { return GetValue(Line1.Value, City.Value, State.Value, Zip.Value); }
		}

		public bool Equals(CommonAddressInputInfos other)
		{
			// A null other gives false; null field values count as empty, so null and "" match,
			// and case is ignored under the current culture.
			return other != null
				&& string.Equals(this.Line1.Value ?? string.Empty, other.Line1.Value ?? string.Empty, StringComparison.CurrentCultureIgnoreCase)
				&& string.Equals(this.City.Value ?? string.Empty, other.City.Value ?? string.Empty, StringComparison.CurrentCultureIgnoreCase)
				&& string.Equals(this.State.Value ?? string.Empty, other.State.Value ?? string.Empty, StringComparison.CurrentCultureIgnoreCase)
				&& string.Equals(this.Zip.Value ?? string.Empty, other.Zip.Value ?? string.Empty, StringComparison.CurrentCultureIgnoreCase);
		}


		/// <summary>
		/// Copies values, not references: each of the target's own input infos takes this one's value.
		/// </summary>
		public void CopyTo(CommonAddressInputInfos target)
		{
			if (target == null)
				throw new ArgumentNullException("target");
			target.Line1.BaseValue = this.Line1.BaseValue;
			target.City.BaseValue = this.City.BaseValue;
			target.State.BaseValue = this.State.BaseValue;
			target.Zip.BaseValue = this.Zip.BaseValue;
		}

		protected virtual string GetValue(string line1, string city, string state, string zip)
		{
			// Commas separate the first three parts and two spaces precede the zip; null parts
			// format as empty text.
			return string.Format("{0}, {1}, {2}  {3}", line1, city, state, zip);
		}
	}
}
