/*
 * Binds a layout to a view of type TView and unbinds it; it is contravariant in the view and
 * disposable.
 */
namespace Vellalor.digiTICKET.UserInterface.Components.LayoutViewSynchronizers
{
	using Vellalor.digiTICKET.UserInterface.Components.Stores;

	using System;

	public interface ILayoutViewSynchronizer<in TView> : IDisposable where TView : ILayoutView
	{
		#region Methods

		void Bind(ILayout layout, TView layoutView);

		void Unbind(ILayout layout, TView layoutView);

		#endregion
	}
}
