/*
 * Describes a coercion onto a target value, configured by a WPF IValueConverter with its parameter
 * and a mode. Connect and Disconnect start and stop it, and IsSealed is read-only. The
 * two-parameter variant adds a Source value whose owner type may differ from the target's.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.ValueCoercion
{
	using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;

	using System;
	using System.Diagnostics.Contracts;
	using System.ServiceModel;

	using Windows = System.Windows.Data;

	public interface IValueCoercion<TTarget> : IDisposable where TTarget : IExtensibleObject<TTarget>
	{
		#region Properties

		Windows.IValueConverter Converter
		{
			[Pure]
			get;
			set;
		}

		object ConverterParameter
		{
			[Pure]
			get;
			set;
		}

		bool IsSealed
		{
			[Pure]
			get;
		}

		ValueCoercionMode Mode
		{
			[Pure]
			get;
			set;
		}

		ICoercibleValue<TTarget> Target
		{
			[Pure]
			get;
			set;
		}

		#endregion

		#region Other Methods
		
		void Connect();

		void Disconnect();
		#endregion
	}

	public interface IValueCoercion<TSource, TTarget> : IValueCoercion<TTarget> where TSource : IExtensibleObject<TSource> where TTarget : IExtensibleObject<TTarget>
	{
		#region Properties

		ICoercibleValue<TSource> Source
		{
			[Pure]
			get;
			set;
		}

		#endregion
	}
}
