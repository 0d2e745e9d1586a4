/*
 * Extension methods for DateTime, delegates, IntPtr, AppDomain, string and Type that match the
 * shapes of familiar framework members. They cover a DateTime internal field read by reflection,
 * delegate combining and invoking, culture-aware prefix and suffix tests, and String.Split
 * overloads with a count limit and RemoveEmptyEntries. Each Split overload that takes a count
 * first rejects bad count and options and answers count 0 and 1 directly. It then has a
 * MakeSeparatorList overload record separator positions, and for string separators their lengths,
 * into arrays sized to the text. Finally it passes them to InternalSplitKeepEmptyEntries or
 * InternalSplitOmitEmptyEntries, which cut the pieces.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Linq;

public static class CompactFrameworkAdaptationExtends {

    /// <summary>
    /// Looked up once when the class is initialized and read by ToBinaryRaw; if the runtime's
    /// DateTime has no instance field named dateData this is null and ToBinaryRaw fails when
    /// called.
    /// </summary>
    private static readonly FieldInfo _dateDataField = typeof(DateTime).GetField("dateData", BindingFlags.NonPublic | BindingFlags.Instance);

    internal static long ToBinaryRaw(this DateTime source) {
        // http://forums.xamarin.com/discussion/19379/circumventing-datetime-tobinary
        var value = _dateDataField.GetValue(source);
        // The boxed field is a ulong or a long depending on how the runtime declares it; a ulong
        // is reinterpreted bit for bit under unchecked, so a value with the top bit set becomes
        // negative instead of throwing OverflowException.
        return value is ulong ? unchecked((long)(ulong)value) : (long)value;
    }

    /// <summary>
    /// Rebuilds a multicast delegate with source standing for entry 0, appending entries 1 through
    /// invocationCount - 1 in order with Delegate.Combine. With invocationCount of 1 or less,
    /// source comes back unchanged; entries at or past invocationCount are ignored.
    /// </summary>
    internal static MulticastDelegate NewMulticastDelegate(this MulticastDelegate source, object[] invocationList, int invocationCount) {
        var del = source;
        for (var i = 1; i < invocationCount; i++) {
            del = (MulticastDelegate)Delegate.Combine(del, (Delegate)invocationList[i]);
        }
        return del;
    }

    public static object DynamicInvoke(this Delegate source, params object[] args) {

        if (source == null) {
            throw new ArgumentNullException("source");
        }
        // Calls Method on Target through reflection, with Target null for a static method;
        // exceptions from the method arrive wrapped in TargetInvocationException, and for a
        // multicast delegate only this one Method and Target pair runs.
        return source.Method.Invoke(source.Target, args);
    }

    public static bool IsNull(this IntPtr source) {

        return source == IntPtr.Zero;
    }

    public static Assembly[] GetAssemblies(this AppDomain appDomain) {
        // appDomain is ignored; the result always holds just the assembly containing this code, so
        // callers that scan loaded assemblies see only that one.
        return new Assembly[] {
            Assembly.GetExecutingAssembly()
        };
    }

    public static char[] ToCharArray(this string text, int startIndex, int length) {
        // Requires 0 <= startIndex and startIndex + length <= text.Length, written as a
        // subtraction so nothing is added; e.g. "hello", 1, 3 gives "ell". A negative length with
        // a valid start passes this test and is caught by the next one.
        if (startIndex < 0 || 
            startIndex > text.Length || 
            startIndex > text.Length - length) {
            throw new ArgumentOutOfRangeException("startIndex");
        }

        if (length < 0) {
            throw new ArgumentOutOfRangeException("length");
        }

        var result = new char[length];

        // The whole string is copied to a temporary array first, and the requested slice is copied
        // out of it.
        Array.Copy(text.ToCharArray(), startIndex, result, 0, length);

        return result;
    }

    public static bool EndsWith(this string source, string value, bool ignoreCase, CultureInfo culture) {
        if (source == null) {
            throw new ArgumentNullException("source");
        }
        if (value == null) {
            throw new ArgumentNullException("value");
        }
        // String == compares by value, so equal strings return true without consulting the
        // culture.
        if (source == value) {
            return true;
        }
        // A null culture means the current culture; ignoreCase selects CompareOptions.IgnoreCase
        // for the suffix test.
        var compareCulture = 
            culture == null
            ? CultureInfo.CurrentCulture
            : culture;

        return
            compareCulture
            .CompareInfo
            .IsSuffix(
                source,
                value,
                ignoreCase
                ? CompareOptions.IgnoreCase
                : CompareOptions.None
            );
    }

    /// <summary>
    /// Prefix counterpart of EndsWith, with the same null checks, equality shortcut and culture
    /// fallback, using CompareInfo.IsPrefix.
    /// </summary>
    public static bool StartsWith(this string source, string value, bool ignoreCase, CultureInfo culture) {
        if (source == null) {
            throw new ArgumentNullException("source");
        }
        if (value == null) {
            throw new ArgumentNullException("value");
        }
        if (source == value) {
            return true;
        }
        var compareCulture =
            culture == null
            ? CultureInfo.CurrentCulture
            : culture;

        return
            compareCulture
            .CompareInfo
            .IsPrefix(
                source,
                value,
                ignoreCase
                ? CompareOptions.IgnoreCase
                : CompareOptions.None
            );
    }

    public static string ToLowerInvariant(this string source) {

        // Uses the invariant culture so the result does not depend on the thread's current
        // culture.
        return source.ToLower(CultureInfo.InvariantCulture);
    }

    public static string ToUpperInvariant(this string source) {

        return source.ToUpper(CultureInfo.InvariantCulture);
    }
    
    public static string[] Split( this string text, char[] separator, int count) {

        return Split(text, separator, count, StringSplitOptions.None);
    }

    /// <summary>
    /// Splits at any char in separator, or at whitespace when separator is null or empty, into at
    /// most count pieces; the last piece keeps the unsplit remainder, separators included.
    /// </summary>
    public static string[] Split(this string text, char[] separator, int count, StringSplitOptions options) {
        if (count < 0) {
            throw new ArgumentOutOfRangeException("count");
        }
        // Only None (0) and RemoveEmptyEntries (1) pass; any other numeric value, including a
        // combined mask, is rejected.
        if (options < StringSplitOptions.None || options > StringSplitOptions.RemoveEmptyEntries) {

            throw new ArgumentOutOfRangeException("options");
        }

        bool omitEmptyEntries = ((options & StringSplitOptions.RemoveEmptyEntries) == StringSplitOptions.RemoveEmptyEntries);

        // count 0 always gives an empty array; an empty text gives an empty array with
        // RemoveEmptyEntries, but without it goes on and comes back as one empty string.
        if (count == 0 || omitEmptyEntries && text.Length == 0) {
            return new string[0];
        }

        if (count == 1) {
            return new string[] { text };
        }

        // A text holds at most one separator per character, so text.Length slots always suffice.
        int[] sepList        = new int[text.Length];
        int numReplaces      = MakeSeparatorList(text, separator, ref sepList);

        // Handle the special case of no replaces.
        if (numReplaces == 0) {
            return new string[] { text };
        }
        return omitEmptyEntries 
               ? text.InternalSplitOmitEmptyEntries(sepList, null, numReplaces, count)
               : text.InternalSplitKeepEmptyEntries(sepList, null, numReplaces, count);
    }

    /// <summary>
    /// Records the index of every separator char in text, left to right, and returns the count;
    /// e.g. "a,b,,c" with ',' yields 1, 3, 4 and returns 3.
    /// </summary>
    private static int MakeSeparatorList(this string text, char[] separator, ref int[] sepList) {

        int foundCount        = 0;
        if (separator == null || separator.Length == 0) {

            int internalSeparatorIndex = 0;
            while (internalSeparatorIndex < text.Length && foundCount < sepList.Length) {
                if (char.IsWhiteSpace(text[internalSeparatorIndex])) {
                    sepList[foundCount++] = internalSeparatorIndex;
                }
                internalSeparatorIndex++;
            }
            return foundCount;
        }

        int sepListCount = sepList.Length;
        int sepCount = separator.Length;
        int i   = 0;
        while (i < text.Length && foundCount < sepListCount) {
            int j = 0;
            while (j < sepCount) {
                if (text[i] == separator[j]) {
                    sepList[foundCount++] = i;
                    break;
                }

                j++;
            }

            ++i;
        }

        return foundCount;
    }

    /// <summary>
    /// At each position tries the separators in array order and takes the first match, so order
    /// matters: { "a", "ab" } on "ab" matches "a" at 0. Each match's start and length go to sepList
    /// and lengthList, and null or empty separators are skipped.
    /// </summary>
    private static int MakeSeparatorList(this string text, string[] separators, ref int[] sepList, ref int[] lengthList) {

        int foundCount      = 0;
        int sepListCount    = sepList.Length;
        for (int i = 0; i < text.Length && foundCount < sepListCount; i++) {

            foreach (var s in separators) {
                if (string.IsNullOrEmpty(s)) continue;

                int curSepLength = s.Length;

                // A one-char separator is decided by its first char alone; a longer one must also
                // fit in the rest of text and match ordinally.
                if (text[i] == s[0] && curSepLength <= text.Length - i &&
                    (curSepLength == 1 || string.CompareOrdinal(text, i, s, 0, curSepLength) == 0)) {
                    sepList[foundCount] = i;
                    lengthList[foundCount] = curSepLength;
                    foundCount++;
                    // Together with the loop's i++, this resumes just after the matched separator,
                    // so matches never overlap.
                    i += curSepLength - 1;
                    break;
                }
            }
        }
        return foundCount;
    }

    private static string[] InternalSplitKeepEmptyEntries(this string text, int[] sepList, int[] lengthList, int numReplaces, int count) {
        int currIndex = 0, arrIndex = 0;

        // Cuts at the first min(numReplaces, count - 1) separators, keeping empty pieces; e.g.
        // "a,b,,c" at 1,3,4 with count 3 gives "a", "b", then remainder ",c". A null lengthList
        // means each separator is one char wide.
        var splitStrings = new string[Math.Min(numReplaces, count - 1) + 1];

        for (int  i = 0; i < Math.Min(numReplaces, count - 1) && currIndex < text.Length; i++) {
            splitStrings[arrIndex++] = text.Substring(currIndex, sepList[i] - currIndex);
            currIndex = sepList[i] + (lengthList == null ? 1 : lengthList[i]);
        }

        if (currIndex < text.Length && (count >= 0)) {
            splitStrings[arrIndex] = text.Substring(currIndex);
        } else
        if (arrIndex == Math.Min(numReplaces, count - 1)) {
            splitStrings[arrIndex] = string.Empty;
        }

        return splitStrings;
    }

    private static string[] InternalSplitOmitEmptyEntries(this string text, int[] sepList, int[] lengthList, int numReplaces, int count) {
        // Drops zero-length pieces between adjacent separators and shrinks the array to the pieces
        // found; "a,b,,c" at 1,3,4 gives "a","b","c", resizing four slots to three.
        int maxItems = Math.Min(numReplaces + 1, count);

        var splitStrings    = new string[maxItems];

        int currPos =0, arrIndex = 0;
        for (int i = 0; i < numReplaces && currPos < text.Length; i++) {

            int curPos = sepList[i];
            if (curPos - currPos > 0) {

                splitStrings[arrIndex++] = text.Substring(currPos, curPos - currPos);
            }
            currPos = curPos + (lengthList == null ? 1 : lengthList[i]);

            // Once count - 1 pieces exist, separators directly at the current position are skipped
            // so the remainder does not start with them; "a,,b,c" with count 2 gives "a" and
            // "b,c".
            if (arrIndex == count - 1) {

                while (i < numReplaces - 1 && currPos == sepList[++i]) {
                    currPos += (lengthList == null ? 1 : lengthList[i]);
                }
                break;
            }
        }

        if (currPos < text.Length) {
            splitStrings[arrIndex++] = text.Substring(currPos);
        }

        if (arrIndex != maxItems) {
            Array.Resize(ref splitStrings, arrIndex);
        }

        return splitStrings;
    }
    public static string[] Split(this string text, string[] separator) {

        return Split(text, separator, int.MaxValue, StringSplitOptions.None);
    }

    public static string[] Split(this string text, string[] separator, StringSplitOptions options) {

        return Split(text, separator, int.MaxValue, options);
    }

    public static string[] Split(this string text, string[] separator, int count, StringSplitOptions options) {

        if (count < 0) {
            throw new ArgumentOutOfRangeException("count");
        }
        if (options < StringSplitOptions.None || options > StringSplitOptions.RemoveEmptyEntries) {

            throw new ArgumentOutOfRangeException("options");
        }

        // A null or empty separator array falls back to the whitespace split of the char form; if
        // every entry is null or empty, no separator is found and text returns whole.
        if (separator == null || separator.Length == 0) {
            return Split(text, (char[])null, count, options);
        }


        bool omitEmptyEntries = ((options & StringSplitOptions.RemoveEmptyEntries) == StringSplitOptions.RemoveEmptyEntries);

        if (count == 0 || omitEmptyEntries && text.Length == 0) {
            return new string[0];
        }

        if (count == 1) {
            return new string[] { text };
        }


        int[] sepList        = new int[text.Length];
        // Runs parallel to sepList because string separators differ in width and the cutting
        // methods need each length.
        int[] lengthList     = new int[text.Length];

        int numReplaces      = MakeSeparatorList(text, separator, ref sepList, ref lengthList);

        // Handle the special case of no replaces.
        if (numReplaces == 0) {
            return new string[] { text };
        }
        return omitEmptyEntries 
               ? text.InternalSplitOmitEmptyEntries(sepList, lengthList, numReplaces, count)
               : text.InternalSplitKeepEmptyEntries(sepList, lengthList, numReplaces, count);
    }

    public static string Remove(this string text, int startIndex) {
        
        // startIndex must be below text.Length, so an empty string always throws and
        // Remove(text.Length) is rejected rather than returning text.
        if (startIndex < 0 || startIndex >= text.Length) {
            throw new ArgumentOutOfRangeException("startIndex");
        }

        return text.Substring(0, startIndex);
    }

    public static string[] Split(this string value, char[] seperators, StringSplitOptions options) {
        string[] result;
        switch (options) {
        case StringSplitOptions.None:
                result = value.Split(seperators);
                break;
            case StringSplitOptions.RemoveEmptyEntries:
                // Splits with the string's own Split(char[]) and then filters out empty strings
                // with LINQ.
                result = value.Split(seperators).Where(x => !string.IsNullOrEmpty(x)).ToArray();
                break;
            default:
                throw new ArgumentOutOfRangeException("options");
        }
        return result;
    }

    public static MemberInfo[] GetMember(this Type source, string name, MemberTypes memberTypes, BindingFlags bindingFlags) {
        
        // Keeps only members whose MemberType equals memberTypes exactly, so pass a single member
        // kind; a combined mask such as Method | Property matches none.
        return source.GetMember(name, bindingFlags)
                .Where(x => x.MemberType == memberTypes)
                .ToArray();
    }
}
