/*
 * Describes a print job: a list of page collections tied to an XML-convertible data object. Add
 * and Insert take single pages, and CreateSvg renders SVG pages within the given page bounds. The
 * generic form narrows DataObject to a concrete type.
 */
using System.Collections.Generic;
using System.Drawing;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
	#region using

	#region Class : IPrintJob

	public interface IPrintJob : IPrintObjectCollection<IPageCollection>, IChildOf<IXmlConvertiblePrint>
	{
		IXmlConvertiblePrint DataObject { get; }

		string Module { get; set; }

		void Add( IPage item );

		IEnumerable<ISvgPage> CreateSvg( RectangleF pageBounds );

		void Insert( int index, IPage item );
	}

	#endregion


	public interface IPrintJob<T> : IPrintJob
		where T : IXmlConvertiblePrint
	{
		new T DataObject { get; }
	}

	#endregion
}
