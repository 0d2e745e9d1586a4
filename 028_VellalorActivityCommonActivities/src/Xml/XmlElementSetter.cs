/*
 * Reads XML bytes from the InputData source and sets the text of every element named by
 * Def.ElementToChange to a value built from Def.ElementValue. The saved document is then stored as
 * OutputData. Placeholders in the value are filled from the current time and a one-based counter
 * for each matching element. An error while editing or saving completes the activity with that
 * exception, while missing input throws.
 */
using System;
using System.IO;
using Vellalor.digiTICKET.Utilities.Activity;
using System.Xml;

namespace Vellalor.Activity.Common.Activities.Xml
{
    public class XmlElementSetter : Activity<XmlElementSetterDef>
    {
	    public XmlElementSetter(XmlElementSetterDef activityDef)
			: base(activityDef)
        {
        }

		protected override void  OnInvoke()
        {
            byte[] inputBytes;
            if (TryGetSourceValue("InputData", out inputBytes))
            {
                var outputMemStream = new MemoryStream();
                var doc = new XmlDocument();
                // A null resolver keeps the loader from fetching external resources, such as DTDs,
                // that the input refers to.
                doc.XmlResolver = null;

                using (var ms = new MemoryStream(inputBytes))
                {
                    // This is set before Load because whitespace is only kept if the flag is on
                    // while parsing.
                    doc.PreserveWhitespace = true;
                    doc.Load(ms);
                    // The // prefix matches the element at any depth. Load and this select sit
                    // outside the try, so a parse or XPath error propagates instead of completing
                    // with the exception.
                    var nodesToModify = doc.SelectNodes("//" + Def.ElementToChange);
                    try
                    {
                        if (nodesToModify != null)
                        {
                            for (int i = 0; i < nodesToModify.Count; i++)
                            {
                                if (Def.Append)
                                {
                                    // Append keeps the existing text: with mask Item{Counter}, a
                                    // second match holding A becomes AItem2.
                                    nodesToModify[i].InnerText = nodesToModify[i].InnerText + FormatString(Def.ElementValue, i + 1);                                    
                                }
                                else
                                {
                                    nodesToModify[i].InnerText = FormatString(Def.ElementValue, i + 1);                                   
                                }
                            }
                        }
                        // UTF8Encoding(false) writes no byte order mark, and disposing the writer
                        // before ToArray flushes all output into the stream.
                        using (var writer = new XmlTextWriter(outputMemStream, new System.Text.UTF8Encoding(false)))
                        {
                            doc.Save(writer);                           
                        }
                        AddXmlToRepository(outputMemStream.ToArray());
                    }
                    catch (Exception ex)
                    {
                        OnCompleted(ex);
                        return;
                    }                    
                }
            }
            else
            {
                // Reached when no InputData value is found; this is thrown rather than passed to
                // OnCompleted.
                throw new Exception(String.Format("File Is Empty"));
            }
            // Reached only on success, since the catch returns early, so completion is signalled
            // once.
            OnCompleted();
		}

        /// <summary>
        /// Each placeholder gets a zero-padded part of one DateTime.Now reading, so all parts
        /// agree: at 09:05:03.042, {Hour}{Minute} becomes 0905. Tokens match case-sensitively and
        /// must be spelled exactly as shown.
        /// </summary>
        static string FormatString(string valueMask, int counterValue)
        {
            var newWhitespace = valueMask;
            DateTime scanTime = DateTime.Now;
            newWhitespace = newWhitespace.Replace("{Month}", scanTime.ToString("MM"));
            newWhitespace = newWhitespace.Replace("{Day}", scanTime.ToString("dd"));
            newWhitespace = newWhitespace.Replace("{Year}", scanTime.ToString("yyyy"));
            newWhitespace = newWhitespace.Replace("{Hour}", scanTime.ToString("HH"));
            newWhitespace = newWhitespace.Replace("{Minute}", scanTime.ToString("mm"));
            newWhitespace = newWhitespace.Replace("{Second}", scanTime.ToString("ss"));
            newWhitespace = newWhitespace.Replace("{Milisecond}", scanTime.ToString("fff"));
            newWhitespace = newWhitespace.Replace("{Counter}", counterValue.ToString());
            return newWhitespace;
        }

        string FormatString(string valueMask)
        {
            // With a counter of 0, {Counter} becomes 0.
            return FormatString(valueMask, 0);
        }

	    void AddXmlToRepository(byte[] strippedXml)
	    {
	        SetTargetValue("OutputData", strippedXml);
	    }
	}
}
