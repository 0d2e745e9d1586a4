using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	/// <summary>An item of an image list drawn by the themed renderer.</summary>
	internal interface IMetroImageListItem : IMetroComponent
	{
		ContentAlignment Alignment { get; set; }
		int ImageIndex { get; }
		string ImageKey { get; }
		ImageList ImageList { get; }
	}
}
