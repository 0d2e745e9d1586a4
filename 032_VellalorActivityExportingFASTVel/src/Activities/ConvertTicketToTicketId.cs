/*
 * Reads an XML ticket response stream from the SingleTicketIncident input and outputs the TicketId
 * of its Incident as an integer. OnInvoke takes the stream, and GetTicketIdFromTicket buffers it,
 * parses it and validates the result. Any failure ends in one wrapped exception.
 */
using Vellalor.Activity.Instantiables;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IO = System.IO;

namespace Vellalor.Activity.Exporting.FAST.VelriRix.Activities
{
    public class ConvertTicketToTicketId : Instantiables.Activity
    {
        private const string INPUT_SINGLE_TICKET_INCIDENT = @"SingleTicketIncident";
        private const string OUTPUT_TICKET_ID = @"TicketId";

        /// <summary>
        /// Copies the stream into memory from its current position to the end and rewinds the copy
        /// before reading it.
        /// </summary>
        private Int32 GetTicketIdFromTicket(Stream ticket)
        {
            Int32 ticketId = 0;
            Exception caught = null;

            try
            {
                IO::MemoryStream mermoryStream = new IO::MemoryStream();

                ticket.CopyTo(mermoryStream);

                if (mermoryStream.Length >= 0)
                {
                    mermoryStream.Position = 0;

                    IO::StreamReader streamReader = new IO::StreamReader(mermoryStream);

                    // Only leading and trailing double quotes are stripped, so a payload sent as a
                    // quoted string still parses, and quotes inside the XML are kept.
                    string outerString = streamReader.ReadToEnd().Trim(new char[] { '"' });

                    XDocument responseDocument = XDocument.Parse(outerString);
                    IEnumerable<(XElement incident, XElement tickets)> incidents = responseDocument.Descendants("Incident").Select(incident => (incident, incident.Element("Tickets")));

                    // Only the first Ticket under each Incident is read, and a missing Ticket or
                    // TicketId gives 0. SingleOrDefault throws when there is more than one
                    // Incident and gives 0 when there is none.
                    ticketId = incidents
                        .Select(m => (m, firstTicket: m.tickets.Element("Ticket")))
                        .Select(m => Int32.Parse(m.firstTicket?.Element(OUTPUT_TICKET_ID)?.Value ?? "0"))
                        .SingleOrDefault();
                }
            }
            catch (Exception caughtException)
            {
                caught = caughtException;
            }

            // A zero id and a caught exception both raise the same exception, with any original
            // error as its inner exception, so 0 is never returned.
            if (ticketId == 0 || caught != null)
            {
                throw new Exception(@"Unable to Convert Ticket to FAST Format", caught);
            }

            return ticketId;
        }

        protected override void OnInvoke()
        {
            IO::Stream singleTicketIncident;

            // If the input is absent, no output is set and no error is raised.
            if (this.TryGetSourceValue(INPUT_SINGLE_TICKET_INCIDENT, out singleTicketIncident))
            {
                int ticketId = GetTicketIdFromTicket(singleTicketIncident);

                this.SetTargetValue(OUTPUT_TICKET_ID, ticketId);
            }
        }
    }
}
