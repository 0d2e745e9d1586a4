/*
 * Parses the fixed-layout header at the start of the subfile text. The layout is a leading
 * character matched against a resource string, three code characters, a five-character prefix, a
 * six-digit issuer number, a two-digit version, an optional two-digit jurisdiction version and a
 * revision slot. Issuer-specific layout variants are normalised by inserting or removing
 * characters in a local copy of the string, so that later fixed offsets line up. Each such edit
 * adjusts offset, so PayloadLength still counts positions in the caller's original string.
 * FormatException is rewrapped as ParseException, and versions above 9 raise
 * UpdateRequiredException.
 */
namespace DriverLicense
{
    using MelmeVel.DLIDLib;
    using Microsoft.VisualBasic.CompilerServices;
    using System;

    internal struct DriverLicenseHeader
    {
        /// <summary>
        /// These are the characters at indices 1 to 3 of the input. FirstCode is also joined with
        /// resource strings when searching the text for the Hawaii check.
        /// </summary>
        internal readonly char FirstCode;
        internal readonly char SecondCode;
        internal readonly char ThirdCode;
        public readonly string Prefix;
        public readonly Issuer IssuerId;
        public readonly byte AamvaVersion;
        public readonly byte JurisdictionVersion;
        public readonly byte RevisionNumber;
        /// <summary>
        /// Starts at 19, gains 2 when a jurisdiction version is present, loses 2 when the revision
        /// slot holds one of the two resource sequences, and finally has offset added to it.
        /// </summary>
        internal readonly int PayloadLength;

        internal DriverLicenseHeader(string subfileStr)
        {
            // Zeroes every field first, so any field a branch never assigns reads as its default
            // value.
            this = default(DriverLicenseHeader);
            // Inputs shorter than 19 characters are rejected before any fixed-offset Substring can
            // run past the end.
            if (subfileStr.Length < 19)
            {
                throw new InvalidFormatException(EmbeddedResources.hz(9878));
            }
            if (Operators.CompareString(Conversions.ToString(subfileStr[0]), EmbeddedResources.hz(2437), false) != 0)
            {
                throw new InvalidFormatException(EmbeddedResources.hz(9955));
            }
            this.FirstCode = subfileStr[1];
            this.SecondCode = subfileStr[2];
            this.ThirdCode = subfileStr[3];
            this.PayloadLength = 19;

            this.Prefix = subfileStr.Substring(4, 5);
            int offset = 0;
            // Two alternate prefixes are rewritten to the canonical resource prefix. Inserting a
            // character shifts the later fields right by one, so offset -1 keeps PayloadLength
            // relative to the original input.
            if (Operators.CompareString(this.Prefix, EmbeddedResources.hz(10044), false) == 0)
            {
                this.Prefix = EmbeddedResources.hz(10055);
                subfileStr = subfileStr.Insert(8, EmbeddedResources.hz(2568));
                offset = -1;
            }
            else if (Operators.CompareString(this.Prefix, EmbeddedResources.hz(10066), false) == 0)
            {
                // The insertion at index 2 moves the code characters, so SecondCode and ThirdCode
                // are read again from their new positions.
                subfileStr = subfileStr.Insert(2, EmbeddedResources.hz(10077));
                this.SecondCode = subfileStr[2];
                this.ThirdCode = subfileStr[3];
                this.Prefix = EmbeddedResources.hz(10055);
                offset = -1;
            }
            // After normalisation only two prefixes are accepted. Anything else throws with the
            // prefix appended to the message.
            if ((Operators.CompareString(this.Prefix, EmbeddedResources.hz(10080), false) != 0) && (Operators.CompareString(this.Prefix, EmbeddedResources.hz(10055), false) != 0))
            {
                throw new InvalidFormatException(EmbeddedResources.hz(10091) + this.Prefix);
            }

            Issuer detected = default(Issuer);
            try
            {
                // When the seven characters at index 9 equal FirstCode followed by the digits of
                // marker, four characters are removed. They go in descending index order (22, 19,
                // 16, 9) so each removal leaves the remaining positions unchanged. offset += 4
                // restores the original-length count.
                string sample = subfileStr.Substring(9, 7);
                string code = Conversions.ToString(this.FirstCode);
                int marker = 604429;
                if (Operators.CompareString(sample, code + marker.ToString(), false) == 0)
                {
                    subfileStr = subfileStr.Remove(22, 1);
                    subfileStr = subfileStr.Remove(19, 1);
                    subfileStr = subfileStr.Remove(16, 1);
                    subfileStr = subfileStr.Remove(9, 1);
                    offset += 4;
                }
                try
                {
                    // A numeric issuer number is cast straight to Issuer. Non-numeric text falls
                    // into the catch below, where IssuerId stays 0.
                    this.IssuerId = (Issuer)int.Parse(subfileStr.Substring(9, 6), LicensingModule.Culture);
                }
                catch (FormatException)
                {
                    // Two non-numeric forms are recognised. For the first, the jurisdiction
                    // version taken from the sixth character is kept only for version 1, because
                    // the switch below reassigns it for versions 2 to 9.
                    string iin = subfileStr.Substring(9, 6);
                    if (iin.StartsWith(EmbeddedResources.hz(10168)))
                    {
                        detected = Issuer.Alabama;
                        this.JurisdictionVersion = byte.Parse(Conversions.ToString(iin[5]));
                    }
                    else if (Operators.CompareString(iin, EmbeddedResources.hz(10179), false) == 0)
                    {
                        detected = Issuer.WestVirginia;
                        // Inserting the resource text at index 9 lengthens the copy, and offset is
                        // lowered by five to compensate.
                        subfileStr = subfileStr.Insert(9, EmbeddedResources.hz(10192));
                        offset -= 5;
                    }
                    else
                    {
                        throw new ParseException(EmbeddedResources.hz(10203) + iin);
                    }
                }
                // The listed issuer numbers are overridden with specific issuers. 636039 needs two
                // additional content patterns before it maps to Hawaii.
                int iinNumber = (int)this.IssuerId;
                if (iinNumber == 100930)
                {
                    detected = Issuer.Arkansas;
                }
                else if (iinNumber == 360010)
                {
                    detected = Issuer.NewYork;
                }
                else if (iinNumber == 360040)
                {
                    detected = Issuer.NorthCarolina;
                }
                else if (iinNumber == 360110)
                {
                    detected = Issuer.Delaware;
                }
                else if (iinNumber == 360180)
                {
                    detected = Issuer.Iowa;
                }
                else if (iinNumber == 360260)
                {
                    detected = Issuer.Arizona;
                }
                else if (iinNumber == 360290)
                {
                    detected = Issuer.Oregon;
                }
                else if (iinNumber == 360381)
                {
                    detected = Issuer.Minnesota;
                }
                else if (iinNumber == 360340)
                {
                    detected = Issuer.NorthDakota;
                }
                else if (iinNumber == 360370)
                {
                    detected = Issuer.Indiana;
                }
                else if (iinNumber == 636039
                    && subfileStr.Contains(Conversions.ToString(this.FirstCode) + EmbeddedResources.hz(10242) + Conversions.ToString(this.FirstCode))
                    && subfileStr.Contains(Conversions.ToString(this.FirstCode) + EmbeddedResources.hz(10253)))
                {
                    detected = Issuer.Hawaii;
                }
                // default(Issuer) stands for "no override", so IssuerId keeps the parsed or cast
                // value unless a branch above matched.
                if (detected != default(Issuer))
                {
                    this.IssuerId = detected;
                }
                // For Utah, when the first and third code characters are equal, ThirdCode is
                // replaced with a carriage return.
                if (this.IssuerId == Issuer.Utah && this.FirstCode == this.ThirdCode)
                {
                    this.ThirdCode = '\r';
                }
                // For Arizona and Iowa, a resource sequence at index 18 triggers an insertion at
                // 15 or 16, which moves the version fields to 15–16 and 17–18. offset -1
                // compensates for the inserted character.
                if (this.IssuerId == Issuer.Arizona)
                {
                    if ((subfileStr.IndexOf(EmbeddedResources.hz(4592)) == 18) || (subfileStr.IndexOf(EmbeddedResources.hz(4338)) == 18))
                    {
                        subfileStr = subfileStr.Insert(15, EmbeddedResources.hz(10264));
                        offset -= 1;
                    }
                }
                if (this.IssuerId == Issuer.Iowa)
                {
                    if ((subfileStr.IndexOf(EmbeddedResources.hz(4592)) == 18) || (subfileStr.IndexOf(EmbeddedResources.hz(4338)) == 18))
                    {
                        subfileStr = subfileStr.Insert(16, EmbeddedResources.hz(10267));
                        offset -= 1;
                    }
                }
                // Version 0 is rejected and version 1 keeps its current jurisdiction version.
                // Versions 2 to 9 read a jurisdiction version at 17–18 unless a resource sequence
                // starts at index 17. Anything higher requires an update.
                this.AamvaVersion = byte.Parse(subfileStr.Substring(15, 2));
                switch (this.AamvaVersion)
                {
                    case 0:
                        throw new InvalidFormatException(EmbeddedResources.hz(10270) + Conversions.ToString(this.AamvaVersion));

                    case 1:
                        break;

                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        if ((subfileStr.IndexOf(EmbeddedResources.hz(4592)) == 17) || (subfileStr.IndexOf(EmbeddedResources.hz(4338)) == 17))
                        {
                            this.JurisdictionVersion = 0;
                        }
                        else
                        {
                            // Example: version 3 with "01" at index 17 makes PayloadLength 21 and
                            // JurisdictionVersion 1.
                            this.PayloadLength += 2;
                            this.JurisdictionVersion = byte.Parse(subfileStr.Substring(17, 2));
                        }
                        break;

                    default:
                        throw new UpdateRequiredException(this.AamvaVersion);
                }
                // The two characters just before PayloadLength are checked. A resource sequence
                // there shrinks the length by 2, otherwise they are parsed as RevisionNumber.
                // Example: with PayloadLength 21 the code reads Substring(19, 2).
                if (subfileStr.Length >= this.PayloadLength)
                {
                    if ((Operators.CompareString(subfileStr.Substring(this.PayloadLength - 2, 2), EmbeddedResources.hz(4592), false) == 0) || (Operators.CompareString(subfileStr.Substring(this.PayloadLength - 2, 2), EmbeddedResources.hz(4338), false) == 0))
                    {
                        this.PayloadLength -= 2;
                    }
                    else
                    {
                        this.RevisionNumber = byte.Parse(subfileStr.Substring(this.PayloadLength - 2, 2));
                    }
                }
                // offset is applied last, so every comparison above uses positions in the edited
                // copy while the stored length refers to the original input.
                this.PayloadLength += offset;
            }
            catch (FormatException ex)
            {
                throw new ParseException(EmbeddedResources.hz(10339) + ex.Message, ex);
            }
        }

        public override string ToString()
        {
            return string.Format(LicensingModule.Culture, EmbeddedResources.hz(9710), this.Prefix, this.IssuerId, this.AamvaVersion, this.JurisdictionVersion);
        }
    }
}
