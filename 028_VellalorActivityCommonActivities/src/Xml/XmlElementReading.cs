/*
 * Parses the "InputData" bytes as XML and finds every element matching the XPath "//" plus
 * ElementToRead, at any depth. Each element's inner text goes through the OutputFormat mask, which
 * fills in date, counter and value tokens. The results are joined with Separator, and the joined
 * string is stored as "OutputData". OnlyFirstInstnance limits the output to the first match.
 * Missing input raises an exception.
 */
namespace Vellalor.Activity.Common.Activities.Xml
{
    using System;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Read Values From XML Element
    /// </summary>
    public class XmlElementReading : Activity<XmlElementReadingDef>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlElementReading"/> class.
        /// </summary>
        /// <param name="activityDef">
        /// The activity definition.
        /// </param>
        public XmlElementReading(XmlElementReadingDef activityDef)
            : base(activityDef)
        {
        }

        #endregion

        #region Methods

        protected override void OnInvoke()
        {
            // Starts empty, so when no element matches, an empty string is stored as the output.
            string outputData = "";

            byte[] inputData;
            if (this.TryGetSourceValue("InputData", out inputData))
            {
                var document = new XmlDocument();
                // With no resolver, loading does not fetch external resources such as DTDs or
                // external entities.
                document.XmlResolver = null;
                using (var memoryStream = new MemoryStream(inputData))
                {
                    // Whitespace is kept, so InnerText includes the spaces and line breaks from
                    // the source.
                    document.PreserveWhitespace = true;
                    // Malformed XML throws here, outside the try below, so it is not reported
                    // through OnCompleted(ex).
                    document.Load(memoryStream);

                    // ElementToRead is joined into the XPath as it stands; for example, "Name"
                    // matches every Name element at any depth.
                    XmlNodeList elements = document.SelectNodes(@"//" + this.Def.ElementToRead);
                    try
                    {
                        if (elements != null)
                        {
                            // Math.Min gives 0 when nothing matched and 1 otherwise; for example,
                            // 3 matches with OnlyFirstInstnance set give 1.
                            int max = this.Def.OnlyFirstInstnance ? Math.Min(1, elements.Count) : elements.Count;
                            for (int index = 0; index < max; index++)
                            {
                                // The separator goes only between values; for example, "a" and "b"
                                // with "," give "a,b".
                                if (index > 0)
                                {
                                    outputData += this.Def.Separator;
                                }

                                // The counter is 1-based, so the first match fills {Counter} with
                                // 1.
                                outputData += FormatString(elements[index].InnerText, this.Def.OutputFormat, index + 1);
                            }
                        }

                        this.AddToRepository(outputData);
                    }
                    catch (Exception ex)
                    {
                        this.OnCompleted(ex);
                        return;
                    }
                }
            }
            else
            {
                // Raised when no "InputData" source value is available.
                throw new Exception(string.Format("File Is Empty"));
            }

            this.OnCompleted();
        }

        /// <summary>
        /// Fills the case-sensitive tokens {Month}, {Day}, {Year}, {Hour}, {Minute}, {Second},
        /// {Milisecond}, {Counter} and {Value} in the mask. The mask "{Counter}: {Value}" with
        /// counter 2 and value "x" gives "2: x".
        /// </summary>
        private static string FormatString(string value, string valueMask, int counterValue)
        {
            // Local time is read once, so all date tokens in one result come from the same moment.
            DateTime currentDate = DateTime.Now;
            
            string formattedString =
                valueMask.Replace("{Month}", currentDate.ToString("MM"))
                         .Replace("{Day}", currentDate.ToString("dd"))
                         .Replace("{Year}", currentDate.ToString("yyyy"))
                         .Replace("{Hour}", currentDate.ToString("HH"))
                         .Replace("{Minute}", currentDate.ToString("mm"))
                         .Replace("{Second}", currentDate.ToString("ss"))
                         .Replace("{Milisecond}", currentDate.ToString("fff"))
                         .Replace("{Counter}", counterValue.ToString())
                         .Replace("{Value}", value);

            return formattedString;
        }

        private string FormatString(string value, string valueMask)
        {
            // Formats with a counter of 0.
            return FormatString(value, valueMask, 0);
        }

        private void AddToRepository(string value)
        {
            this.SetTargetValue("OutputData", value);
        }

        #endregion
    }
}
