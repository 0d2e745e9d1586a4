/*
 * A print object that is also a list of TItem children. CreateSvg takes a data-object stream and
 * bounds and yields a sequence of SVG pages.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
	#region using

	using System.Drawing;
	using System.IO;

	#endregion

	#region Class : IPrintObjectCollection<TItem>

	public interface IPrintObjectCollection<TItem> : IPrintObject, IList<TItem>
		where TItem : IPrintObject
	{
		IEnumerable<ISvgPage> CreateSvg( Stream dataObjectStream, RectangleF bounds );
	}

	#endregion
}
