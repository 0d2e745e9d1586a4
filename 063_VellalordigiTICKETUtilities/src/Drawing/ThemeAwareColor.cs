using System;
using System.Drawing;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
	/// <summary>
	/// Permits the creation of a color object that updates each time the comparison color is changed.  This permits, for example, a color object to reference a specific UI color and uniformly derive a related theme aware color.
	/// </summary>
	public abstract class ThemeAwareColor : Disposable
	{
		protected abstract Color CompareColor { get; }
		protected abstract Color CompareSystemColor { get; }

		private OnDemand<Color> _AdjustedColor;
		private bool _IsMonitoring = false;
		private readonly Color _Value;


		protected ThemeAwareColor(Color value)
		{
			_Value = value;
			_AdjustedColor = new OnDemand<Color>(GetAdjustedColor);
		}

		private Color Adjust(Color value)
		{
			return CompareSystemColor.GetRelativeColor(CompareColor, value);
		}

		private Color GetAdjustedColor()
		{
			Color result;
			// System colours already follow the theme, so they are returned unchanged and no
			// change subscription is made.
			if (_Value.IsSystemColor)
			{
				result = _Value;
			}
			else
			{
				result = Adjust(_Value);
				// Subscribes only once, on the first read of a non-system colour.
				if (!_IsMonitoring)
				{
					SystemColorMonitor.Default.SystemColorsChanged += OnSystemColorsChanged;
					_IsMonitoring = true;
				}
			}
			return result;
		}

		private void OnSystemColorsChanged(object sender, EventArgs e)
		{
			_AdjustedColor.Value = Adjust(_Value);
		}

		public Color ToColor()
		{
			return _AdjustedColor.Value;
		}

		protected override void Dispose(bool disposing)
		{
			_AdjustedColor = null;
			// Unsubscribes only if a subscription was actually made.
			if (_IsMonitoring)
			{
				SystemColorMonitor.Default.SystemColorsChanged -= OnSystemColorsChanged;
				_IsMonitoring = false;
			}
			base.Dispose(disposing);
		}

		public static implicit operator Color(ThemeAwareColor themeAwareColor)
		{
			// A null reference converts to Magenta rather than throwing.
			return (themeAwareColor != null) ? themeAwareColor.ToColor() : Color.Magenta;
		}
	}
}
