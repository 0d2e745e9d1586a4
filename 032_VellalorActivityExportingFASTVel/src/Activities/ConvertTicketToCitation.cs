/*
 * Converts one incident, supplied as an XML stream, into a Citation object for the activity's
 * output. The activity reads the stream from its input slot and passes it to the converter, which
 * buffers it, parses the XML and projects the single Incident element through a chain of LINQ
 * Select stages. Each stage adds one extracted element or string, and a final stage assembles the
 * Citation from them. Any failure in buffering, parsing or projection is caught and rethrown as
 * one wrapper exception, so the caller sees either a complete Citation or that exception.
 */
using Vellalor.Activity.Exporting.FAST.VelriRix.Objects;
using Vellalor.Activity.Instantiables;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Vellalor.Activity.Exporting.FAST.VelriRix.Activities
{
    /// <summary>
    /// Workflow activity that takes one ticket stream from its input and publishes the converted
    /// Citation to its output.
    /// </summary>
    public class ConvertTicketToCitation
        : Vellalor.Activity.Instantiables.Activity
    {
        /// <summary>
        /// Key used to look up the incoming ticket stream among the activity's source values.
        /// </summary>
        private const string INPUT_SINGLE_TICKET_INCIDENT = "SingleTicketIncident";

        /// <summary>
        /// Key under which the converted Citation is stored as a target value.
        /// </summary>
        private const string OUTPUT_CITATION = "Citation";
        
        /// <summary>
        /// Returns a non-null Citation or throws; it never returns null. Exactly one Incident
        /// element must exist. Zero incidents make SingleOrDefault yield null. More than one makes
        /// it throw. Either way the caller receives the same wrapper exception.
        /// </summary>
        private Citation GetCitationFromTicket(Stream ticket)
        {
            // Stays null unless the whole projection succeeds, so a null here after the try block
            // signals failure even when nothing threw.
            Citation result = null;

            // Holds any caught exception so it can become the inner exception of the wrapper
            // thrown below.
            Exception exception = null;

            try
            {
                // Buffering into memory gives a known Length to test and a position that can be
                // reset, whatever kind of stream the caller passed.
                MemoryStream ms = new MemoryStream();

                ticket.CopyTo(ms);

                // Inputs of four bytes or fewer skip parsing entirely. The result then stays null
                // and the method throws the wrapper with no inner exception.
                if (ms.Length > 4)
                {
                    // CopyTo leaves the position at the end of the buffer. Without this reset,
                    // ReadToEnd would return an empty string and Parse would fail.
                    ms.Position = 0;

                    var streamReader = new StreamReader(ms);

                    // Removes any leading or trailing double-quote characters so that a payload
                    // wrapped in quotes still parses as XML.
                    var xmlstring = streamReader.ReadToEnd().Trim('"');

                    XDocument xDocument = XDocument.Parse(xmlstring);
                    // Each Select wraps the previous stage's anonymous object in a new field named
                    // m and adds one value. Reaching a value therefore takes one more m for each
                    // later stage. There are 22 stages before the final lambda. Incident, added at
                    // stage 1, is reached through 22 m's. firstTicket, from stage 2, takes 21.
                    // officerFirstName, from stage 11, takes 22 - 11 + 1 = 12. Adding or removing
                    // a stage shifts every deeper path. The nested m chains below must then be
                    // recounted, or they stop compiling or point to a different value. The
                    // speedingTicket stage picks the first Ticket that has any PostedSpeed
                    // descendant, or null when none does.
                    result = (xDocument.Descendants("Incident")
                               .Select(incident => new
                               {
                                   incident,
                                   tickets = incident.Element("Tickets")
                               })
                               .Select(m => new
                               {
                                   m,
                                   firstTicket = m.tickets.Element("Ticket")
                               })
                               .Select(m => new
                               {
                                   m,
                                   speedingTicket = m.m.tickets.Elements("Ticket").Where(x => x.Descendants("PostedSpeed").Any()).FirstOrDefault()
                               })
                               .Select(m => new
                               {
                                   m,
                                   defendant = m.m.m.incident.Element("Defendant")
                               })
                               .Select(m => new
                               {
                                   m,
                                   defendantFirstName = (string)m.defendant?.Element("FirstName")
                               })
                               .Select(m => new
                               {
                                   m,
                                   defendantMiddleName = (string)m.m.defendant?.Element("MiddleName")
                               })
                               .Select(m => new
                               {
                                   m,
                                   defendantLastName = (string)m.m.m.defendant?.Element("LastName")
                               })
                               .Select(m => new
                               {
                                   m,
                                   defendantSuffixName = string.Empty
                               })
                               .Select(m => new
                               {
                                   m,
                                   defendantAddress = (XElement)m.m.m.m.m.defendant?.Element("Address")
                               })
                               .Select(m => new
                               {
                                   m,
                                   officer = (XElement)m.m.m.m.m.m.m.m.m.incident.Element("Officer")
                               })
                               .Select(m => new
                               {
                                   m,
                                   officerFirstName = (string)m.officer?.Element("FirstName")
                               })
                               .Select(m => new
                               {
                                   m,
                                   officerMiddleName = (string)m.m.officer?.Element("MiddleName")
                               })
                               .Select(m => new
                               {
                                   m,
                                   officerLastName = (string)m.m.m.officer?.Element("LastName")
                               })
                               .Select(m => new
                               {
                                   m,
                                   vehicle = (XElement)m.m.m.m.m.m.m.m.m.m.m.m.m.incident.Element("Vehicle")
                               })
                               .Select(m => new
                               {
                                   m,
                                   atOrNear = (XElement)m.m.m.m.m.m.m.m.m.m.m.m.m.m.incident.Element("AtOrNear")
                               })
                               .Select(m => new
                               {
                                   m,
                                   atOrNearNumber = (string)m.atOrNear?.Element("Number")
                               })
                               .Select(m => new
                               {
                                   m,
                                   atOrNearPreDirection = (string)m.m.atOrNear?.Element("PreDirection")
                               })
                               .Select(m => new
                               {
                                   m,
                                   atOrNearName = (string)m.m.m.atOrNear?.Element("Name")
                               })
                               .Select(m => new
                               {
                                   m,
                                   atOrNearSuffix = (string)m.m.m.m.atOrNear?.Element("Suffix")
                               })
                               .Select(m => new
                               {
                                   m,
                                   racialProfile = (XElement)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.incident.Element("RacialProfile")
                               })
                               .Select(m => new
                               {
                                   m,
                                   racialProfileSearches = (XElement)m.racialProfile?.Element("Searches")
                               })
                               .Select(m => new
                               {
                                   m,
                                   racialProfileSearch = (XElement)m.racialProfileSearches?.Element("RacialProfileSearch")
                               })
                               .Select(m =>
                               {
                                   var citation = new Citation
                                   {
                                       Information = new Information
                                       {
                                           Id = (int)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.incident.Element("IncidentId"),
                                           CitationNumber = ((string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.firstTicket.Element("CitationNumber")).Split('.')[0],
                                           CitedDateTime = (DateTime?)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.incident.Element("CreateDate"),
                                           CitedBy = string.Join(" ", new[] { m.m.m.m.m.m.m.m.m.m.m.m.officerFirstName,
                                           m.m.m.m.m.m.m.m.m.m.m.officerMiddleName,
                                           m.m.m.m.m.m.m.m.m.m.officerLastName}.Where(fi => !string.IsNullOrEmpty(fi)).ToList()),
                                           OccurenceAddress = string.Join(" ", new[] { m.m.m.m.m.m.m.atOrNearNumber,
                                           m.m.m.m.m.m.atOrNearPreDirection,
                                           m.m.m.m.m.atOrNearName,
                                           m.m.m.m.atOrNearSuffix}.Where(fj => !string.IsNullOrEmpty(fj)).ToList()),
                                           IsVehicleSearched = bool.Parse((string)m.racialProfileSearch?.Element("IsConducted") ?? "false"),
                                           InitialDivision = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.incident.Element("Group")?.Element("Name"),
                                           CitedByBadgeNumber = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.officer.Element("BadgeNumber"),
                                           IsHazardousMaterial = bool.Parse((string)m.m.m.m.m.m.m.m.m.vehicle?.Element("HazMatPlacard") ?? "false"),
                                           IsCommercialVehicle = bool.Parse((string)m.m.m.m.m.m.m.m.m.vehicle?.Element("IsCommercial") ?? "false"),
                                           OccurenceCity = "Dravarex",
                                           OccurenceState = "Texas",
                                           IsParkingViolation = bool.Parse((string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.firstTicket.Element("IsParking") ?? "false"),
                                           CourtInformation = new Courtinformation
                                           {
                                               CourtDate = (DateTime?)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.firstTicket.Element("CourtDate")
                                           },
                                           CustomFields = new[] {
                                               new Customfield
                                               {
                                                    // Custom field values are the raw element text, so a
                                                    // missing element leaves the Value null instead of
                                                    // dropping the field. The three speed-related fields
                                                    // are null whenever no ticket carries a PostedSpeed.
                                                    Label="Construction Zone",
                                                    Value=(string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.firstTicket.Element("IsConstruction"),
                                               },
                                               new Customfield
                                               {
                                                   Label="Workers Present",
                                                   Value=(string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.firstTicket.Element("IsWorkerPresent"),
                                               },
                                               new Customfield
                                               {
                                                   Label="Speed Limit",
                                                   Value=(string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.speedingTicket?.Element("PostedSpeed"),
                                               },
                                               new Customfield
                                               {
                                                   Label="Alleged Speed",
                                                   Value=(string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.speedingTicket?.Element("ActualSpeed"),
                                               },
                                               new Customfield
                                               {
                                                   Label="School Zone",
                                                   Value=(string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.speedingTicket?.Element("IsSchoolZone"),
                                               }
                                           }
                                       },
                                       Charges = m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.tickets.Elements("Ticket")
                                           .Select(x =>
                                           new Charge
                                           {
                                               IsWarning = (bool)x.Element("IsWarning"),
                                               StateCode = ((string)x.Element("Ordinance")?.Element("ExternalId")).Split('|')[1],
                                               Number = (string)x.Element("Ordinance")?.Element("Name_en"),
                                               Description = (string)x.Element("Ordinance")?.Element("OtherDescription_en")
                                           }).ToArray(),
                                       VehicleView = new Vehicleview
                                       {
                                           PlateNumber = (string)m.m.m.m.m.m.m.m.m.vehicle?.Element("TagData"),
                                           PlateYear = (string)m.m.m.m.m.m.m.m.m.vehicle?.Element("TagYear"),
                                           PlateState = (string)m.m.m.m.m.m.m.m.m.vehicle?.Element("TagState")?.Element("Text_en"),
                                           Color1 = (string)m.m.m.m.m.m.m.m.m.vehicle?.Element("VehicleColor")?.Element("Text_en"),
                                           Color2 = string.Empty,
                                           Make = (string)m.m.m.m.m.m.m.m.m.vehicle?.Element("Make"),
                                           Model = (string)m.m.m.m.m.m.m.m.m.vehicle?.Element("Model"),
                                           Year = (int?)m.m.m.m.m.m.m.m.m.vehicle?.Element("ModelYear"),
                                           Vin = (string)m.m.m.m.m.m.m.m.m.vehicle?.Element("VIN"),
                                           Style = (string)m.m.m.m.m.m.m.m.m.vehicle?.Element("VehicleType")?.Element("Text_en"),
                                           Owners = new Owner[] { }
                                       },
                                       CitedPerson = new Citedperson
                                       {
                                           First = m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantFirstName,
                                           Middle = m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantMiddleName,
                                           Last = m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantLastName,
                                           Suffix = m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantSuffixName,
                                           FullName = string.Join(" ", new[] { m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantFirstName,
                                           m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantMiddleName,
                                           m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantLastName,
                                           m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantSuffixName }.Where(fl => !string.IsNullOrEmpty(fl)).ToList()),
                                           DateOfBirth = (DateTime?)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("DateOfBirth"),
                                           Height = int.Parse((string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("Height") ?? "0"),
                                           Weight = int.Parse((string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("Weight") ?? "0"),
                                           OperatorLicense = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("DLNumber"),
                                           IsOperatorLicenseCommercial = (bool)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("IsCDL"),
                                           HomePhone = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("PrimaryPhoneNumber"),
                                           CellPhone = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("PrimaryPhoneNumber"),
                                           City = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantAddress?.Element("City"),
                                           State = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantAddress?.Element("State")?.Element("Text_en"),
                                           PostalCode = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantAddress?.Element("ZipCode"),
                                           StreetAddress = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendantAddress?.Element("Line1"),
                                           HairColor = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("HairColor")?.Element("Text_en"),
                                           EyeColor = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("EyeColor")?.Element("Text_en"),
                                           OperatorLicenseState = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("DLState")?.Element("Text_en"),
                                           OperatorLicenseType = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("DLClass"),
                                           Sex = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("Gender")?.Element("Text_en"),
                                           Race = (string)m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.m.defendant?.Element("Race")?.Element("Text_en")
                                       }
                                   };

                                   // A non-null return here is what the null check after the try
                                   // block treats as success.
                                   return citation;
                               })).SingleOrDefault();

                }
            }
            catch (Exception e)
            {
                // Catching every exception here lets the method report all conversion failures
                // through the single wrapper below.
                exception = e;
            }

            // Covers both an exception thrown inside the try block and the cases that give no
            // result without throwing: a short input or no Incident element.
            if (result == null || exception != null)
            {
                // The original failure, if any, is kept as InnerException for diagnosis. It is
                // null when the input was too short or had no incident.
                throw new Exception("Unable to Convert Ticket to FAST Format", exception);
            }

            return result;
        }

        /// <summary>
        /// Runs the conversion only when the input slot holds a stream. With no input, no output
        /// value is set. Conversion failures propagate out of this method rather than being
        /// swallowed.
        /// </summary>
        protected override void OnInvoke()
        {
            if (this.TryGetSourceValue(INPUT_SINGLE_TICKET_INCIDENT, out Stream ticket))
            {
                // Throws the wrapper exception on any failure, so SetTargetValue is reached only
                // with a fully built Citation.
                var citation = GetCitationFromTicket(ticket);

                this.SetTargetValue(OUTPUT_CITATION, citation);
            }
        }
    }
}
