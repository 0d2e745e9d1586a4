/*
 * Decodes the reply with the given encoding, strips NUL characters and splits it into non-empty
 * lines. Only lines that start with one of the three prefixes are kept. Each kept line loses its
 * prefix, then the options are applied: trimming, sentinel insertion and sentinel checks. A single
 * track failing a check rejects the whole reply. The kept tracks are joined with CRLF and encoded
 * back with the same encoding.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Vellalor.digiTICKET.Controls.Hardware.Scanning
{
    /// <summary>
    /// Turns a card reader's reply, one "T1:…", "T2:…", "T3:…" line per track, into the track data
    /// alone, one track a line. A track must hold its start (% or ;) and end (?) sentinels unless
    /// the options drop those checks.
    /// </summary>
    public static class MagStripeDataNormalizer
    {
        public static bool TryRemoveTrackPrfixes(byte[] value, string track1Prefix, string track2Prefix, string track3Prefix, FormatTracksOptions options, Encoding encoding, out byte[] result)
        {
            result = null;
            if (value == null)
            {
                return false;
            }

            var prefixes = new[] { track1Prefix, track2Prefix, track3Prefix };
            var tracks = new List<string>();
            foreach (var line in encoding.GetString(value).Replace("\0", string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Prefixes are tried in track order and the first match wins; a null or empty
                // prefix never matches, so that track is ignored. With prefixes "T" and "T2:", the
                // line "T2:;12?" counts as track 1.
                var prefixIndex = Array.FindIndex(prefixes, x => !string.IsNullOrEmpty(x) && line.StartsWith(x, StringComparison.Ordinal));
                if (prefixIndex < 0)
                {
                    continue;
                }

                var track = line.Substring(prefixes[prefixIndex].Length);
                // Trimming happens before the length check, so a track of only spaces is dropped.
                if ((options & FormatTracksOptions.TrimEnd) != 0)
                {
                    track = track.TrimEnd();
                }

                if (track.Length == 0)
                {
                    continue;
                }

                // Track 1 starts with '%', tracks 2 and 3 with ';'. With InsertSentinel, track-2
                // text "123" becomes ";123?".
                var startSentinel = prefixIndex == 0 ? '%' : ';';
                if ((options & FormatTracksOptions.InsertSentinel) != 0)
                {
                    if (track[0] != startSentinel)
                    {
                        track = startSentinel + track;
                    }
                    if (track[track.Length - 1] != '?')
                    {
                        track += "?";
                    }
                }

                // These checks run after insertion, so with InsertSentinel they always pass.
                if ((options & FormatTracksOptions.RemoveSsSfCharacterValidation) == 0 && track[0] != startSentinel)
                {
                    return false;
                }

                if ((options & FormatTracksOptions.RemovedEndSentinelValidation) == 0 && track[track.Length - 1] != '?')
                {
                    return false;
                }

                tracks.Add(track);
            }

            // When every line was skipped, result stays null and the method returns false.
            if (tracks.Count > 0)
            {
                result = encoding.GetBytes(string.Join("\r\n", tracks));
            }
            return result != null;
        }
    }
}
