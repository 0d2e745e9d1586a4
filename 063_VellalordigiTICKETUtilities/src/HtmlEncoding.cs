using System;
using System.Globalization;
using System.IO;

namespace Vellalor.digiTICKET.Utilities
{
    /// <summary>
    /// Encodes '&lt;', '&gt;', '&amp;', '"' and every character above 0x7F as HTML references.
    /// Decoding handles those four names plus decimal and hex numeric references. Any other named
    /// reference is left as it is.
    /// </summary>
    public static class HtmlEncoding
    {
        /// <summary>
        /// These arrays are shared by all calls; the code here only copies or writes them and never
        /// changes their contents.
        /// </summary>
        private static readonly char[] _LtTag = new char[] { '&', 'l', 't', ';' },
                                       _GtTag = new char[] { '&', 'g', 't', ';' },
                                       _AmpTag = new char[] { '&', 'a', 'm', 'p', ';' },
                                       _QuotTag = new char[] { '&', 'q', 'u', 'o', 't', ';' };

        public static string HtmlEncode(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            return new string(HtmlEncode(value.ToCharArray()));
        }

        /// <summary>Encodes a string and returns the encoded string as a character array.</summary>
        /// <returns>The HTML-encoded text.</returns>
        /// <param name="value">The text string to encode. </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="value" /> is null.</exception>
        public static char[] HtmlEncode(char[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            return HtmlEncode(value, 0, value.Length);
        }

        /// <summary>Encodes a specified portion of a character array and returns the encoded string as a character array.</summary>
        /// <returns>The HTML-encoded text.</returns>
        /// <param name="value">An array of characters to encode. </param>
        /// <param name="startIndex">The position in <paramref name="value" /> at which to begin encoding.</param>
        /// <param name="count">The number of characters to encode.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="value" /> is null.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="startIndex" /> is less than 0.-or- <paramref name="startIndex" /> is greater than the length of the <paramref name="value" /> array.-or- <paramref name="count" /> is less than 0.-or- The sum of <paramref name="startIndex" /> and <paramref name="count" /> represent a position that is not within the <paramref name="value" /> array.</exception>
        public static char[] HtmlEncode(char[] value, int startIndex, int count)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // startIndex may equal the length, so an empty range at the end returns an empty
            // array.
            if ((startIndex < 0) || (startIndex > value.Length))
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }
            if ((count < 0) || ((startIndex + count) > value.Length))
            {
                throw new ArgumentOutOfRangeException("count");
            }
            char[] result = new char[count];
            int resultIndex = 0;
            int copyStart = startIndex;
            int end = startIndex + count;
            int capacity = count;

            for (int i = startIndex; i < end; i++)
            {
                char[] tag = null;
                switch (value[i])
                {
                    case '<':
                        tag = _LtTag;
                        break;

                    case '>':
                        tag = _GtTag;
                        break;

                    case '&':
                        tag = _AmpTag;
                        break;

                    case '"':
                        tag = _QuotTag;
                        break;

                    default:
                        {
                            // Characters up to 0x7F other than the four above pass through
                            // unchanged. Anything higher becomes a decimal reference, e.g. 'é'
                            // (0xE9) becomes "&#233;".
                            if (value[i] <= '\x007f')
                            {
                                break;
                            }
                            tag = ("&#" + ((int)value[i]) + ";").ToCharArray();
                            break;
                        }
                }
                if (tag != null)
                {
                    int copyLength = i - copyStart;
                    // Capacity starts at count and doubles until the pending plain text plus the
                    // tag fit. For "a<b" (count 3), reaching '<' needs 1 + 4 = 5 slots, so
                    // capacity becomes 6.
                    if (capacity < ((resultIndex + copyLength) + tag.Length))
                    {
                        while (capacity < ((resultIndex + copyLength) + tag.Length))
                        {
                            capacity *= 2;
                        }
                        Array.Resize<char>(ref result, capacity);
                    }
                    // Plain characters since the last tag are copied as one block. copyStart then
                    // moves past the replaced character.
                    Array.Copy(value, copyStart, result, resultIndex, copyLength);
                    copyStart = i + 1;
                    resultIndex += copyLength;
                    Array.Copy(tag, 0, result, resultIndex, tag.Length);
                    resultIndex += tag.Length;
                }
            }
            // Appends the plain text after the last tag and trims the array to its exact length.
            // "a<b" ends as the 6 characters "a&lt;b".
            int remaining = end - copyStart;
            Array.Resize<char>(ref result, resultIndex + remaining);
            Array.Copy(value, copyStart, result, resultIndex, end - copyStart);
            return result;
        }

        /// <summary>Encodes a specified portion of a character array and sends the encoded string to a <see cref="T:System.IO.TextWriter" /> object.</summary>
        /// <param name="value">An array of characters to encode. </param>
        /// <param name="startIndex">The position in <paramref name="value" /> at which to start encoding.</param>
        /// <param name="count">The number of characters to encode.</param>
        /// <param name="writer">The stream that receives the encoded string.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="value" /> is null.-or- <paramref name="writer" /> is null.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="startIndex" /> is less than 0.-or- <paramref name="startIndex" /> is greater than or equal to the length of the <paramref name="value" /> array.-or- <paramref name="count" /> is less than 0.-or- The sum of <paramref name="startIndex" /> and <paramref name="count" /> represent a position that is not within the <paramref name="value" /> array.</exception>
        public static void HtmlEncode(char[] value, int startIndex, int count, TextWriter writer)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            // Unlike the array-returning overload, startIndex must be strictly less than the
            // length, so an empty array always throws here.
            if ((startIndex < 0) || (startIndex >= value.Length))
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }
            if ((count < 0) || ((startIndex + count) > value.Length))
            {
                throw new ArgumentOutOfRangeException("count");
            }

            for (int i = startIndex; i < startIndex + count; i++)
            {
                char ch = value[i];
                switch (ch)
                {
                    case '<':
                        writer.Write(_LtTag);
                        break;

                    case '>':
                        writer.Write(_GtTag);
                        break;                        

                    case '&':
                        writer.Write(_AmpTag);
                        break;

                    case '"':
                        writer.Write(_QuotTag);
                        break;

                    default:
                        if (ch > '\x007f')
                        {
                            writer.Write("&#{0};", (int)ch);
                            break;
                        }
                        else
                        {
                            writer.Write(ch);
                        }
                        break;
                }
            }
        }

        /// <summary>Encodes an input character stream and sends the encoded stream to a <see cref="T:System.IO.TextWriter" /> object.</summary>
        /// <param name="reader">The stream of data to encode. </param>
        /// <param name="writer">The stream that receives the encoded data.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="reader" /> is null.-or- <paramref name="writer" /> is null.</exception>
        public static void HtmlEncode(TextReader reader, TextWriter writer)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            int current;
            // Read returns -1 at end of input, which ends the loop.
            while ((current = reader.Read()) > -1)
            {
                switch (current)
                {
                    case '<':
                        writer.Write(_LtTag);
                        break;

                    case '>':
                        writer.Write(_GtTag);
                        break;

                    case '&':
                        writer.Write(_AmpTag);
                        break;

                    case '"':
                        writer.Write(_QuotTag);
                        break;

                    default:
                        if (current > 0x7f)
                        {
                            writer.Write("&#{0};", current);
                            break;
                        }
                        else
                        {
                            writer.Write((char)current);
                        }
                        break;
                }
            }
        }

        /// <summary>Decodes an HTML-encoded string and returns the decoded string.</summary>
        /// <returns>The decoded text.</returns>
        /// <param name="value">The HTML-encoded string to decode. </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="value" /> is null.</exception>
        public static string HtmlDecode(string value)
        {
            // Null is rejected by the ref overload, which throws ArgumentNullException.
            string coversion = value;
            HtmlDecode(ref coversion);
            return coversion;
        }

        /// <summary>Decodes an HTML-encoded character array and returns the decoded character array.</summary>
        /// <returns>The decoded text.</returns>
        /// <param name="value">The HTML-encoded character array to decode. </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="value" /> is null.</exception>
        public static char[] HtmlDecode(char[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            return HtmlDecode(value, 0, value.Length);
        }

        /// <summary>Decodes an HTML-encoded string.</summary>
        /// <param name="value">The string to decode.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="value" /> is null.</exception>
        public static void HtmlDecode(ref string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            value = new string(HtmlDecode(value.ToCharArray()));
        }

        /// <summary>Decodes a specified portion of an HTML-encoded character array and returns the decoded character array.</summary>
        /// <returns>The decoded text.</returns>
        /// <param name="value">The HTML-encoded character array to decode. </param>
        /// <param name="startIndex">The location in <paramref name="value" /> at which to begin decoding.</param>
        /// <param name="count">The number of characters to decode.</param>
        public static char[] HtmlDecode(char[] value, int startIndex, int count)
        {
            char[] result = null;
            // A null array returns null instead of throwing. The range is not validated here, so
            // invalid indexes surface from Array.IndexOf or Array.Copy.
            if (value != null)
            {
                int firstAmpersand;
                // Without any '&' there is nothing to decode, and the range is copied as is.
                if ((firstAmpersand = Array.IndexOf<char>(value, '&', startIndex, count)) < 0)
                {
                    result = new char[count];
                    Array.Copy(value, startIndex, result, 0, count);
                    return result;
                }
                int copyStart = startIndex;
                int end = startIndex + count;
                // Output never grows past the input. Each decoded reference is shorter than its
                // source, and an unrecognised one is copied at its own length. So count characters
                // is enough, and the array is trimmed at the end.
                result = new char[count];
                int resultIndex = 0;
                for (int i = firstAmpersand; i < end; i++)
                {
                    char ch;
                    if ((ch = value[i]) == '&')
                    {
                        int pending;
                        if ((pending = i - copyStart) > 0)
                        {
                            Array.Copy(value, copyStart, result, resultIndex, pending);
                            resultIndex += pending;
                        }
                        int semicolon;
                        if ((semicolon = Array.IndexOf<char>(value, ';', i + 1)) > 0)
                        {
                            int nameLength;
                            // Bodies shorter than two characters ("&;", "&x;") are not decoded.
                            // The '&' is written literally and the rest is copied later as plain
                            // text.
                            if ((nameLength = semicolon - i - 1) > 1)
                            {
                                char first = value[i + 1];
                                if (first == '#')
                                {
                                    try
                                    {
                                        if ((value[i + 2] == 'x') || (value[i + 2] == 'X'))
                                        {
                                            // nameLength counts the characters between '&' and
                                            // ';'. "&#x41;" gives 4, so the two digits "41" start
                                            // at i + 3. Decimal "&#65;" gives 3 and parses "65"
                                            // from i + 2. Both yield 'A'.
                                            ch = (char)int.Parse(new string(value, i + 3, nameLength - 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            ch = (char)int.Parse(new string(value, i + 2, nameLength - 1), CultureInfo.InvariantCulture);
                                        }
                                        // Jumping to the ';' makes the loop resume after the whole
                                        // reference.
                                        i = semicolon;
                                    }
                                    catch (FormatException)
                                    {
                                        i++;
                                    }
                                    catch (ArgumentException)
                                    {
                                        i++;
                                    }
                                }
                                else
                                {
                                    // Set before the name checks so that a recognised name also
                                    // skips past its ';'. Matches are exact and case-sensitive.
                                    // With nameLength fixed, the first and trailing characters
                                    // cover every letter of "lt", "gt", "amp" and "quot".
                                    i = semicolon;
                                    if ((nameLength == 2) && (first == 'l') && (value[semicolon - 1] == 't'))
                                    {
                                        ch = '<';
                                    }
                                    else if ((nameLength == 2) && (first == 'g') && (value[semicolon - 1] == 't'))
                                    {
                                        ch = '>';
                                    }
                                    else if (((nameLength == 3) && (first == 'a')) && ((value[semicolon - 2] == 'm') && (value[semicolon - 1] == 'p')))
                                    {
                                        ch = '&';
                                    }
                                    else if ((((nameLength == 4) && (first == 'q')) && (((value[semicolon - 3] == 'u') && (value[semicolon - 2] == 'o')) && (value[semicolon - 1] == 't'))))
                                    {
                                        ch = '"';
                                    }
                                    else
                                    {
                                        // For an unknown name such as "&nbsp;" the scan steps
                                        // back to the '&', which is written below as a lone
                                        // ampersand. The rest is rescanned as plain text, so a
                                        // later reference is still decoded.
                                        i = semicolon - nameLength - 1;
                                    }
                                }
                            }
                        }
                        // When nothing was decoded, ch is still '&', so a lone ampersand is kept
                        // literally.
                        result[resultIndex++] = ch;
                        copyStart = i + 1;
                    }
                }
                if (end > copyStart)
                {
                    Array.Copy(value, copyStart, result, resultIndex, end - copyStart);
                    resultIndex += end - copyStart;
                }
                Array.Resize<char>(ref result, resultIndex);
            }
            return result;
        }

        /// <summary>Performs an efficient, minimal decoding on a character array, and then sends it to a <see cref="T:System.IO.TextWriter" /> object. </summary>
        /// <param name="value">The chararacter array to decode.</param>
        /// <param name="startIndex">The position in <paramref name="value" /> to begin decoding.</param>
        /// <param name="count">The number of characters to decode.</param>
        /// <param name="writer">The stream that receives the decoded output.</param>
        public static void HtmlDecode(char[] value, int startIndex, int count, TextWriter writer)
        {
            if (value != null)
            {
                int position = startIndex;
                int end = startIndex + count;
                int ampersand;
                while ((ampersand = Array.IndexOf<char>(value, '&', position, end - position)) > -1)
                {
                    int semicolon;
                    // The ';' is searched for only inside the requested range. Once none remains,
                    // everything from position on is written as plain text after the loop.
                    if ((semicolon = Array.IndexOf<char>(value, ';', ampersand + 1, end - (ampersand + 1))) <= -1)
                    {
                        break;
                    }
                    writer.Write(value, position, ampersand - position);
                    position = ampersand;
                    // length spans from '&' through ';', so "&amp;" gives 5. "&#x41;" gives 6, of
                    // which length - 4 = 2 characters ("41") are hex digits. Decimal "&#65;" gives
                    // 5, and length - 3 = 2 digits are parsed.
                    int length = semicolon - ampersand + 1;
                    bool decoded = false;
                    // Always in range because the ';' found above lies at ampersand + 1 or later.
                    // For "&;" this is the ';' itself, and no case matches.
                    char first = value[ampersand + 1];
                    switch (first)
                    {
                        case '#':
                            try
                            {
                                if ((value[ampersand + 2] == 'x') || (value[ampersand + 2] == 'X'))
                                {
                                    writer.Write((char)int.Parse(new string(value, ampersand + 3, length - 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
                                    decoded = true;
                                    break;
                                }
                                writer.Write((char)int.Parse(new string(value, ampersand + 2, length - 3), CultureInfo.InvariantCulture));
                                decoded = true;
                            }
                            catch (FormatException)
                            {
                                decoded = false;
                            }
                            catch (ArgumentException)
                            {
                                decoded = false;
                            }
                            break;

                        case 'a':
                            {
                                if ((((length == 5) && (value[ampersand + 2] == 'm')) && (value[ampersand + 3] == 'p')))
                                {
                                    writer.Write('&');
                                    decoded = true;
                                }
                                break;
                            }
                        case 'l':
                            {
                                if (((length == 4) && (value[ampersand + 2] == 't')))
                                {
                                    writer.Write('<');
                                    decoded = true;
                                }
                                break;
                            }
                        case 'g':
                            {
                                if (((length == 4) && (value[ampersand + 2] == 't')))
                                {
                                    writer.Write('>');
                                    decoded = true;
                                }
                                break;
                            }
                        case 'q':
                            {
                                if ((((length == 6) && (value[ampersand + 2] == 'u')) && ((value[ampersand + 3] == 'o') && (value[ampersand + 4] == 't'))))
                                {
                                    writer.Write('"');
                                    decoded = true;
                                }
                                break;
                            }
                    }
                    if (decoded)
                    {
                        position += length;
                    }
                    else
                    {
                        // On failure only the '&' is consumed. The rest of the reference is
                        // rescanned as ordinary text on the next pass, so "&nbsp;" comes out
                        // unchanged.
                        writer.Write('&');
                        position++;
                    }
                }
                writer.Write(value, position, end - position);
            }
        }

        /// <summary>Performs an efficient, minimal decoding on a stream and sends the output to a <see cref="T:System.IO.TextWriter" /> object.</summary>
        /// <param name="reader">The stream of data to decode. </param>
        /// <param name="writer">The stream that receives the decoded output.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="reader" /> is null.-or- <paramref name="writer" /> is null.</exception>
        public static void HtmlDecode(TextReader reader, TextWriter writer)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            int current;
            char[] buffer = new char[6];
            while ((current = reader.Read()) > -1)
            {
                if (current == '&')
                {
                    int length = 0;
                    // Reads at most five characters after '&' into the six-slot buffer. The loop
                    // stops at ';', at end of input, or once five are held; in that last case the
                    // character just read stays in current and is not stored. So "&#x41;" (body
                    // "#x41", four characters) decodes to 'A'. "&#12345;" stops with "#1234" held
                    // and '5' in current, fails to decode, and is written back verbatim.
                    while (((((current = reader.Read()) > -1) && (current != ';')) && (length < 5)))
                    {
                        buffer[length++] = (char)current;
                    }
                    bool decoded = false;
                    if (current == ';')
                    {
                        // With an empty body ("&;") buffer[0] still holds whatever an earlier
                        // reference left there. Every case below also tests length, so stale
                        // characters never produce a match.
                        char first = buffer[0];
                        switch (first)
                        {
                            case 'q':
                                {
                                    if ((((length == 4) && (buffer[1] == 'u')) && ((buffer[2] == 'o') && (buffer[3] == 't'))))
                                    {
                                        writer.Write('"');
                                        decoded = true;
                                    }
                                    break;
                                }
                            case 'a':
                                {
                                    if (((length == 3) && (buffer[1] == 'm')) && (buffer[2] == 'p'))
                                    {
                                        writer.Write('&');
                                        decoded = true;
                                    }
                                    break;
                                }
                            case 'l':
                                {
                                    if ((length == 2) && (buffer[1] == 't'))
                                    {
                                        writer.Write('<');
                                        decoded = true;
                                    }
                                    break;
                                }
                            case 'g':
                                {
                                    if ((length == 2) && (buffer[1] == 't'))
                                    {
                                        writer.Write('>');
                                        decoded = true;
                                    }
                                    break;
                                }
                            case '#':
                                if (length <= 1)
                                {
                                    break;
                                }
                                try
                                {
                                    switch (buffer[1])
                                    {
                                        case 'X':
                                        case 'x':
                                            // "&#x;" has length 2 and is passed through unchanged
                                            // instead of parsing an empty string.
                                            if (length > 2)
                                            {
                                                writer.Write((char)int.Parse(new string(buffer, 2, length - 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
                                                decoded = true;
                                            }
                                            break;

                                        default:
                                            writer.Write((char)int.Parse(new string(buffer, 1, length - 1), CultureInfo.InvariantCulture));
                                            decoded = true;
                                            break;
                                    }
                                }
                                catch (FormatException)
                                {
                                    decoded = false;
                                }
                                catch (ArgumentException)
                                {
                                    decoded = false;
                                }
                                break;
                        }
                    }
                    // A failed or unterminated reference is written back exactly as it was read:
                    // '&', the buffered body, then the character that ended the scan. That last
                    // character is skipped when input ran out (current is -1).
                    if (!decoded)
                    {
                        writer.Write('&');
                        writer.Write(buffer, 0, length);
                        if (current > -1)
                        {
                            writer.Write((char)current);
                        }
                    }
                }
                else
                {
                    writer.Write((char)current);
                }
            }
        }
    }
}
