namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.ServiceModel;

	/// <summary>
	/// Provides extended behavior methods for MainMenu instances
	/// to manage enabled behavior
	/// </summary>
	public static class MainMenuEnabledAdapter
	{
		#region Methods

		/// <summary>
		/// Adds an instance of <see cref="EnabledAdapter&lt;TComponent&gt;"/>
		/// to the instance to be extended
		/// </summary>
		/// <param name="source">The instance to be extended</param>
		/// <returns>Returns an instance of <see cref="EnabledAdapter&lt;TComponent&gt;"/></returns>
		public static IEnabledAdapter AddEnabledAdapter(this IExtensibleObject<ExtensibleMainMenu> source)
		{
			// Registers an EnabledAdapter on the main menu; Contains and Remove look up the same
			// closed generic type.
			return ExtensionHelper<ExtensibleMainMenu>.Add<EnabledAdapter<ExtensibleMainMenu>>(source);
		}

		/// <summary>
		/// Checks to see if the instance to be extended contains
		/// an instance of <see cref="EnabledAdapter&lt;TComponent&gt;"/>
		/// </summary>
		/// <param name="source">The instance to be extended</param>
		/// <returns>Returns true if the instance of
		/// <see cref="EnabledAdapter&lt;TComponent&gt;"/> was found</returns>
		public static Boolean ContainsEnabledAdapter(this IExtensibleObject<ExtensibleMainMenu> source)
		{
			// Matches only EnabledAdapter of ExtensibleMainMenu, not adapters of other component
			// types.
			return ExtensionHelper<ExtensibleMainMenu>.Contains<EnabledAdapter<ExtensibleMainMenu>>(source);
		}

		/// <summary>
		/// Removes an instance of <see cref="EnabledAdapter&lt;TComponent&gt;"/>
		/// from the instance
		/// </summary>
		/// <param name="source">The instance to be extended</param>
		/// <returns>Returns true if the adapter was removed</returns>
		public static Boolean RemoveEnabledAdapter(this IExtensibleObject<ExtensibleMainMenu> source)
		{
			// Returns false if no such adapter was attached.
			return ExtensionHelper<ExtensibleMainMenu>.Remove<EnabledAdapter<ExtensibleMainMenu>>(source);
		}

		#endregion Methods
	}
}
