/*
 * Band style for an inserted header row or column: it holds a fixed orientation, a value and the
 * index of the layout band that owns it, which later decides leading or trailing placement.
 */
using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.Table
{
	internal class TableLayoutHeaderBandStyle : TableLayoutBandStyle
	{
		private System.Windows.Forms.Orientation _Orientation;

		internal override System.Windows.Forms.Orientation Orientation
		{
			get { return _Orientation; }
		}

		protected override string ValueName
		{
			get
			{
				return "Value";
			}
		}

		/// <summary>
		/// Position of the owning band before any header bands were inserted.
		/// </summary>
		public int OriginalBandStyleIndex { get; private set; }

		public TableLayoutHeaderBandStyle(System.Windows.Forms.Orientation orientation, int originalBandStyleIndex, VariableLength value)
		{
			_Orientation = orientation;
			OriginalBandStyleIndex = originalBandStyleIndex;
			Value = value;
		}
	}
}
