/*
 * Rearranges a captured person or owner name into the layout chosen by the configured Format
 * element, then passes the text to NameDecoder and returns the decoded name's string form. The
 * format cases reshape the raw text with splits and inserts, mostly by placing a comma after the
 * last name and moving a suffix next to it. Several cases overwrite _CustomFormat and call Format
 * recursively. The finally block puts back the format saved at entry, so each call leaves the
 * configured value as it found it. An exception during reshaping is logged, and the text, in
 * whatever state it reached, still goes to the decoder.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using Vellalor.Activity.digiTICKET.Decoding.Name;

namespace Vellalor.Activity.Common.digiTICKET.Activities.Parsing.CaptureInfos.CapturePatterns
{
    public class NameCapturePattern : CapturePattern
    {
        /// <summary>
        /// Except for FORMAT, which is the XML element name, each constant's text is a value the
        /// Format element may hold. The switch compares with exact, case-sensitive equality, and
        /// text matching no constant leaves the value unreshaped.
        /// </summary>
        const string FML = "FML";
        const string FORMAT = "Format";
        const string LCommaFirstCommaM_NO_SPACE = "LCommFCommaM_NoSpace";
        const string LCommaFirstSpaceM = "LCommaFirstSpaceM";
        const string LCommaSpaceFirstSpaceM = "LCommaSpaceFirstSpaceM";
        const string LFM_NO_COMMA = "LFMNoComma";
        const string LFM_OptAmpersand = "LFM_OptAmpersand";
        const string LFM_OptSuffix = "LFM_OptSuffix";
        const string LFM_STRIP_MULTI_OWNER_OP_SUFFIX = "LFM_OpSuffix_StripMultiOwner";
        const string MPS_NAME_MO = "MPSNameMO";
        const string STRIP_MULTI_OWNER = "StripMultiOwner";

        /// <summary>
        /// Stays null until a Format element is read. While it is null the value goes straight to
        /// the decoder.
        /// </summary>
        string _CustomFormat = null;

        public NameCapturePattern()
        {
            Pattern = null;
        }

        public override string Format(string value)
        {
            string ret = null;
            // Saved so the finally block can restore it after a recursive branch has overwritten
            // the field.
            string format = _CustomFormat;
            try
            {
                if (_CustomFormat != null)
                {
                    switch (_CustomFormat)
                    {
                        case LFM_NO_COMMA:
                            {
                                // "SMITH JOHN A" has a second word with no suffix, so the comma
                                // goes at the first space: "SMITH, JOHN A". In "SMITH JR JOHN" the
                                // second word is a suffix, so the comma goes at the second space:
                                // "SMITH JR, JOHN". A single word has no element 1, so this throws
                                // and the catch leaves the value unchanged.
                                int index = HasSuffix(value.Split(' ')[1]) ?
                                    IndexOfSecond(value, " ") :
                                    value.IndexOf(' ');
                                value = value.Insert(index, ",");
                                break;
                            }

                        case LCommaFirstCommaM_NO_SPACE:
                            {
                                string[] parts = value.Split(',');
                                // "SMITH,JOHN,A" becomes "SMITH, JOHN A". With four or more pieces
                                // only the first two are kept. With one piece indexing throws and
                                // is caught.
                                value = $"{parts[0]}, {parts[1]}";
                                if (parts.Length == 3)
                                {
                                    value += $" {parts[2]}";
                                }
                                break;
                            }

                        case LCommaFirstSpaceM:
                            {
                                // Empty entries from adjacent separators are dropped, so "SMITH,
                                // JOHN A" and "SMITH,JOHN A" both split to SMITH, JOHN, A.
                                string[] parts = value.Split(',', ' ').Where(x => x != "").ToArray();
                                value = $"{parts[0]}, {parts[1]}";
                                if (parts.Length == 3)
                                {
                                    value += $" {parts[2]}";
                                }
                                break;
                            }

                        // The text reaches the decoder exactly as captured.
                        case LCommaSpaceFirstSpaceM:
                            break;

                        case STRIP_MULTI_OWNER:
                            // The test is greater than zero, so a "--" at the very start is not
                            // stripped. "SMITH JOHN--DOE JANE" becomes "SMITH JOHN", then "SMITH,
                            // JOHN" through the same comma rule as LFM_NO_COMMA.
                            if (value.IndexOf("--") > 0)
                            {
                                value = value.Substring(0, value.IndexOf("--"));
                            }
                            {
                                int index = HasSuffix(value.Split(' ')[1]) ?
                                    IndexOfSecond(value, " ") :
                                    value.IndexOf(' ');
                                value = value.Insert(index, ",");
                            }
                            break;

                        case FML:
                            {
                                // Moves the last word to the front: "JOHN A SMITH" becomes "SMITH,
                                // JOHN A" and "JOHN SMITH" becomes "SMITH, JOHN". With four or
                                // more words the extra middle words are dropped.
                                string[] parts = value.Split(' ');
                                value = $"{parts.Last()}, {parts.First()}";
                                if (parts.Length == 3)
                                {
                                    value += $" {parts[1]}";
                                }
                                break;
                            }

                        case LFM_OptAmpersand:
                            {
                                // The split is on the literal text "&amp;", not on a bare
                                // ampersand.
                                value = value.Split(new string[] { "&amp;" }, StringSplitOptions.None)[0].Trim();
                                value = String.Join(" ", new string[] { value });
                                // This changes the configured format for the recursive call only;
                                // it is restored afterwards.
                                _CustomFormat = LFM_OptSuffix;
                                // The recursive call returns the decoder's string, not the
                                // reshaped text. Here value is therefore already decoded and is
                                // decoded again at the end of this call, and a null from the inner
                                // decode becomes the input to the outer decode. The same holds for
                                // every recursive branch below.
                                value = Format(value);
                                break;
                            }

                        case LFM_OptSuffix:
                            {
                                string[] parts = value.Split(' ');
                                int length = parts.Length;
                                // "SMITH, JOHN JR" is 14 characters, so i is 5 and endIndex is 12.
                                // Remove leaves "SMITH, JOHN ", and the insert at 5 gives "SMITH
                                // JR, JOHN ". Without a comma i is -1, Insert throws, and the
                                // catch keeps the earlier text.
                                if (HasSuffix(parts[length - 1]))
                                {
                                    string suffix = parts[length - 1];
                                    int i = value.IndexOf(',');
                                    int endIndex = value.Length - suffix.Length;
                                    value = value.Remove(endIndex)
                                        .Insert(i, $" {suffix}");
                                }
                                break;
                            }

                        case MPS_NAME_MO:
                            {
                                // The branches below count the space-separated words of the
                                // trimmed text.
                                bool containsComma = value.Contains(',');
                                if (containsComma)
                                {
                                    var parts = value.Trim().Split(' ');
                                    int length = parts.Length;
                                    if (length <= 3)
                                    {
                                        // Three or fewer words with a comma, such as "SMITH, JOHN
                                        // A", return null at once. The finally block still
                                        // restores the format, but NameDecoder is never called.
                                        return ret;
                                    }
                                    else if (length == 4)
                                    {
                                        // "SMITH, JOHN A JR" gets the same suffix move as
                                        // LFM_OptSuffix and becomes "SMITH JR, JOHN A ". Otherwise
                                        // the last word is cleared, so "SMITH, JOHN A B" becomes
                                        // "SMITH, JOHN A " with a trailing space left by the join.
                                        // This branch does not recurse.
                                        var suffix = parts[length - 1];
                                        if (HasSuffix(suffix))
                                        {
                                            string str = parts[length - 1];
                                            int i = value.IndexOf(',');
                                            int endIndex = value.Length - str.Length;
                                            value = value.Remove(endIndex)
                                                .Insert(i, $" {str}");
                                        }
                                        else
                                        {
                                            parts[length - 1] = "";
                                            value = String.Join(" ", parts);
                                        }
                                    }
                                    else
                                    {
                                        var suffix = parts[length - 1];
                                        if (HasSuffix(suffix))
                                        {
                                            // The word before the suffix is removed at its first
                                            // occurrence, together with the character after it,
                                            // and MPS_NAME_MO stays set for the recursion. "SMITH,
                                            // JOHN A B JR" becomes "SMITH, JOHN A JR", which the
                                            // recursive call handles as the four-word case.
                                            string suffixWithoutComma = parts[length - 2];
                                            int index = value.IndexOf(suffixWithoutComma);

                                            var firstSegment = value.Remove(index, suffixWithoutComma.Length + 1);
                                            value = Format(firstSegment);
                                        }
                                        else
                                        {
                                            // Each recursion level drops one trailing word until
                                            // four or fewer remain. "SMITH, JOHN A B C" becomes
                                            // "SMITH, JOHN A B ", which trims to four words.
                                            parts[length - 1] = "";
                                            value = String.Join(" ", parts);
                                            value = Format(value);
                                        }
                                    }
                                }
                                else
                                {
                                    var parts = value.Split(' ');
                                    if (value.Contains("&"))
                                    {
                                        // assumes format like "Last First &amp; Last First"

                                        value = value.Substring(0, value.IndexOf('&'));
                                        // This switches the instance's format for the recursive
                                        // call only.
                                        _CustomFormat = LFM_NO_COMMA;
                                        // "SMITH JOHN & SMITH JANE" is cut to "SMITH JOHN ", which
                                        // becomes "SMITH, JOHN ".
                                        value = Format(value);
                                    }
                                    else if (parts.Skip(1).Any(x => x.Equals(parts[0])))
                                    {
                                        // handles 'Last First M last first m'
                                        value = value.Substring(0, IndexOfSecond(value, parts[0]));
                                        // The repeat test compares whole words, case-sensitively.
                                        // "SMITH JOHN A SMITH JANE B" is cut at the second SMITH
                                        // to "SMITH JOHN A ", which becomes "SMITH, JOHN A ".
                                        _CustomFormat = LFM_NO_COMMA;
                                        value = Format(value);
                                    }
                                    else
                                    {
                                        // No comma, no ampersand and no repeated last name: only
                                        // suffix handling is applied. The format is switched for
                                        // this call only.
                                        _CustomFormat = LFM_OptSuffix;
                                        // If the last word is a suffix, the text has no comma
                                        // here, so the insert throws inside the recursive call and
                                        // that call decodes the text unchanged.
                                        value = Format(value);
                                    }
                                }
                            }
                            break;

                        case LFM_STRIP_MULTI_OWNER_OP_SUFFIX:
                            {
                                // strip out the second owner: lastname firstname & lastname2 firstname2
                                if (value.Contains("&"))
                                {
                                    // Only the first owner is kept, up to the first '&', with
                                    // trailing spaces trimmed.
                                    value = value.Split('&').First().TrimEnd();
                                }
                                var parts = value.Split(' ').ToList();

                                if (parts.Any(HasSuffix))
                                {
                                    var part = parts.First(HasSuffix);
                                    // The offset sums each word's length plus one up to and
                                    // including the first suffix word, then subtracts one, which
                                    // lands just after the suffix. For "SMITH JR JOHN" that is
                                    // (5+1)+(2+1)-1 = 8, so ", " goes right after "JR".
                                    value = value.Insert(parts.Take(parts.IndexOf(part) + 1).Sum(x => x.Length + 1) - 1, ", ");
                                }
                                else
                                {
                                    // With no suffix the comma follows the first word. A single
                                    // word gives index -1, and the insert throws and is caught.
                                    var index = value.IndexOf(' ');
                                    value = value.Insert(index, ",");
                                }
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Debug.WriteLine is compiled only into DEBUG builds, so in other builds a
                // reshaping failure leaves no trace.
                Debug.WriteLine(ex);
            }
            finally
            {
                // This runs on the early return and on exceptions too. Each nested call restores
                // the value it saw on entry, so the nesting unwinds back to the configured format.
                _CustomFormat = format;
            }

            // The bool result is ignored. If no decoded object comes back, ret stays null.
            NameDecoder.TryDecode(value, out IDecodedName o);
            ret = o?.ToString();

            return ret;
        }

        /// <summary>
        /// Returns -1 when the target occurs fewer than twice. The second search starts one
        /// character after the first match, so overlapping matches count: "AA" in "AAA" gives 1.
        /// </summary>
        int IndexOfSecond(string source, string target)
        {
            var first = source.IndexOf(target);
            if (first == -1)
            {
                return -1;
            }

            return source.IndexOf(target, first + 1);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case FORMAT:
                    // The element's text replaces any earlier format, and
                    // ReadElementContentAsString moves the reader past the element.
                    _CustomFormat = reader.ReadElementContentAsString();
                    break;

                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        public static bool HasSuffix(string value)
        {
            switch (value.ToUpper())
            {
                case "SR":
                case "JR":
                case "PHD":
                case "MD":
                case "RN":
                case "ESQ":
                case "ESQUIRE":
                // NUMERALS
                case "1":
                case "1ST":
                case "I":
                case "2":
                case "2ND":
                case "II":
                case "3":
                case "3RD":
                case "III":
                case "4":
                case "4TH":
                case "IV":
                case "5":
                case "5TH":
                case "V":
                case "6":
                case "6TH":
                case "VI":
                case "7":
                case "7TH":
                case "VII":
                case "8":
                case "8TH":
                case "VIII":
                case "9":
                case "9TH":
                case "IX":
                    return true;
            }
            return false;
        }
    }
}
