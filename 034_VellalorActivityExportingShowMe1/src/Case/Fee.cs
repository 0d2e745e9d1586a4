using System.Xml;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
	public class Fee
	{
		public decimal Amount { get; set; }

		/// <summary>
		/// Writes one Fee element with its own ID. Each fee object is written once, because
		/// AssignID is keyed on the instance.
		/// </summary>
		internal void WriteFeeXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
		{
			// Writes the amount with at least two decimals.
			// i.e. $10 will return as 10.00, $10.4 will return as 10.40, and $10.25 will return 10.25
			decimal amt = this.Amount;
			// Takes the fractional part to pad the cents. For example, 10.4 gives 0.4, then "4",
			// then "40", so the result is "10.40".
			decimal dec = amt - (int)amt;
			string amtStr = $"{((int)amt).ToString().PadLeft(1, '0')}.{(dec == 0 ? "00" : dec.ToString().Substring(2).PadRight(2, '0'))}";

			//<Fee xmlns="http://niem.gov/niem/niem-core/2.0" s:id="ID_15">
			// <ObligationDueAmount>0.23</ObligationDueAmount>
			// </Fee>
			writer.WriteStartElement("Fee", "http://niem.gov/niem/niem-core/2.0");
			writer.WriteAttributeString("id", "http://niem.gov/niem/structures/2.0", xidm.AssignID(this, "Fee"));
			writer.WriteElementString("ObligationDueAmount", "http://niem.gov/niem/niem-core/2.0", amtStr);
			writer.WriteEndElement();
		}

		public Fee()
		{

		}
	}
}
