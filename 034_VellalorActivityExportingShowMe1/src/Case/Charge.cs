/*
 * Holds one charge's data with no behavior of its own; CaseInformation.WriteXml reads its Citation
 * to collect officers and vehicles and to link the charge with that citation.
 */
using System;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
	public class Charge
	{
		public string ViolationNumber { get; set; }
		public string MissouriUniformChargeCode { get; set; }
		public string FederalNcicNumber { get; set; }
		public string ChargeDescription { get; set; }
		public DateTime? ViolationDate { get; set; }
		public Charge InTheAlternateOf { get; set; }
		public string ChargeEnhancementText { get; set; }
		public bool? DomesticViolenceIndicator { get; set; }
		public string DomesticViolenceForceElement { get; set; }
		public Citation Citation { get; set; }
	}
}
