using Vellalor.Activity.digiTICKET.Decoding.States;

namespace Vellalor.Activity.Common.digiTICKET.Activities.Parsing.CaptureInfos.CapturePatterns
{
    /// <summary>
    /// CapturePattern for converting State Abbreviation to the State Name
    /// </summary>
    public class StateCapturePattern : CapturePattern
    {
        /// <summary>
        /// Null when the abbreviation is not recognised.
        /// </summary>
        public override string Format(string value)
        {
            string retValue = null;
            if (StateConverter.TryConvert(value, out State o))
            {
                retValue = o.ToString();
            }
            return retValue;
        }
    }
}
