/*
 * Round-trips one checkout block through XML. WriteXml writes the three properties as child
 * elements, and reading sends each child element, by name, to the property it fills.
 */
using System;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// A block of ticket numbers the server holds for checkout: its ticket type, the numbers and
    /// the block's status.
    /// </summary>
    public class TicketCheckoutBlockInfo : IXmlConvertible
    {
        /// <summary>
        /// WriteXml and SetValueFromXml share these names, so changing one changes both the written
        /// and the accepted element name.
        /// </summary>
        private const string TICKET_TYPE_PARAMETER_ID = "TicketTypeParameterId";
        private const string TICKET_NUMBERS = "TicketNumbers";
        private const string BLOCK_STATUS_BITMASK = "BlockStatusBitmask";

        public int TicketTypeParameterId { get; set; }

        public string TicketNumbers { get; set; }

        /// <summary>
        /// Kept as the raw int read from XML; no bits are interpreted here.
        /// </summary>
        public int BlockStatusBitmask { get; set; }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            writer.AddItem(TICKET_TYPE_PARAMETER_ID, TicketTypeParameterId);
            writer.AddItem(TICKET_NUMBERS, TicketNumbers);
            writer.AddItem(BLOCK_STATUS_BITMASK, BlockStatusBitmask);
        }

        private void SetValueFromXml(XmlReader reader)
        {
            // SetValueFromXml works from reader.Name, so it expects the reader on one child
            // element per call. Matching is by name, so elements may come in any order, and a
            // property whose element is absent keeps its default (0 or null).
            switch (reader.Name)
            {
                case TICKET_TYPE_PARAMETER_ID:
                    TicketTypeParameterId = reader.ReadElementContentAsInt();
                    break;
                case TICKET_NUMBERS:
                    TicketNumbers = reader.ReadElementContentAsString();
                    break;
                case BLOCK_STATUS_BITMASK:
                    BlockStatusBitmask = reader.ReadElementContentAsInt();
                    break;
                default:
                    // An element with any other name ends the read with an exception rather than
                    // being skipped.
                    throw reader.CreateUnexpectedElementException();
            }
        }
    }
}
