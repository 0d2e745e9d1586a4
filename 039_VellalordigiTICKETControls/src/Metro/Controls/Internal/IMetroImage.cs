/*
 * Exposes the image a themed component shows, as a bitmap, a vector graphic, or both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.VectorGraphics;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	/// <summary>A component that shows an image.</summary>
	internal interface IMetroImage : IMetroComponent
	{
		/// <summary>
		/// CurrentImage can only be read, unlike Image and VectorGraphic, which callers set.
		/// </summary>
		Image CurrentImage { get; }
		ContentAlignment ImageAlign { get; set; }
		Image Image { get; set; }
		VectorGraphic VectorGraphic { get; set; }
	}
}
