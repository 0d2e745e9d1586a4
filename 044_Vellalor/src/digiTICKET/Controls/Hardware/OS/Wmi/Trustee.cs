/*
 * Holds the fields of a trustee record: domain, name, SID bytes and length, SID text and a
 * creation time, each exposed through a public getter and a private setter.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi
{
	/// <summary>
	/// The setters are private and nothing in this class calls them, so the values stay at their
	/// defaults (null or zero) unless they are set from inside the class.
	/// </summary>
	internal class __Trustee
	{
        public string Domain
        {
            get
            {
                return _Domain;
            }

            private set
            {
                _Domain = value;
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }

            private set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// The getter returns the stored array itself, so callers can change its bytes; SidLength
        /// is a separate field that nothing here keeps in step with it.
        /// </summary>
        public byte[] SID
        {
            get
            {
                return _SID;
            }

            private set
            {
                _SID = value;
            }
        }

        public UInt32 SidLength
        {
            get
            {
                return _SidLength;
            }

            private set
            {
                _SidLength = value;
            }
        }

        public string SidString
        {
            get
            {
                return _SidString;
            }

            private set
            {
                _SidString = value;
            }
        }

        public UInt64 TIME_CREATED
        {
            get
            {
                return _TIME_CREATED;
            }

            private set
            {
                _TIME_CREATED = value;
            }
        }

        private string _Domain;
        private string _Name;
        private byte[] _SID;
        private UInt32 _SidLength;
        private string _SidString;
        private UInt64 _TIME_CREATED;
	}

    internal abstract class Win32_Trustee
        : __Trustee
    {
        /// <summary>
        /// A protected constructor on an abstract class means only derived types can create
        /// instances.
        /// </summary>
        protected Win32_Trustee()
        {
        }
    }
}
