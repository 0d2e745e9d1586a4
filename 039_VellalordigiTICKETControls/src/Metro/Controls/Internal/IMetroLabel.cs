/*
 * Adds Label's ellipsis, mnemonic and image list members to the themed text and image contracts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	/// <summary>Contract for a themed label.</summary>
	internal interface IMetroLabel : IMetroControl, IMetroText, IMetroImage
	{
		bool AutoEllipsis { get; set; }
		/// <summary>
		/// These image list members can be set here, although IMetroImageListItem declares them
		/// read-only.
		/// </summary>
		int ImageIndex { get; set; }
		string ImageKey { get; set; }
		ImageList ImageList { get; set; }
		bool UseMnemonic { get; set; }
	}
}
