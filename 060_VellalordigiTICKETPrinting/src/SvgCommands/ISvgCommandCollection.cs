/*
 * An SVG command that is itself a list of child commands and carries a Scale size.
 */
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
	#region using

	using System.Collections.Generic;
	using System.Drawing;

	#endregion

	#region Class : ISvgCommandCollection

	public interface ISvgCommandCollection : ISvgCommand, IChildOf<ISvgCommandCollection>, IList<ISvgCommand>
	{
		SizeF Scale { get; set; }
	}

	#endregion
}
