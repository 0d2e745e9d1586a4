using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	/// <summary>Contract for a themed tool strip separator.</summary>
	internal interface IMetroToolStripSeparator : IMetroToolStripItem
	{
	}
}
