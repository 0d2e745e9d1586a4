namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.TypeConverters
{
	/// <summary>
	/// The parent/guardian data points, each its place in the pipe-separated
	/// Defendant.ParentAdditionalInfo. Height is one point, in inches.
	/// </summary>
	public enum PgDataPointEnum
	{
		Race,
		Height,
		EyeColor,
		DLNumber,
		DLState,
		DLClass,
	}
}
