/*
 * Builds one auto-sized label per value: a court shows its name, any other value its
 * Convert.ToString text; the untyped TryGetItem forwards to the typed one.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Profiles.Views
{
	/// <summary>
	/// One label per court on the profile page, showing the court's name.
	/// </summary>
	internal class CourtItemProvider : IAssociatedItemProvider<Control>
	{
		public bool TryGetItem(Object value, out Control result)
		{
			var court = value as ICourt;
			result = new Label { AutoSize = true, Text = court != null ? court.Name : Convert.ToString(value) };
			// A label is built even for null, but false reports that no item was found.
			return value != null;
		}

		bool IAssociatedItemProvider.TryGetItem(Object value, out Object result)
		{
			Control control;
			var found = TryGetItem(value, out control);
			result = control;
			return found;
		}
	}
}
