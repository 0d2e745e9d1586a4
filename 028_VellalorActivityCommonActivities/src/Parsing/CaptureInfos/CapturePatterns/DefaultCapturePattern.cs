/*
 * Trims leading and trailing whitespace from every captured value, and marks the given pattern as
 * not allowing empty captures.
 */
namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns
{
    internal class DefaultCapturePattern : CapturePattern
    {
        #region Public Constructors

        public DefaultCapturePattern(string pattern)
        {
            this.Pattern = pattern;
            this.AllowsEmpty = false;
        }

        #endregion

        #region Public Methods

        public override string Format(string value)
        {
            // Calling Trim on a null value throws a NullReferenceException, so callers must pass a
            // non-null value.
            return value.Trim();
        }

        #endregion
    }
}
