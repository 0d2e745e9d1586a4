namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
	using System;
	using System.ServiceModel;

	/// <summary>
	/// Provides an Setting the TextBox's Behavior of Focus
	/// on Show Initialization behavior
	/// </summary>
	public static class TextBoxSetFocusOnShowBehavior
	{
		/// <summary>
		/// Adds a behavior to the instance to cause that instance
		/// to receive focus during it's first non nested Shown event
		/// </summary>
		/// <param name="source">The instance to add the behavior to</param>
		public static void AddSetFocusOnShowBehavior(this IExtensibleObject<ExtensibleTextBox> source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			// Focusing is done through the shared initial-show behavior, so Contains and Remove
			// act on that same behavior.
			source.AddInvokeOnInitialShowBehavior(FocusManager.SetFocus);
		}

		/// <summary>
		/// Checks to see if the instance contains the invoke on initial show behavior
		/// </summary>
		/// <param name="source">The instance to check</param>
		/// <returns>Returns true if the associated behavior was found</returns>
		public static Boolean ContainsSetFocusOnShowBehavior(this IExtensibleObject<ExtensibleTextBox> source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			// Finds any invoke-on-initial-show behavior, not only one added for focus.
			return source.ContainsInvokeOnInitialShowBehavior();
		}

		/// <summary>
		/// Removes the invoke on initial show behavior from the associated instance
		/// </summary>
		/// <param name="source">The instance to remove the behavior from</param>
		/// <returns>Returns true if the behavior was found and removed</returns>
		public static Boolean RemoveSetFocusOnShowBehavior(this IExtensibleObject<ExtensibleTextBox> source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			// Removes the invoke-on-initial-show behavior whatever action it was added with.
			return source.RemoveInvokeOnInitialShowBehavior();
		}
	}
}
