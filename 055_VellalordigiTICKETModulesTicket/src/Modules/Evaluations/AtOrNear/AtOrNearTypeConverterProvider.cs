/*
 * Maps at-or-near address item kinds to type converters through three lookup interfaces. The two
 * object-keyed explicit implementations reject null before casting the value to AtOrNearItemType,
 * then delegate to the typed TryGetItem, so every non-null lookup passes through its switch.
 */
using Vellalor.digiTICKET.Utilities.Providers;
using System;
using System.ComponentModel;


namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.AtOrNear
{
	internal class AtOrNearTypeConverterProvider : IAssociatedItemProvider<AtOrNearItemType, TypeConverter>,
	                                               IAssociatedItemProvider<TypeConverter>,
	                                               IAssociatedItemProvider
	{
		#region IAssociatedItemProvider Implementation

		/// <summary>
		/// Untyped lookup: a null value yields a null result and false without reaching the switch.
		/// Any other value is cast, so a boxed value of an unrelated type fails at the cast. The
		/// return reports whether a converter object came back, not the typed method's return
		/// value.
		/// </summary>
		bool IAssociatedItemProvider.TryGetItem(object _Value,
		                                        out object _Result)
		{
			TypeConverter _TypeConverter;

			_Result = ((_Value != null) && (TryGetItem((AtOrNearItemType)_Value,
			                                           out _TypeConverter)) ? _TypeConverter : null);

			return (_Result != null);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Typed lookup that clears result first, so the out parameter is assigned before any case
		/// runs, including the throwing default.
		/// </summary>
		public bool TryGetItem(AtOrNearItemType value,
		                       out TypeConverter result)
		{
			result = null;

			switch (value)
			{
				case AtOrNearItemType.Category1:
				case AtOrNearItemType.Category2:
				case AtOrNearItemType.Category3:
				case AtOrNearItemType.Category4:
				case AtOrNearItemType.Category5:

				case AtOrNearItemType.State:
				{
					break;
				}
				case AtOrNearItemType.NumberRange:
				{
					break;
				}
				case AtOrNearItemType.PreDirection:
				case AtOrNearItemType.Suffix:
				case AtOrNearItemType.PostDirection:

				case AtOrNearItemType.XPreDirection:
				case AtOrNearItemType.XSuffix:
				case AtOrNearItemType.XPostDirection:
				{
					break;
				}
				case AtOrNearItemType.Name:
				case AtOrNearItemType.XName:
				{
					break;
				}
				case AtOrNearItemType.OccupancyCode:
				case AtOrNearItemType.OccupancyNumber:
				case AtOrNearItemType.Area:
				case AtOrNearItemType.Other:
				case AtOrNearItemType.City:
				case AtOrNearItemType.ZipCode:
				{
					break;
				}
				// Any value not named in the cases above, such as an undefined numeric value of
				// the enum, throws rather than returning false.
				default:
				{
					throw new ArgumentOutOfRangeException("value");
				}
			}

			return true;
		}

		#endregion

		#region IAssociatedItemProvider<TypeConverter> Implementation

		/// <summary>
		/// The result is cleared before the null check so it is assigned when false is returned
		/// early. A non-null value is cast and handed to the typed method, whose return value is
		/// passed through unchanged.
		/// </summary>
		bool IAssociatedItemProvider<TypeConverter>.TryGetItem(object _Value,
		                                                       out TypeConverter _Result)
		{
			_Result = null;

			return ((_Value != null) && (TryGetItem((AtOrNearItemType)_Value,
			                                        out _Result)));
		}

		#endregion
	}
}
