using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System.Drawing;

	/// <summary>A Metro-style Windows Forms Component/Control that exposes positional information</summary>
	internal interface IMetroPosition
	{
		/// <inheritdoc cref="MetroClasses.StandardUserControl.Bottom"/>
		int Bottom { get; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.Bounds"/>
		Rectangle Bounds { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.Height"/>
		int Height { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.Left"/>
		int Left { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.Location"/>
		Point Location { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.Right"/>
		int Right { get; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.Size"/>
		System.Drawing.Size Size { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.Top"/>
		int Top { get; set; }

		/// <inheritdoc cref="MetroClasses.StandardUserControl.Width"/>
		int Width { get; set; }
	}
}
