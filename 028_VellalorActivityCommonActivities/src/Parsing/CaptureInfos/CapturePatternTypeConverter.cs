/*
 * Turns plain text into a capture pattern by wrapping the whole string in a DefaultCapturePattern,
 * and the shared Default instance can be reused.
 */
using System;
using Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos
{
    internal class CapturePatternTypeConverter : ContentMayBeSerializedTypeConverter<CapturePattern>
    {
        public static readonly CapturePatternTypeConverter Default = new CapturePatternTypeConverter();

        protected override bool TryConvertText(String value, out CapturePattern result)
        {
            // Any string is accepted as it is, so text conversion never reports failure.
            result = new DefaultCapturePattern(value);
            return true;
        }
    }
}
