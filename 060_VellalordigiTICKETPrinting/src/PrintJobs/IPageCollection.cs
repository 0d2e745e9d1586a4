using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
	/// <summary>
	/// A group of pages in a print job.
	/// </summary>
	public interface IPageCollection : IPrintObjectCollection<IPage>, IChildOf<IPrintJob>
	{
	}
}
