/*
 * Splits a list of name tokens into prefix, first, middle, last and suffix parts according to a
 * NameFormat code, and holds them in a struct whose part properties return an empty string in
 * place of null. The token-list constructor takes tokens from fixed positions at the front or end
 * of the list and removes each one it assigns. It asks SuffixRules.IsSuffixOrTitle whether a token
 * is a suffix or a prefix, and joins whatever remains into MiddleNames. A final step moves
 * anything after a space in the last name into MiddleNames.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using MelmeVel.DLIDLib.UnitNormalization;
using MelmeVel.DLIDLib;

namespace DriverLicense
{
    internal partial struct ParsedName
    {
        private string _Prefix;
        private string _LastName;
        private string _MiddleNames;
        private string _FirstName;
        private string _Suffix;
        private string _Source;

        internal ParsedName(string Prefix, string LastName, string MiddleNames, string FirstName, string Suffix)
        {
            // A struct constructor must assign every field before it calls members, so the struct
            // is zeroed first; the property setters below rely on that.
            this = new ParsedName();
            this.Prefix = Prefix;
            this.LastName = LastName;
            this.MiddleNames = MiddleNames;
            this.FirstName = FirstName;
            this.Suffix = Suffix;
        }
        /// <summary>
        /// The caller's list is changed in place: tokens assigned to single parts are removed,
        /// while tokens joined into MiddleNames stay in it. NameField is kept only as Source.
        /// </summary>
        private ParsedName(List<String> components, NameFormat NameFmt, string NameField)
        {

            this = new ParsedName();

            // quick sanity check
            int minComponents;
            // The LFM family reads a first and a last name from separate positions, so it needs
            // two tokens. LF and every other value pass with one token, so an empty list always
            // fails here. Unsupported formats are rejected later, by the default case of the
            // second switch.
            switch (NameFmt)
            {
                case NameFormat.LFM:
                case NameFormat.LFMT:
                case NameFormat.LFMS:
                case NameFormat.LFMST:
                    minComponents = 2;
                    break;

                default:
                    minComponents = 1;
                    break;
            }
            if (components.Count < minComponents)
                throw new ArgumentException("Expected at least " + minComponents + " components in name.", nameof(components));

            this._Source = NameField;

            // extract components
            switch (NameFmt)
            {
                // The first token becomes FirstName. The next token becomes Suffix if
                // IsSuffixOrTitle(token, false) accepts it, or Prefix if the one-argument call
                // does, but only while another token remains after it to serve as LastName.
                case NameFormat.LFM:
                    {
                        FirstName = components[0]; components.RemoveAt(0);
                        if (components.Count > 1 && SuffixRules.IsSuffixOrTitle(components[0], false))
                        {
                            this.Suffix = components[0]; components.RemoveAt(0);
                        }
                        else if (components.Count > 1 && SuffixRules.IsSuffixOrTitle(components[0]))
                        {
                            this.Prefix = components[0]; components.RemoveAt(0);
                        }

                        this.LastName = components[0]; components.RemoveAt(0);

                        // The last remaining token is tested the same way, so a suffix or prefix
                        // found here overwrites one taken from the second position.
                        if (components.Count > 0)
                        {
                            if (SuffixRules.IsSuffixOrTitle(components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))], false))
                            {
                                this.Suffix = components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))];
                                components.RemoveAt(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1))));
                            }
                            else if (SuffixRules.IsSuffixOrTitle(components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))]))
                            {
                                this.Prefix = components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))];
                                components.RemoveAt(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1))));
                            }
                        }

                        // Tokens still left are joined with single spaces; for example, ["ANN",
                        // "MARIE"] becomes "ANN MARIE".
                        if (components.Count > 0)
                        {
                            this.MiddleNames = Microsoft.VisualBasic.Strings.Join(components.ToArray(), " ");
                        }
                        break;
                    }

                // Same as LFM, except that the second token always becomes LastName, with no
                // suffix or prefix test before it.
                case NameFormat.LFMT:
                    {
                        FirstName = components[0]; components.RemoveAt(0);

                        this.LastName = components[0]; components.RemoveAt(0);

                        if (components.Count > 0)
                        {
                            if (SuffixRules.IsSuffixOrTitle(components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))], false))
                            {
                                this.Suffix = components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))];
                                components.RemoveAt(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1))));
                            }
                            else if (SuffixRules.IsSuffixOrTitle(components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))]))
                            {
                                this.Prefix = components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))];
                                components.RemoveAt(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1))));
                            }
                        }

                        if (components.Count > 0)
                        {
                            this.MiddleNames = Microsoft.VisualBasic.Strings.Join(components.ToArray(), " ");
                        }
                        break;
                    }

                case NameFormat.LFMS:
                    {
                        // Example: ["DOE", "JANE", "B", "JR"] gives LastName "DOE". Three tokens
                        // remain, so "JR" is tested with true, and if it is accepted it becomes
                        // Suffix. "B" then becomes FirstName and "JANE" becomes MiddleNames.
                        LastName = components[0]; components.RemoveAt(0);

                        // The second argument to IsSuffixOrTitle is true only when more than two
                        // tokens remain, so with exactly two left the check is made with false and
                        // only the prefix test can differ.
                        if (components.Count > 1 && SuffixRules.IsSuffixOrTitle(components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))], (components.Count > 2)))
                        {
                            this.Suffix = components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))];
                            components.RemoveAt(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1))));
                        }
                        else if (components.Count > 1 && SuffixRules.IsSuffixOrTitle(components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))]))
                        {
                            this.Prefix = components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))];
                            components.RemoveAt(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1))));
                        }

                        // The first name is taken from the end after any suffix or prefix is
                        // removed, so with LastName first the given name is expected last. A
                        // lone remaining token is kept as the first name.
                        this.FirstName = components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))]; components.RemoveAt(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1))));

                        if (components.Count > 0)
                        {
                            this.MiddleNames = Microsoft.VisualBasic.Strings.Join(components.ToArray(), " ");
                        }
                        break;
                    }

                case NameFormat.LFMST:
                    {
                        // The last token becomes FirstName before anything else, and then the
                        // first token becomes LastName. Only a suffix test follows, with no prefix
                        // test, and with exactly two input tokens no token is left for it.
                        this.FirstName = components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))];
                        components.RemoveAt(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1))));

                        LastName = components[0]; components.RemoveAt(0);

                        if (components.Count > 0 && SuffixRules.IsSuffixOrTitle(components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))], false))
                        {
                            this.Suffix = components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))];
                            components.RemoveAt(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1))));
                        }

                        if (components.Count > 0)
                        {
                            this.MiddleNames = Microsoft.VisualBasic.Strings.Join(components.ToArray(), " ");
                        }
                        break;
                    }

                case NameFormat.LF:
                    {
                        // Only one token is required here. FirstName is never set and reads back
                        // as empty, and any tokens after the last name become MiddleNames unless
                        // the final one is accepted as a suffix.
                        LastName = components[0]; components.RemoveAt(0);

                        if (components.Count > 0 && SuffixRules.IsSuffixOrTitle(components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))], false))
                        {
                            this.Suffix = components[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1)))];
                            components.RemoveAt(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger((checked(components.Count - 1))));
                        }

                        if (components.Count > 0)
                        {
                            this.MiddleNames = Microsoft.VisualBasic.Strings.Join(components.ToArray(), " ");
                        }
                        break;
                    }

                default:
                    // Reached only for formats not handled above, since the count check has
                    // already passed.
                    throw new ArgumentException("Unsupported name format type: " + NameFmt.ToString() + ".", nameof(NameFmt));

            }

            // sanity checks
            if (!string.IsNullOrEmpty(this._LastName))
            {
                // A last name containing a space is split at the first space. The part after it
                // replaces MiddleNames entirely, discarding any middle names found above. Example:
                // LastName "VAN DYKE" with MiddleNames "LEE" ends as LastName "VAN" and
                // MiddleNames "DYKE".
                int spacePos = this._LastName.IndexOf(" ");
                if (spacePos > -1)
                {
                    this._MiddleNames = this._LastName.Substring(checked(spacePos + 1));
                    this._LastName = this._LastName.Substring(0, spacePos);
                }
            }
        }

        /// <summary>
        /// These five getters map a null field to string.Empty, so they never return null.
        /// </summary>
        public string Prefix
        {
            get { if (_Prefix == null) return string.Empty; return _Prefix; }
            set { _Prefix = value; }
        }
        public string LastName
        {
            get { if (_LastName == null) return string.Empty; return _LastName; }
            set { _LastName = value; }
        }
        public string MiddleNames
        {
            get { if (_MiddleNames == null) return string.Empty; return _MiddleNames; }
            set { _MiddleNames = value; }
        }
        public string FirstName
        {
            get { if (_FirstName == null) return string.Empty; return _FirstName; }
            set { _FirstName = value; }
        }
        public string Suffix
        {
            get { if (_Suffix == null) return string.Empty; return _Suffix; }
            set { _Suffix = value; }
        }
        /// <summary>
        /// Source has no such mapping and is null for values built with the public constructor,
        /// which never sets _Source.
        /// </summary>
        public string Source
        {
            get { return _Source; }
        }

        public override string ToString()
        {
            var format = "Barcode format: {0}\tLast: {1}\tFirst: {2}\tSuffix: {3}\tMid: {4}\tTrunc: {5}";
            // The arguments fill the placeholders in the order Source, Prefix, LastName,
            // MiddleNames, FirstName, Suffix.
            return string.Format(format, Source, Prefix, LastName, MiddleNames, FirstName, Suffix);

        }
    }
}
