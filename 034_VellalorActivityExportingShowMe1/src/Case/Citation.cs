/*
 * Holds the data of one traffic citation and writes the XML elements for it.
 * CaseInformation.WriteXml calls WriteCitationXml while writing entities, and that method requests
 * the citation's ID under the 'Citation' key. WriteIncidentVehicleAssociationXml is called later
 * and looks the citation and its vehicle up by the same keys. DetectionMethod is checked against
 * the 'DetectionMethod' list and falls back to that list's default code when unset.
 */
using System;
using System.Xml;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
	public class Citation
	{
		public string UniformCitationNumber { get; set; }
		public string PostedSpeed { get; set; }
		public string ClockedSpeed { get; set; }
		public Vehicle Vehicle { get; set; }

		private string _detectionMethod;
		/// <summary>
		/// The getter returns the stored value, or if none was set it caches and returns the
		/// 'DetectionMethod' list's default code, which is null if the list has no default. The
		/// setter throws ArgumentException for codes the list rejects.
		/// </summary>
		public string DetectionMethod
		{
			get
			{
				if (this._detectionMethod == null)
				{
					ListItem tmp;
					if ((tmp = XmlFileListManager.GetDefaultItem("DetectionMethod")) != null)
						this._detectionMethod = tmp.Code;
				}
				return this._detectionMethod;
			}
			set
			{
				if (XmlFileListManager.VerifyCode("DetectionMethod", value))
					this._detectionMethod = value;
				else
					throw new ArgumentException(value + " is not a valid code for the 'DetectionMethod' list.");
			}
		}

		public bool? CMVIndicator { get; set; }
		public bool? HazardousMaterialIndicator { get; set; }
		public string AlcoholRelatedAccidentIndicator { get; set; }
		public bool? FineCollectionCenterIndicator { get; set; }
		public decimal? FCCFinesAndCosts { get; set; }
		public bool? IgnitionInterlockIndicator { get; set; }
		public bool? InConstructionZoneIndicator { get; set; }
		public bool? SignAndWorkersPresentIndicator { get; set; }
		public bool? SecondOrLaterOffenseIndicator { get; set; }
		public bool? InTravelSafeZoneIndicator { get; set; }
		public bool? BACTestRefusedIndicator { get; set; }

		/// <summary>
		/// -Optional-
		/// </summary>
		public string BACLevel { get; set; }

		/// <summary>
		/// -Optional-
		/// </summary>
		public string ActualPoundsOver { get; set; }

		/// <summary>
		/// -Optional-
		/// If no officer name is sent, do not include any lines for this section.
		/// These lines are specific to an IPublicOrSafetyOfficial reference, and the IPublicOrSafteyOfficial lines will be
		/// excluded from the Person list until this moment.
		/// </summary>
		public Officer IssuingOfficer { get; set; }

		/// <summary>
		/// Writes nothing when the citation has no vehicle. Otherwise it links this citation's
		/// 'Citation' ID to the vehicle's 'Vehicle' ID, the keys those elements were written under.
		/// </summary>
		internal virtual void WriteIncidentVehicleAssociationXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
		{
			if (this.Vehicle != null)
			{
				writer.WriteStartElement("IncidentVehicleAssociation", "http://niem.gov/niem/niem-core/2.0");
				writer.WriteStartElement("ActivityReference", "http://niem.gov/niem/niem-core/2.0");
				writer.WriteAttributeString("ref", "http://niem.gov/niem/structures/2.0", xidm.LookupID(this, "Citation"));
				writer.WriteEndElement();

				writer.WriteStartElement("ConveyanceReference", "http://niem.gov/niem/niem-core/2.0");
				writer.WriteAttributeString("ref", "http://niem.gov/niem/structures/2.0", xidm.LookupID(this.Vehicle, "Vehicle"));
				writer.WriteEndElement();

				writer.WriteEndElement();
			}
		}

		internal virtual void WriteCitationXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
		{
			//<Citation xmlns="http://niem.gov/niem/domains/jxdm/4.1" s:id="ID_14">
			//  <ActivityIdentification xmlns="http://niem.gov/niem/niem-core/2.0">
			//    <IdentificationID>87654321</IdentificationID>
			//  </ActivityIdentification>
			//  <CitationFineAmount>0.23</CitationFineAmount>
			//  <CitationIssuingOfficial>
			//    <RoleOfPersonReference xmlns="http://niem.gov/niem/niem-core/2.0" s:ref="ID_12" />
			//    <EnforcementOfficialBadgeIdentification>
			//      <IdentificationID xmlns="http://niem.gov/niem/niem-core/2.0">123</IdentificationID>
			//    </EnforcementOfficialBadgeIdentification>
			//  </CitationIssuingOfficial>
			//  <CitationSubject>
			//    <RoleOfPersonReference xmlns="http://niem.gov/niem/niem-core/2.0" s:ref="ID_9" />
			//  </CitationSubject>
			//</Citation>
			writer.WriteStartElement("Citation", "http://niem.gov/niem/domains/jxdm/4.1");
			// The ID is requested here under the 'Citation' key, and every later reference to this
			// citation uses that key.
			writer.WriteAttributeString("id", "http://niem.gov/niem/structures/2.0", xidm.AssignID(this, "Citation"));

			// ActivityIdentification
			writer.WriteStartElement("ActivityIdentification", "http://niem.gov/niem/niem-core/2.0");
			writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", this.UniformCitationNumber);
			writer.WriteEndElement(); // ActivityIdentification

			// CitationFineAmount
			if (this.FCCFinesAndCosts != null)
			{
				// Formats the fine by hand: the integer part, a dot, then the fraction digits
				// padded to at least two. For 12.5, dec is 0.5; its text '0.5' loses its first two
				// characters to give '5', which is padded to '50', giving '12.50'. An amount of 10
				// gives '10.00', and 12.345 stays '12.345' without rounding. Amounts outside the
				// Int32 range make the int cast throw OverflowException.
				decimal amt = (decimal)this.FCCFinesAndCosts;
				decimal dec = amt - (int)amt;
				string amtStr = $"{((int)amt).ToString().PadLeft(1, '0')}.{(dec == 0 ? "00" : dec.ToString().Substring(2).PadRight(2, '0'))}";
				writer.WriteElementString("CitationFineAmount", "http://niem.gov/niem/domains/jxdm/4.1", amtStr);
			}

			// CitationIssuingOfficial
			if (this.IssuingOfficer != null)
			{
				writer.WriteStartElement("CitationIssuingOfficial", "http://niem.gov/niem/domains/jxdm/4.1");
				writer.WriteStartElement("RoleOfPersonReference", "http://niem.gov/niem/niem-core/2.0");
				writer.WriteAttributeString("ref", "http://niem.gov/niem/structures/2.0", xidm.LookupID(this.IssuingOfficer, "Person"));
				writer.WriteEndElement(); // RoleOfPersonReference

				// The badge number is optional inside the officer section.
				if (!string.IsNullOrEmpty(this.IssuingOfficer.BadgeNumber))
				{
					// EnforcementOfficialBadgeIdentification
					writer.WriteStartElement("EnforcementOfficialBadgeIdentification", "http://niem.gov/niem/domains/jxdm/4.1");
					writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", this.IssuingOfficer.BadgeNumber);
					writer.WriteEndElement(); // EnforcementOfficialBadgeIdentification
				}

				writer.WriteEndElement(); // CitationIssuingOfficial
			}

			// CitationSubject
			writer.WriteStartElement("CitationSubject", "http://niem.gov/niem/domains/jxdm/4.1");
			writer.WriteStartElement("RoleOfPersonReference", "http://niem.gov/niem/niem-core/2.0");
			writer.WriteAttributeString("ref", "http://niem.gov/niem/structures/2.0", xidm.LookupID(ci.Defendant, "Person"));
			writer.WriteEndElement(); // RoleOfPersonReference
			writer.WriteEndElement(); // CitationSubject

			writer.WriteEndElement(); // Citation
		}
	}
}
