/*
 * Defines subfile parsing classes: an abstract base that parses on construction, a ten-character
 * version record, a DL subfile descriptor and an empty placeholder.
 */
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.MediaFormats.PDF417;
using System;

namespace App
{
	#region SubfileBase Class (Abstract)
	internal abstract class SubfileBase
	{
        internal string RawData;
		internal DlidHeader Header;
		internal Subfiles ParsedSubfiles;
		internal string Remainder;

		abstract public void ParseSubfiles();
		internal SubfileBase(DlidHeader header, string data)
		{
			this.Header = header;
			RawData = data;
			// ParseSubfiles runs inside the base constructor, after RawData and Header are set but
			// before any derived constructor body runs, so overrides may rely only on these fields
			// and on derived field initializers.
			this.ParseSubfiles();
		}

        public Subfiles SubfileCollection
        {
            get { return ParsedSubfiles; }
        }

        internal string RemainderText
        {
            get { return Remainder; }
        }
	}
	#endregion

	#region Version Subfile
	internal sealed class VersionSubfile
	{
		public string Prefix;
		public ushort MajorVersion;
		public ushort MinorVersion;

		internal VersionSubfile(string t, bool ForceAsciiMode = false)
		{
			// Requires exactly 10 characters: two prefix characters followed by two four-character
			// version fields.
			if (t.Length != 10) {
				throw new System.ArgumentException(StringTable.Get(10742) + t.Length.ToString(SharedState.Culture));
			}
			Prefix = Microsoft.VisualBasic.Strings.Left(t, 2);
			if (ForceAsciiMode)
			{
				// In ASCII mode the fields are raw bytes, read with BitConverter in platform byte
				// order rather than as decimal digits.
				System.Byte[] ByteArrayT = System.Text.Encoding.Default.GetBytes(t);
				MajorVersion = System.BitConverter.ToUInt16(ByteArrayT, 2);
				MinorVersion = System.BitConverter.ToUInt16(ByteArrayT, 6);
			}
			else
			{
				// For example, "AB00120003" gives MajorVersion 12 and MinorVersion 3.
				MajorVersion = System.UInt16.Parse(t.Substring(2, 4));
				MinorVersion = System.UInt16.Parse(t.Substring(6, 4));
			}
		}

		public override string ToString()
		{
			const string Format = "Type: {0}, Offset: {1}, Length: {2}";

			return string.Format(SharedState.Culture, Format, Prefix, MajorVersion, MinorVersion);
		}
	}
	#endregion

	#region DL Subfile
	internal sealed class DlSubfile : FieldParser
	{
		public const int MinimumLength = 9;
		public readonly string SubfileType;
		public readonly Byte Revision;
		public readonly ushort DataLength;
		public readonly Byte FirstFlag;
		public readonly Byte SecondFlag;

		internal DlSubfile(string t) : base(t)
		{
			if (t.Length < MinimumLength)
			{
				throw new InvalidFormatException("Cannot read past the end of the string.");
			}

            // Fields are consumed in order by the FieldParser base: a four-character type that
            // must start with DL, then a digit, a UInt16 and two bytes.
            this.SubfileType = EatChars(4);
			if (!SubfileType.StartsWith("DL"))
			{
				throw new InvalidFormatException("Expected a descriptor that specifies the DL subfile type.");
			}
            Revision = EatDigit();
            DataLength = EatUInt16();
            FirstFlag = EatByte();
            SecondFlag = EatByte();
		}

		public override string ToString()
		{
			const string Format = "Descriptor: {0}, Version Number: {1}, Length: {2}, Number of DataElements: {3}, Unused: {4}";

			return string.Format(SharedState.Culture, Format, SubfileType, Revision, DataLength, FirstFlag, SecondFlag);
		}
	}
	#endregion

	#region Null Subfile
	/// <summary>
	/// Has no state or behavior beyond construction.
	/// </summary>
	internal sealed class NullSubfile
	{
		public NullSubfile()
		{
		}
	}
	#endregion
}
