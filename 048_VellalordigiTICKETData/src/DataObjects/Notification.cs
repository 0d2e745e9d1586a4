using System.Linq;
using Vellalor.digiTICKET.Utilities.Xml;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataObjects
{
    /// <summary>
    /// Notification
    /// </summary>
    public sealed class Notification : IXmlConvertible
    {
        #region Constants

        /// <summary>
        /// Notification ID
        /// </summary>
        private const string NOTIFICATION_ID = "NotificationId";

        /// <summary>
        /// Message Format
        /// </summary>
        private const string MESSAAGE_FORMAT = "MessageFormat";

        /// <summary>
        /// Message Text
        /// </summary>
        private const string MESSAGE_TEXT = "MessageText";

        #endregion

        #region Accessors

        /// <summary>
        /// Gets or sets the notification id.
        /// </summary>
        /// <value>The notification id.</value>
        public int NotificationId { get; private set; }

        /// <summary>
        /// Gets or sets the message format.
        /// </summary>
        /// <value>The message format.</value>
        public string MessageFormat { get; private set; }

        /// <summary>
        /// Gets or sets the message text.
        /// </summary>
        /// <value>The message text.</value>
        public string MessageText { get; private set; }

        #endregion

        #region IXmlConvertible Interface Implementations

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            // These three element names must match the cases in SetValueFromXml, or the
            // notification cannot be read back.
            writer.AddItem(NOTIFICATION_ID, this.NotificationId);
            writer.AddItem(MESSAAGE_FORMAT, this.MessageFormat);
            writer.AddItem(MESSAGE_TEXT, this.MessageText);
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            // delegate the reading of the notification object
            reader.ReadXml(SetValueFromXml);
        }

        /// <summary>
        /// Sets the value from XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void SetValueFromXml([NotNull]XmlReader reader)
        {
            // Each element is matched by name, so order does not matter; an element that is
            // missing leaves its property at the default, 0 or null.
            switch (reader.Name)
            {
                case NOTIFICATION_ID:
                    this.NotificationId = reader.ReadElementContentAsInt();
                    break;

                case MESSAAGE_FORMAT:
                    this.MessageFormat = reader.ReadElementContentAsString();
                    break;

                case MESSAGE_TEXT:
                    this.MessageText = reader.ReadElementContentAsString();
                    break;

                // Unknown elements fail the load instead of being skipped silently.
                default:
                    // throw an exception in the case of an unexpected element
                    throw reader.CreateUnexpectedElementException();
            }
        }

        #endregion
    }
}
