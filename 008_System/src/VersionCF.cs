using System.Globalization;

namespace System
{
    /// <summary>
    /// Represents the version number of an assembly, operating system, or the common language runtime. This class cannot be inherited.
    /// </summary>
    public class VersionCF : ICloneable, IComparable, IComparable<VersionCF>, IComparable<Version>, IEquatable<VersionCF>, IEquatable<Version>
    {
        /// <summary>
        /// Gets the value of the build component of the version number for the current <see cref="VersionCF" /> object.
        /// </summary>
        public int Build { get; private set; }

        /// <summary>
        /// Gets the value of the major component of the version number for the current <see cref="VersionCF" /> object.
        /// </summary>
        public int Major { get; private set; }

        /// <summary>
        /// Gets the high 16 bits of the revision number. 
        /// </summary>
        public short MajorRevision { get { return (short)(this.Revision >> 16); } }
        /// <summary>
        /// Gets the value of the minor component of the version number for the current <see cref="VersionCF" /> object.
        /// </summary>
        public int Minor { get; private set; }

        /// <summary>
        /// Gets the low 16 bits of the revision number. 
        /// </summary>
        public short MinorRevision { get { return (short)(this.Revision & 0xFFFF); } }

        /// <summary>
        /// Gets the value of the revision component of the version number for the current <see cref="VersionCF" /> object.
        /// </summary>
        public int Revision { get; private set; }

        /// <summary>
        /// Build and Revision start at -1, meaning not defined; ToString then omits them.
        /// </summary>
        private VersionCF()
        {
            this.Build = -1;
            this.Revision = -1;
            this.Major = 0;
            this.Minor = 0;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="VersionCF" /> class using the specified string.
        /// </summary>
        /// <param name="version">A string containing the major, minor, build, and revision numbers, where each number is delimited with a period character ('.').</param>
        public VersionCF(string version)
            : this()
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            // Needs two to four dot-separated parts; "1" or "1.2.3.4.5" throw ArgumentException.
            // Parts that are not numbers throw from int.Parse.
            string[] separatedVersion = version.Split('.');
            int partCount = separatedVersion.Length;

            if (partCount < 2 || partCount > 4)
            {
                throw new ArgumentException(string.Format("Invalid version '{0}'", version));
            }

            this.Major = int.Parse(separatedVersion[0], CultureInfo.InvariantCulture);

            if (this.Major < 0)
            {
                throw new ArgumentOutOfRangeException("version");
            }

            this.Minor = int.Parse(separatedVersion[1], CultureInfo.InvariantCulture);

            if (this.Minor < 0)
            {
                throw new ArgumentOutOfRangeException("version");
            }

            if (partCount > 2)
            {
                this.Build = int.Parse(separatedVersion[2], CultureInfo.InvariantCulture);

                if (this.Build < 0)
                {
                    throw new ArgumentOutOfRangeException("version");
                }

                if (partCount > 3)
                {
                    this.Revision = int.Parse(separatedVersion[3], CultureInfo.InvariantCulture);

                    if (this.Revision < 0)
                    {
                        throw new ArgumentOutOfRangeException("version");
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionCF" /> class with the specified major and minor values.
        /// </summary>
        /// <param name="major">The major version number. </param>
        /// <param name="minor">The minor version number. </param>
        public VersionCF(int major, int minor)
            : this()
        {
            if (major < 0)
            {
                throw new ArgumentOutOfRangeException("major");
            }

            if (minor < 0)
            {
                throw new ArgumentOutOfRangeException("minor");
            }

            this.Major = major;
            this.Minor = minor;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionCF" /> class with the specified major, minor, and build values.
        /// </summary>
        /// <param name="major">The major version number. </param>
        /// <param name="minor">The minor version number. </param>
        /// <param name="build">The build number. </param>
        public VersionCF(int major, int minor, int build)
            : this(major, minor)
        {
            if (build < 0)
            {
                throw new ArgumentOutOfRangeException("build");
            }

            this.Build = build;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionCF" /> class, using the specified major, minor, build, and revision values.
        /// </summary>
        /// <param name="major">The major version number. </param>
        /// <param name="minor">The minor version number. </param>
        /// <param name="build">The build number. </param>
        /// <param name="revision">The revision number. </param>
        public VersionCF(int major, int minor, int build, int revision)
            : this(major, minor, build)
        {
            if (revision < 0)
            {
                throw new ArgumentOutOfRangeException("revision");
            }

            this.Revision = revision;
        }

        /// <summary>
        /// Creates a new <see cref="Object" /> that is a deep copy of the current <see cref="VersionCF" /> object.
        /// </summary>
        /// <returns>An object that is a deep copy of the current version.</returns>
        public object Clone()
        {
            // The parameterless constructor is used so no validation runs, copying -1 Build and
            // Revision unchanged.
            VersionCF newVersion = new VersionCF();

            newVersion.Major = this.Major;
            newVersion.Minor = this.Minor;
            newVersion.Build = this.Build;
            newVersion.Revision = this.Revision;

            return newVersion;
        }

        #region CompareTo
        /// <summary>
        /// Compares the current <see cref="VersionCF" /> object to a specified <see cref="Object" /> and indicates whether the current <see cref="VersionCF" /> is earlier than, the same as, or later than the specified version.
        /// </summary>
        /// <param name="version">An <see cref="Object" />. </param>
        /// <returns>An <see cref="Int32" /> having one of the following values.<br /><b>Return value</b><br /><b>Description</b><br /><b>Less than 0</b><br />The current <see cref="VersionCF" /> object is a version before <i>version</i>.<br /><b>Zero</b><br />The current <see cref="VersionCF" /> is the same as <i>version</i>.<br /><b>Greater than 0</b><br />The current <see cref="VersionCF" /> object is a version subsequent to <i>version</i>.<br /><b>Greater than 0<br /></b><i>version</i> is a null reference (<i>Nothing</i> in Visual Basic).</returns>
        public int CompareTo(object version)
        {
            VersionCF v = version as VersionCF;

            if (!ReferenceEquals(v, null))
            {
                return this.CompareTo(v);
            }

            // Any object that is neither a VersionCF nor a Version becomes null here and so
            // compares as greater, giving 1.
            return this.CompareTo(version as Version);
        }

        /// <summary>
        /// Compares the current <see cref="VersionCF" /> object to a specified <see cref="Version" /> and indicates whether the current <see cref="VersionCF" /> is earlier than, the same as, or later than the specified version.
        /// </summary>
        /// <param name="value">The <see cref="Version" />. </param>
        /// <returns>An <see cref="Int32" /> having one of the following values.<br /><b>Return value</b><br /><b>Description</b><br /><b>Less than 0</b><br />The current <see cref="VersionCF" /> object is a version before <i>version</i>.<br /><b>Zero</b><br />The current <see cref="VersionCF" /> is the same as <i>version</i>.<br /><b>Greater than 0</b><br />The current <see cref="VersionCF" /> object is a version subsequent to <i>version</i>.<br /><b>Greater than 0<br /></b><i>version</i> is a null reference (<i>Nothing</i> in Visual Basic).</returns>
        public int CompareTo(Version value)
        {
            if (ReferenceEquals(value, null))
            {
                return 1;
            }

            if (this.Major != value.Major)
            {
                return (this.Major > value.Major) ? 1 : -1;
            }

            if (this.Minor != value.Minor)
            {
                return (this.Minor > value.Minor) ? 1 : -1;
            }

            // An undefined Build of -1 sorts before 0, so 1.2 is less than 1.2.0.
            if (this.Build != value.Build)
            {
                return (this.Build > value.Build) ? 1 : -1;
            }

            if (this.Revision != value.Revision)
            {
                return (this.Revision > value.Revision) ? 1 : -1;
            }

            return 0;
        }

        /// <summary>
        /// Compares the current <see cref="VersionCF" /> object to a specified <see cref="VersionCF" /> and indicates whether the current <see cref="VersionCF" /> is earlier than, the same as, or later than the specified version.
        /// </summary>
        /// <param name="value">The <see cref="VersionCF" />. </param>
        /// <returns>An <see cref="Int32" /> having one of the following values.<br /><b>Return value</b><br /><b>Description</b><br /><b>Less than 0</b><br />The current <see cref="VersionCF" /> object is a version before <i>version</i>.<br /><b>Zero</b><br />The current <see cref="VersionCF" /> is the same as <i>version</i>.<br /><b>Greater than 0</b><br />The current <see cref="VersionCF" /> object is a version subsequent to <i>version</i>.<br /><b>Greater than 0<br /></b><i>version</i> is a null reference (<i>Nothing</i> in Visual Basic).</returns>
        public int CompareTo(VersionCF value)
        {
            if (ReferenceEquals(value, null))
            {
                return 1;
            }

            if (this.Major != value.Major)
            {
                return (this.Major > value.Major) ? 1 : -1;
            }

            if (this.Minor != value.Minor)
            {
                return (this.Minor > value.Minor) ? 1 : -1;
            }

            if (this.Build != value.Build)
            {
                return (this.Build > value.Build) ? 1 : -1;
            }

            if (this.Revision != value.Revision)
            {
                return (this.Revision > value.Revision) ? 1 : -1;
            }

            return 0;
        }
        #endregion

        #region Equals
        /// <summary>
        /// Returns a value indicating whether the current <see cref="VersionCF" /> object is equal to a specified <see cref="Version" /> object.
        /// </summary>
        /// <param name="obj">A <see cref="Version" /> object to compare to the current <see cref="VersionCF" />. </param>
        /// <returns>
        /// <b>true</b> if the current <see cref="VersionCF" />  object and <i>obj</i>  are both <see cref="VersionCF" /> objects, and every component of the current <see cref="VersionCF" /> matches the corresponding component of <i>obj</i>; otherwise, <b>false</b>.
        /// </returns>
        public bool Equals(Version obj)
        {
            bool equal = false;

            if (!ReferenceEquals(obj, null))
            {
                equal = (this.Major == obj.Major) && (this.Minor == obj.Minor) &&
                         (this.Build == obj.Build) && (this.Revision == obj.Revision);
            }

            return equal;
        }

        /// <summary>
        /// Returns a value indicating whether the current <see cref="VersionCF" /> object is equal to a specified <see cref="VersionCF" /> object.
        /// </summary>
        /// <param name="obj">A <see cref="VersionCF" /> object to compare to the current <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if the current <see cref="VersionCF" /> object and <i>obj</i> are both <see cref="VersionCF" /> objects, and every component of the current <see cref="VersionCF" /> matches the corresponding component of <i>obj</i>; otherwise, <b>false</b>.</returns>
        public bool Equals(VersionCF obj)
        {
            bool equal = false;

            if (!ReferenceEquals(obj, null))
            {
                equal = (this.Major == obj.Major) && (this.Minor == obj.Minor) &&
                         (this.Build == obj.Build) && (this.Revision == obj.Revision);
            }

            return equal;
        }

        /// <summary>
        /// Compares the current <see cref="VersionCF" /> object to a second object and returns a value indicating whether the current <see cref="VersionCF" /> is equal to the second object.
        /// </summary>
        /// <param name="obj">The object to compare to the current <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if <i>obj</i> is a <see cref="VersionCF" /> object, and its <see cref="Major" />, <see cref="Minor" />, <see cref="Build" />,  and <see cref="Revision" /> components equal the corresponding components of the current <see cref="VersionCF" /> object; otherwise <b>false</b>.</returns>
        public override bool Equals(object obj)
        {
            VersionCF v = obj as VersionCF;

            if (!ReferenceEquals(v, null))
            {
                return this.Equals(v);
            }

            // Equal to a System.Version with the same four components, which makes equality hold
            // across both types.
            return this.Equals(obj as Version);
        }
        #endregion

        /// <summary>
        /// Calculates the hash code for the current <see cref="VersionCF" /> object.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            int hash = 0;
            hash |= (this.Major & 0x0F) << 28;
            hash |= (this.Minor & 0xFF) << 20;
            hash |= (this.Build & 0xFF) << 12;
            hash |= (this.Revision & 0xFFF);

            return hash;
        }
        
        /// <summary>
        /// Converts the value of the current <see cref="VersionCF" /> object to its equivalent <see cref="String" /> representation.
        /// </summary>
        /// <returns>An <see cref="String" /> representation of the values of the major, minor, build, and revision components of the current <see cref="VersionCF" /> object, as depicted in the following format. Each component is separated by a period character ('.'). Square brackets ('[' and ']') indicate a component that will not appear in the return value if the component is not defined: major.minor[.build[.revision]]</returns>
        public override string ToString()
        {
            // Prints only the components that are defined: "1.2" when Build is -1 and "1.2.3" when
            // only Revision is -1.
            return (this.Build == -1) ?
                                    this.ToString(2) :
                                    ((this.Revision == -1) ? this.ToString(3) : this.ToString(4));
        }
        /// <summary>
        /// Converts the value of the current <see cref="VersionCF" /> object to its equivalent <see cref="String" /> representation.
        /// </summary>
        /// <param name="fieldCount">The number of components to return. The <i>fieldCount</i> ranges from 0 to 4. </param>
        /// <returns>
        /// Returns an <see cref="String" />, where each component is separated by a period character ('.'). The number of components depends on the <i>fieldCount</i> parameter.
        /// </returns>
        /// <exception cref="ArgumentException"><i>fieldCount</i> is invalid, or <i>fieldcount</i> indicates the revision component is returned, but the build component is not defined.</exception>
        public string ToString(int fieldCount)
        {
            string value;

            switch (fieldCount)
            {
                case 0:
                    value = string.Empty;
                    break;
                case 1:
                    value = "{0}";
                    break;
                case 2:
                    value = "{0}.{1}";
                    break;
                case 3:
                    if (this.Build == -1)
                    {
                        throw new ArgumentOutOfRangeException("fieldCount");
                    }

                    value = "{0}.{1}.{2}";
                    break;
                case 4:
                    // With a defined Build but Revision -1, four fields print "-1" as the last
                    // part.
                    if (this.Build == -1)
                    {
                        throw new ArgumentOutOfRangeException("fieldCount");
                    }

                    value = "{0}.{1}.{2}.{3}";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("fieldCount");
            }

            return string.Format(value, this.Major, this.Minor, this.Build, this.Revision);
        }

        /// <summary>
        /// Converts the string representation of a version number to its Version equivalent.
        /// </summary>
        /// <param name="version">A string that contains a version number to convert.</param>
        /// <param name="result">When this method returns, contains a Version object that is equivalent to the version number specified in the version parameter, if the conversion succeeded, or a null reference (Nothing in Visual Basic) if the conversion failed. The conversion fails if version is a null reference (Nothing), does not have the correct format, or represents a number less than zero. This parameter is passed uninitialized.</param>
        public static bool TryParse(string version, out Version result)
        {
            int major;
            int minor;
            int build = 0;
            int revision = 0;

            result = null;

            if (version != null)
            {
                // break up the version (by '.') and keep each piece
                string[] pieces = version.Split('.');

                if (pieces.Length > 1 && pieces.Length < 5)
                {
                    if (TryParseComponent(pieces[0], out major) &&
                        TryParseComponent(pieces[1], out minor) &&
                        (pieces.Length < 3 || TryParseComponent(pieces[2], out build)) &&
                        (pieces.Length < 4 || TryParseComponent(pieces[3], out revision)))
                    {
                        result = new Version(major, minor, build, revision);
                    }
                }
            }

            return result != null;
        }

        private static bool TryParseComponent(string value, out int result)
        {
            // Rejects negative numbers as well as text that does not parse.
            return Int32CF.TryParse(value, out result) && result > -1;
        }

        #region Compare Operators
        /// <summary>
        /// Indicates whether two specified <see cref="VersionCF" /> are equal.
        /// </summary>
        /// <param name="v1">The first <see cref="VersionCF" />. </param>
        /// <param name="v2">The second <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if the <i>v1</i> and <i>v2</i> are equal; otherwise, <b>false</b>.</returns>
        public static bool operator ==(VersionCF v1, VersionCF v2)
        {
            return ReferenceEquals(v1, null) ? ReferenceEquals(v2, null) : v1.Equals(v2);
        }


        /// <summary>
        /// Indicates whether two specified <see cref="VersionCF" /> are equal.
        /// </summary>
        /// <param name="v1">The <see cref="VersionCF" />. </param>
        /// <param name="v2">The <see cref="Version" />. </param>
        /// <returns><b>true</b> if the <i>v1</i> and <i>v2</i> are equal; otherwise, <b>false</b>.</returns>
        public static bool operator ==(VersionCF v1, Version v2)
        {
            return ReferenceEquals(v1, null) ? ReferenceEquals(v2, null) : v1.Equals(v2);
        }

        /// <summary>
        /// Indicates whether two specified <see cref="VersionCF" /> are equal.
        /// </summary>
        /// <param name="v1">The <see cref="Version" />. </param>
        /// <param name="v2">The <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if the <i>v1</i> and <i>v2</i> are equal; otherwise, <b>false</b>.</returns>
        public static bool operator ==(Version v1, VersionCF v2)
        {
            return ReferenceEquals(v2, null) ? ReferenceEquals(v1, null) : v2.Equals(v1);
        }

        /// <summary>
        /// Indicates whether a specified <see cref="VersionCF" /> is greater than another specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The first <see cref="VersionCF" />. </param>
        /// <param name="v2">The second <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is greater than <i>v2</i>; otherwise, <b>false</b>.</returns>
        public static bool operator >(VersionCF v1, VersionCF v2)
        {
            // Each greater-than operator swaps its operands and reuses less-than, so a null v2
            // throws ArgumentNullException naming v1.
            return v2 < v1;
        }

        /// <summary>
        /// Indicates whether the first specified <see cref="VersionCF" /> is greater than the second specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The <see cref="VersionCF" />. </param>
        /// <param name="v2">The <see cref="Version" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is greater than <i>v2</i>; otherwise, <b>false</b>.</returns>
        public static bool operator >(VersionCF v1, Version v2)
        {
            return v2 < v1;
        }

        /// <summary>
        /// Indicates whether the first specified <see cref="VersionCF" /> is greater than the second specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The <see cref="Version" />. </param>
        /// <param name="v2">The <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is greater than <i>v2</i>; otherwise, <b>false</b>.</returns>
        public static bool operator >(Version v1, VersionCF v2)
        {
            return v2 < v1;
        }

        /// <summary>
        /// Indicates whether a specified <see cref="VersionCF" /> is greater than or equal to another specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The first <see cref="VersionCF" />. </param>
        /// <param name="v2">The second <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is greater than or equal to <i>v2</i>; otherwise, <b>false</b>.</returns>
        public static bool operator >=(VersionCF v1, VersionCF v2)
        {
            return v2 <= v1;
        }

        /// <summary>
        /// Indicates whether the first specified <see cref="VersionCF" /> is greater than or equal to the second specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The <see cref="VersionCF" />. </param>
        /// <param name="v2">The <see cref="Version" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is greater than or equal to <i>v2</i>; otherwise, <b>false</b>.</returns>
        public static bool operator >=(VersionCF v1, Version v2)
        {
            return v2 <= v1;
        }

        /// <summary>
        /// Indicates whether the first specified <see cref="VersionCF" /> is greater than or equal to the second specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The <see cref="Version" />. </param>
        /// <param name="v2">The <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is greater than or equal to <i>v2</i>; otherwise, <b>false</b>.</returns>
        public static bool operator >=(Version v1, VersionCF v2)
        {
            return v2 <= v1;
        }

        /// <summary>
        /// Indicates whether two specified <see cref="VersionCF" /> are not equal.
        /// </summary>
        /// <param name="v1">The first <see cref="VersionCF" />. </param>
        /// <param name="v2">The second <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if the <i>v1</i> and <i>v2</i> are not equal; otherwise, <b>false</b>.</returns>
        public static bool operator !=(VersionCF v1, VersionCF v2)
        {
            return !(v1 == v2);
        }

        /// <summary>
        /// Indicates whether two specified <see cref="VersionCF" /> are not equal.
        /// </summary>
        /// <param name="v1">The <see cref="VersionCF" />. </param>
        /// <param name="v2">The <see cref="Version" />. </param>
        /// <returns><b>true</b> if the <i>v1</i> and <i>v2</i> are not equal; otherwise, <b>false</b>.</returns>
        public static bool operator !=(VersionCF v1, Version v2)
        {
            return !(v1 == v2);
        }

        /// <summary>
        /// Indicates whether two specified <see cref="VersionCF" /> are not equal.
        /// </summary>
        /// <param name="v1">The <see cref="Version" />. </param>
        /// <param name="v2">The <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if the <i>v1</i> and <i>v2</i> are not equal; otherwise, <b>false</b>.</returns>
        public static bool operator !=(Version v1, VersionCF v2)
        {
            return !(v1 == v2);
        }

        /// <summary>
        /// Indicates whether a specified <see cref="VersionCF" /> is less than another specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The first <see cref="VersionCF" />. </param>
        /// <param name="v2">The second <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is less than <i>v2</i>; otherwise, <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException"><i>v1</i> is a null reference (<i>Nothing</i> in Visual Basic).</exception>
        public static bool operator <(VersionCF v1, VersionCF v2)
        {
            if (ReferenceEquals(v1, null))
            {
                throw new ArgumentNullException("v1");
            }

            return v1.CompareTo(v2) < 0;
        }

        /// <summary>
        /// Indicates whether a specified <see cref="VersionCF" /> is less than another specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The <see cref="VersionCF" />. </param>
        /// <param name="v2">The <see cref="Version" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is less than <i>v2</i>; otherwise, <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException"><i>v1</i> is a null reference (<i>Nothing</i> in Visual Basic).</exception>
        public static bool operator <(VersionCF v1, Version v2)
        {
            if (ReferenceEquals(v1, null))
            {
                throw new ArgumentNullException("v1");
            }

            return v1.CompareTo(v2) < 0;
        }

        /// <summary>
        /// Indicates whether a specified <see cref="VersionCF" /> is less than another specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The <see cref="Version" />. </param>
        /// <param name="v2">The <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is less than <i>v2</i>; otherwise, <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException"><i>v1</i> is a null reference (<i>Nothing</i> in Visual Basic).</exception>
        public static bool operator <(Version v1, VersionCF v2)
        {
            if (ReferenceEquals(v1, null))
            {
                throw new ArgumentNullException("v1");
            }

            return !ReferenceEquals(v2, null) && v2.CompareTo(v1) > 0;
        }

        /// <summary>
        /// Indicates whether a specified <see cref="VersionCF" /> is less than or equal to another specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The first <see cref="VersionCF" />. </param>
        /// <param name="v2">The second <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is less than or equal to <i>v2</i>; otherwise, <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException"><i>v1</i> is a null reference (<i>Nothing</i> in Visual Basic).</exception>
        public static bool operator <=(VersionCF v1, VersionCF v2)
        {
            if (ReferenceEquals(v1, null))
            {
                throw new ArgumentNullException("v1");
            }

            return v1.CompareTo(v2) <= 0;
        }

        /// <summary>
        /// Indicates whether a specified <see cref="VersionCF" /> is less than or equal to another specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The <see cref="VersionCF" />. </param>
        /// <param name="v2">The <see cref="Version" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is less than or equal to <i>v2</i>; otherwise, <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException"><i>v1</i> is a null reference (<i>Nothing</i> in Visual Basic).</exception>
        public static bool operator <=(VersionCF v1, Version v2)
        {
            if (ReferenceEquals(v1, null))
            {
                throw new ArgumentNullException("v1");
            }

            return v1.CompareTo(v2) <= 0;
        }

        /// <summary>
        /// Indicates whether a specified <see cref="VersionCF" /> is less than or equal to another specified <see cref="VersionCF" />.
        /// </summary>
        /// <param name="v1">The <see cref="Version" />. </param>
        /// <param name="v2">The <see cref="VersionCF" />. </param>
        /// <returns><b>true</b> if <i>v1</i> is less than or equal to <i>v2</i>; otherwise, <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException"><i>v1</i> is a null reference (<i>Nothing</i> in Visual Basic).</exception>
        public static bool operator <=(Version v1, VersionCF v2)
        {
            if (ReferenceEquals(v1, null))
            {
                throw new ArgumentNullException("v1");
            }

            return !ReferenceEquals(v2, null) && v2.CompareTo(v1) >= 0;
        }

        /// <summary>
        /// Performs an explicit conversion from a <see cref="Version" /> to a <see cref="VersionCF" />.
        /// </summary>
        /// <param name="version">The <see cref="Version" /> to convert.</param>
        /// <returns>The <see cref="VersionCF" /> representation of the Version.</returns>
        public static explicit operator VersionCF(Version version)
        {
            // A null Version turns into a VersionCF of 0.0 with undefined build and revision, not
            // into null.
            return (ReferenceEquals(version, null)) ?
                                                    new VersionCF() :
                                                    new VersionCF
                                                    {
                                                        Major = version.Major,
                                                        Minor = version.Minor,
                                                        Build = version.Build,
                                                        Revision = version.Revision
                                                    };
        }

        /// <summary>
        /// Performs an explicit conversion from a <see cref="VersionCF" /> to a <see cref="Version" />.
        /// </summary>
        /// <param name="version">The <see cref="VersionCF" /> to convert.</param>
        /// <returns>The <see cref="Version" /> representation of the VersionCF.</returns>
        public static explicit operator Version(VersionCF version)
        {
            // Goes through ToString, so undefined components stay undefined in the resulting
            // Version; a null source gives 0.0.
            return (ReferenceEquals(version, null)) ?
                                                    new Version(0, 0) :
                                                    new Version(version.ToString());
        }
        #endregion
    }
}
