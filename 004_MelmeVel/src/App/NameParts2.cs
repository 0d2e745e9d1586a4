/*
 * Holds the parts of a person's name. Each getter turns a null field into an empty string, while
 * setters store values unchanged, and ToString lays the parts out with a string-table format.
 */
namespace App
{
    internal struct NameParts2
	{
		private string _LastName;
        private string _FirstName;
        private string _MiddleNames;
        private string _Suffix;
        private string _Prefix;
        private string _NameKind;
		/// <summary>
		/// Parameter order is Prefix, LastName, MiddleNames, FirstName, Suffix, which differs from
		/// the field order, so callers must pass middle names before the first name.
		/// </summary>
		internal NameParts2(string Prefix, string LastName, string MiddleNames, string FirstName, string Suffix)
		{
            // Clears all fields, including _NameKind, which this constructor does not set.
            this = default(NameParts2);
            _LastName = LastName;
            _FirstName = FirstName;
            _MiddleNames = MiddleNames;
            _Suffix = Suffix;
            _Prefix = Prefix;
		}

		// <summary> Last Name </summary>
		public string LastName
		{
			get 
			{
				if (_LastName == null)
				{
					return string.Empty;
				}
				else
				{
					return _LastName;
				}
			}
			set { _LastName = value; }
		}

		// <summary> First Name </summary>
		public string FirstName
		{
			get 
			{
				if (_FirstName == null)
				{
					return string.Empty;
				}
				else
				{
					return _FirstName;
				}
			}
			set { _FirstName = value; }
		}

		// <summary> Middle Name(s) </summary>
		public string MiddleNames
		{
			get 
			{
				if (_MiddleNames == null)
				{
					return string.Empty;
				}
				else
				{
					return _MiddleNames;
				}
			}
			set { _MiddleNames = value; }
		}

		// <summary> Name Suffix </summary>
		public string Suffix
		{
			get 
			{
				if (_Suffix == null)
				{
					return string.Empty;
				}
				else
				{
					return _Suffix;
				}
			}
			set { _Suffix = value; }
		}

		// <summary> Name Prefix </summary>
		public string Prefix
		{
			get 
			{
				if (_Prefix == null)
				{
					return string.Empty;
				}
				else
				{
					return _Prefix;
				}
			}
			set { _Prefix = value; }
		}
		public string NameKind
		{
			get { return _NameKind; }
		}

		/// <summary>
		/// Builds a String representation of the name metadata.
		/// </summary>
		public override string ToString()
		{
			// Format arguments are passed as NameKind, Prefix, LastName, MiddleNames, FirstName,
			// Suffix; no culture is given, so the current culture applies.
			return string.Format(StringTable.Get(14580), NameKind, Prefix, LastName, MiddleNames, FirstName, Suffix);
		}
	}
}
