/*
 * Abstract base for parsing the subfile data that follows a header. The constructor stores the
 * header and raw data, then calls ParseSubfiles immediately. Because of this, an override runs
 * before the derived constructor's body and must fill SubfileSet and TextBuffer from RawData and
 * Header alone.
 */
namespace DriverLicense
{
    using MelmeVel.DLIDLib.MediaFormats.PDF417;

    internal abstract class SubfileParser
    {
        internal string RawData;
        internal DriverLicenseHeader Header;
        internal Subfiles SubfileSet;
        internal string TextBuffer;

        public abstract void ParseSubfiles();

        internal SubfileParser(DriverLicenseHeader header, string data)
        {
            this.Header = header;
            this.RawData = data;
            this.ParseSubfiles();
        }

        public Subfiles SubfileCollection
        {
            get
            {
                return this.SubfileSet;
            }
        }

        internal string Text
        {
            get
            {
                return this.TextBuffer;
            }
        }
    }
}
