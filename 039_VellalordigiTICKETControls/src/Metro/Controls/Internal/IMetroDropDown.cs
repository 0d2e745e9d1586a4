using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	/// <summary>A control with a drop-down part.</summary>
	internal interface IMetroDropDown : IMetroComponent
	{
	}
}
