/*
 * Converts between an IParameter and a visible True/False string, using two parameters fixed at
 * construction: one stands for true and one for false.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.TypeConverters
{
	public class BooleanParameterConverter : VisibleTypeConverterBase<IParameter>
	{
		#region Constructor
		public BooleanParameterConverter([NotNull] IInputElement context, IParameter trueValue, IParameter falseValue)
			: base(context)
		{
			this._TrueValue = trueValue;
			this._FalseValue = falseValue;
		}
		#endregion Constructor

		#region Overridden Methods
		/// <summary>
		/// Null maps to null. Any other parameter becomes "True" when its key equals the true
		/// parameter's key and "False" otherwise, so an unrelated parameter also shows as False.
		/// Success is always reported.
		/// </summary>
		protected override bool TryConvertVisibleFrom(ITypeDescriptorContext context, CultureInfo culture, IParameter value, out String result)
		{
			if (value == null)
			{
				result = null;
				return true;
			}
			else
			{
				// if key matches the true value's key, result = "True", otherwise result = "False"
				result = value.Key.Equals(this._TrueValue.Key).ToString();
				return true;
			}
		}

		/// <summary>
		/// Null or empty text maps to null. "true" in any letter case selects the true parameter,
		/// and any other text, for example "yes" or "1", selects the false one.
		/// </summary>
		protected override bool TryConvertVisibleTo(ITypeDescriptorContext context, CultureInfo culture, String value, out IParameter result)
		{
			if (String.IsNullOrEmpty(value))
			{
				result = null;
				return true;
			}
			else
			{
				// if value is "true", result = this._TrueValue, otherwise result = this._FalseValue
				result = (value.Equals("true", StringComparison.InvariantCultureIgnoreCase)) ? this._TrueValue : this._FalseValue;
				return true;
			}
		}
		#endregion Overridden Methods

		#region Local Member Variables
		private IParameter _FalseValue;
		private IParameter _TrueValue;
		#endregion Local Member Variables
	}
}
