/*
 * Gives a themed component a glyph to draw and the size at which to draw it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	/// <summary>A component that draws a glyph.</summary>
	internal interface IMetroGlyphComponent : IMetroComponent
	{
		/// <summary>
		/// Which glyph the component draws.
		/// </summary>
		GlyphType Glyph { get; set; }
		Size GlyphSize { get; set; }
	}
}
