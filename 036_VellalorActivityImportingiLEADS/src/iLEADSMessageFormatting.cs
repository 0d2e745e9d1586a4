/*
 * Decodes the byte-array input as UTF-8 XML and writes the text of each INFRESP element, in
 * document order, as a string-array output. A missing or empty input, or a message with no INFRESP
 * element, leaves the output unset.
 */
using Vellalor.Activity.Instantiables;
using System.Linq;
using System.Text;
using System.Xml;

namespace Vellalor.Activity.Importing.iLEADS
{
    public class ILEADSMessageFormatting : Instantiables.Activity
    {
        private const string INPUT_MESSAGE_TO_FORMAT = "MessageToFormat";
        private const string OUPUT_FORMATTED_MESSAGE = "FormatedMessage";

        protected override void OnInvoke()
        {
            byte[] messageToFormatValue;

            if (this.TryGetSourceValue<byte[]>(INPUT_MESSAGE_TO_FORMAT, out messageToFormatValue))
            {
                if (messageToFormatValue.Length > 0)
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver set, external DTDs and entities referenced by the message
                    // are not fetched while loading.
                    doc.XmlResolver = null;

                    string convertValue = Encoding.UTF8.GetString(messageToFormatValue);

                    if (!string.IsNullOrEmpty(convertValue))
                    {
                        // Malformed XML throws here, and this method does not catch it.
                        doc.LoadXml(convertValue);

                        // This matches INFRESP elements at any depth. A nested one is listed after
                        // its parent, and the parent's InnerText also contains the child's text.
                        XmlNodeList nodes = doc.GetElementsByTagName("INFRESP");

                        string[] results = new string[nodes.Count];

                        for (int i = 0; i < results.Length; i++)
                        {
                            results[i] = nodes[i].InnerText;
                        }

                        if (results.Any())
                        {
                            // This is skipped when no INFRESP was found, so the output is never
                            // set to an empty array.
                            this.SetTargetValue(OUPUT_FORMATTED_MESSAGE, results);
                        }
                    }
                }
            }
        }
    }
}
