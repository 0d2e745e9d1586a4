namespace Vellalor.digiTICKET.Controls.Mvc.Support.Controllers
{
	using System;
	using Mvc.Controllers;

	/// <summary>
	/// Provides a base class for support pages
	/// </summary>
	public abstract class SupportPageBase :
			VisualController, ISupportPage
	{
		#region Properties

		/// <summary>
		/// Gets the title of the support page
		/// </summary>
		public abstract String Title { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Attaches this page to the page controller
		/// </summary>
		/// <param name="owner">The owner of this controller</param>
		public void Attach(ISupport owner)
		{
			// Attaching makes the owner this controller's parent; Detach ignores its argument and
			// always clears the parent.
			SetParent(owner);
		}

		/// <summary>
		/// Occurs when the controller is being removed from the owner
		/// </summary>
		/// <param name="owner">The owner of this controller</param>
		public void Detach(ISupport owner)
		{
			SetParent(null);
		}

		#endregion Methods
	}
}
