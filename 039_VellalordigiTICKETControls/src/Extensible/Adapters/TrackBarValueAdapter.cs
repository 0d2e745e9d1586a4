namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.ServiceModel;

	/// <summary>
	/// Provides extends the extensible
	/// TrackBar with the ValueAdapter type
	/// </summary>
	public static class TrackBarValueAdapter
	{
		/// <summary>
		/// Adds an instance of a <see cref="ValueAdapter&lt;TComponent, TValue&gt;"/>
		/// to the extensible object
		/// </summary>
		/// <param name="source">The instance to be configured</param>
		/// <returns>Returns an instance of the adapter added</returns>
		public static IValueAdapter<Int32> AddValueAdapter(this IExtensibleObject<ExtensibleTrackBar> source)
		{
			// Registers a ValueAdapter bound to the track bar's Int32 value; Contains and Remove
			// look up the same closed generic type.
			return ExtensionHelper<ExtensibleTrackBar>.Add<ValueAdapter<ExtensibleTrackBar, Int32>>(source);
		}

		/// <summary>
		/// Checks to see if the extensible object
		/// containes a <see cref="ValueAdapter&lt;TComponent, TValue&gt;"/>
		/// extension
		/// </summary>
		/// <param name="source">The instance to be configured</param>
		/// <returns>Returns true if the extension was found</returns>
		public static Boolean ContainsValueAdapter(this IExtensibleObject<ExtensibleTrackBar> source)
		{
			// Matches only this exact ValueAdapter type, not other adapters on the track bar.
			return ExtensionHelper<ExtensibleTrackBar>.Contains<ValueAdapter<ExtensibleTrackBar, Int32>>(source);
		}

		/// <summary>
		/// Removes a <see cref="ValueAdapter&lt;TComponent, TValue&gt;"/>
		/// extension from the extensible object
		/// </summary>
		/// <param name="source">The source instance</param>
		/// <returns>Returns true if the extension was found and removed</returns>
		public static Boolean RemoveValueAdapter(this IExtensibleObject<ExtensibleTrackBar> source)
		{
			// Returns false if no such adapter was attached.
			return ExtensionHelper<ExtensibleTrackBar>.Remove<ValueAdapter<ExtensibleTrackBar, Int32>>(source);
		}
	}
}
