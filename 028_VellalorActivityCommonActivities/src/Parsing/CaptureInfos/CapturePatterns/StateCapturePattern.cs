/*
 * Turns captured text into the name of a recognised State, or into null when StateConverter cannot
 * convert the text.
 */
namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns
{
    using Vellalor.digiTICKET.Decoding.States;

    public class StateCapturePattern : CapturePattern
    {
        #region Public Methods

        public override string Format(string value)
        {
            // Stays null unless TryConvert succeeds, so unrecognised state text comes back as
            // null.
            string str = null;

            State state = default(State);
            if (StateConverter.TryConvert(value, ref state))
            {
                str = state.ToString();
            }

            return str;
        }

        #endregion
    }
}
