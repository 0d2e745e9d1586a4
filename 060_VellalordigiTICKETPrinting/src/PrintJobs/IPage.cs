using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
	/// <summary>
	/// A page of a print job: a section that holds the sections laid out on it.
	/// </summary>
	public interface IPage : ISection, IList<ISection>, IChildOf<IPageCollection>
	{
	}
}
