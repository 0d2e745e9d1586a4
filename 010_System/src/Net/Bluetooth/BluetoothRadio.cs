using System;
using System.Collections.Generic;
using System.Net.Bluetooth.Stacks;

namespace System.Net.Bluetooth
{
	/// <summary>
	/// Provides access to the local Bluetooth Radios.
	/// </summary>
	/// <remarks>
	/// 	<para>The <see cref="BluetoothRadio"/> static class is provided to give access to the local
	///     Bluetooth Radios.  In the case that the machine only has a single radio then the radio
	///     instance is provided by the <see cref="PrimaryRadio"/> static property.  You can use the
	///     <see cref="AllRadios"/> static property to get all of the radios in the machine.</para>
	/// </remarks>
	public static class BluetoothRadio
	{
		/// <summary>
		/// Gets all the local <see cref="BluetoothRadio"/>s.
		/// </summary>
		/// <remarks>If the adapter does not support multiple radios then an array of length 0 or 1 is returned</remarks>
		/// <value>An array of <see cref="BluetoothRadio"/> for each Bluetooth radio; or an zero length
		/// array if there are none.</value>
		public static IBluetoothRadio[] AllRadios
		{
			// Nothing is cached: every read queries all factories again, so results can differ
			// between calls.
			get
			{
				IList<IBluetoothFactory> allFactories;
				List<IBluetoothRadio> allRadios = new List<IBluetoothRadio>();
				try
				{
					allFactories = BluetoothFactory.Factories;
				}
				catch (System.PlatformNotSupportedException)
				{
					// When no stack is available, reading the factories throws
					// PlatformNotSupportedException. That case is treated as having no radios.
					// Exceptions thrown by GetAllRadios still propagate.
					return new IBluetoothRadio[0];
				}
				foreach (IBluetoothFactory b in allFactories)
				{
					foreach (IBluetoothRadio a in b.GetAllRadios())
					{
						allRadios.Add(a);
					}
				}
				return allRadios.ToArray();
			}
		}

		/// <summary>
		/// Checks is at least bluetooth radio is present and supported
		/// </summary>
		public static bool IsSupported => AllRadios.Length > 0;

		/// <summary>
		/// Gets the primary Bluetooth Radio.  If there are no radios <c>null (Nothing in VB)</c>
		/// is returned.
		/// </summary>
		/// <remarks>The first radio registered will be returned (registration is handled internally by the
		/// various bluetooth stack providers, not by the user/application).  Additional radios can be
		/// retrived via the <see cref="AllRadios"/> property.
		/// </remarks>
		/// <value>
		/// The primary radio (an established <see cref="BluetoothRadio"/> instance);
		/// or <c>null</c> if there are none.
		/// </value>
		public static IBluetoothRadio PrimaryRadio
		{
			get
			{
				try
				{
					return BluetoothFactory.Factory.GetPrimaryRadio();
				}
				catch (System.PlatformNotSupportedException)
				{
					return null;
				}
			}
		}
	}
}
