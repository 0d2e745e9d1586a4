/*
 * A section that also holds child sections, arranged according to Layout.
 */
namespace Vellalor.digiTICKET.Printing.PrintJobs
{
	#region Class : ISectionCollection

	public interface ISectionCollection : ISection, IPrintObjectCollection<ISection>
	{
		LayoutType Layout { get; set; }
	}

	#endregion
}
