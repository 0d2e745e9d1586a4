namespace Vellalor.digiTICKET.Controls.Providers
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Utilities.Providers;

	/// <summary>
	/// Provides a callback for generating objects
	/// to be defaults with application settings applied
	/// </summary>
	public class DefaultControlProvider : IAssociatedItemProvider<Control>
	{
		#region Methods

		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			Control resultValue;

			// Wraps the typed lookup; result is null whenever false is returned.
			if (TryGetItem(value, out resultValue))
			{
				result = resultValue;

				return true;
			}

			result = null;

			return false;
		}

		#endregion Methods

		#region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="DefaultControlProvider"/> class
		/// </summary>
		public DefaultControlProvider()
		{
			// Defaults follow the system window colours and font until the caller overrides them.
			BackColor = SystemColors.Window;
			ForeColor = SystemColors.WindowText;
			Font = SystemFonts.DefaultFont;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the BackColor that the cell will use
		/// for a default display
		/// </summary>
		public Color BackColor { get; set; }

		/// <summary>
		/// Gets or sets the font style to be used for creating
		/// cell instances
		/// </summary>
		public Font Font { get; set; }

		/// <summary>
		/// Gets or sets the ForeColor to be used for creating cells
		/// </summary>
		public Color ForeColor { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Gets a default item
		/// </summary>
		/// <param name="value">An item to use to base
		/// the creation fo the users controls from</param>
		/// <returns>Returns a customized control item</returns>
		private Control CreateItem(Control value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			// Restyles and returns the same control instance passed in; no copy is made.
			value.BackColor = this.BackColor;
			value.ForeColor = this.ForeColor;
			value.Font = this.Font;

			return value;
		}

		/// <summary>
		/// Gets a default item
		/// </summary>
		/// <param name="value">An item to use to base
		/// the creation fo the users controls from</param>
		/// <returns>Returns a customized control item</returns>
		private Control CreateItem(String value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			Label result =
					new Label()
					{
						Font = this.Font,
						BackColor = this.BackColor,
						ForeColor = this.ForeColor,
						Text = value,
						TextAlign = ContentAlignment.TopLeft,
					};

			// The label is sized to its measured text, so longer strings give wider labels.
			result.Size = TextRenderer.MeasureText(result.Text, result.Font);

			return result;
		}

		/// <summary>
		/// Gets the default display item for the
		/// specified value
		/// </summary>
		/// <param name="value">The value from which to resolve items
		/// from</param>
		/// <returns>Returns a default display item</returns>
		public Control GetItem(object value)
		{
			// Null yields an invisible, zero-size placeholder instead of an error.
			if (value == null)
			{
				return new Control
						{
							Bounds = Rectangle.Empty,
							Visible = false,
						};
			}

			if (value is String)
				return CreateItem((String)value);

			if (value is Control)
				return CreateItem((Control)value);

			// Only strings and controls are supported; TryGetItem returns false for other types
			// instead of throwing.
			throw new InvalidOperationException("Unsupported header type");
		}

		/// <summary>
		/// Gets the default display item for the
		/// specified value
		/// </summary>
		/// <param name="value">The value from which to resolve items
		/// from</param>
		/// <param name="result">The result from the provider</param>
		/// <returns>Returns a default display item</returns>

		public Boolean TryGetItem(object value, out Control result)
		{
			// Null counts as success and returns an invisible placeholder, matching GetItem.
			if (value == null)
			{
				result = new Control
						{
							Bounds = Rectangle.Empty,
							Visible = false,
						};

				return true;
			}

			if (value is String)
				result = CreateItem((String)value);
			else if (value is Control)
				result = CreateItem((Control)value);
			else
			{
				result = null;

				return false;
			}

			return true;
		}

		#endregion Methods
	}
}
