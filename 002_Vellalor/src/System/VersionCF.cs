/*
 * Represents a version number of two to four non-negative parts (major, minor, build, revision)
 * that can be compared and checked for equality against both itself and System.Version. A missing
 * build or revision is stored as -1, so "1.2" and "1.2.0" are different values. The constructors
 * validate every part they receive. The private constructor, Clone and the explicit conversion set
 * fields directly through object initializers instead. Comparison runs part by part from major to
 * revision. The relational operators are built on CompareTo, and the > and >= operators are
 * defined by swapping their operands into < and <=.
 */
#region Imported modules

using System;
using System.Globalization;

#endregion // Imported modules

namespace System
{
  public class VersionCF : ICloneable, IComparable, IComparable<Version>, IComparable<VersionCF>, IEquatable<Version>, IEquatable<VersionCF>
  {
    

    #region Constructors

    /// <summary>
    /// Starts every instance at 0.0 with build and revision -1 ("not set"); the public constructors
    /// chain here and overwrite only the parts they are given.
    /// </summary>
    private VersionCF ()
    {
      Build = Revision = -1;
      Major = 0;
      Minor = 0;
    }

    /// <summary>
    /// Parses a dotted string. For example, "1.2" gives Major 1, Minor 2, Build -1 and Revision -1,
    /// and "1.2.3" also sets Build 3; non-numeric or out-of-range parts make int.Parse throw.
    /// </summary>
    public VersionCF (string version) : this ()
    {
      if (version == null)
        throw new ArgumentNullException ("version");

      // An empty string splits into one part and "1.2.3.4.5" into five, so both fail the 2–4 part
      // check below.
      string[] parts = version.Split ('.');
      int    parts_length = parts.Length;

      if (parts_length < 2 || parts_length > 4)
        {
          throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Invalid version '{0}'", version));
        }
      
      // int.Parse accepts a leading sign, so "1.-2" parses and is then rejected by the negative
      // check with ArgumentOutOfRangeException.
      Major = int.Parse (parts[0], CultureInfo.InvariantCulture);
      if (Major < 0)
        throw new ArgumentOutOfRangeException ("version");

      Minor = int.Parse (parts[1], CultureInfo.InvariantCulture);
      if (Minor < 0)
        throw new ArgumentOutOfRangeException ("version");

      if (parts_length > 2)
        {
          Build = int.Parse (parts [2], CultureInfo.InvariantCulture);
          if (Build < 0)
            throw new ArgumentOutOfRangeException ("version");

          if (parts_length > 3)
            {
              Revision = int.Parse (parts [3], CultureInfo.InvariantCulture);
              if (Revision < 0)
                throw new ArgumentOutOfRangeException ("version");
            }
        }
    }

    /// <summary>
    /// The three- and four-argument constructors chain through this one, so major and minor are
    /// always validated before build and revision.
    /// </summary>
    public VersionCF (int major, int minor) : this ()
    {
      if (major < 0)
        throw new ArgumentOutOfRangeException ("major");
      if (minor < 0)
        throw new ArgumentOutOfRangeException ("minor");

      Major = major;
      Minor = minor;
    }

    public VersionCF (int major, int minor, int build)
      : this (major, minor)
    {
      if (build < 0)
        throw new ArgumentOutOfRangeException ("build");

      Build = build;
    }

    public VersionCF (int major, int minor, int build, int revision)
      : this (major, minor, build)
    {
      if (revision < 0)
        throw new ArgumentOutOfRangeException ("revision");

      Revision = revision;
    }

    #endregion
    #region Properties

    public int Build { get; private set; }
    public int Major { get; private set; }
    /// <summary>
    /// Takes the high 16 bits of Revision. For example, Revision 65539 (0x10003) gives
    /// MajorRevision 1 and MinorRevision 3; an unset Revision of -1 gives -1 for both.
    /// </summary>
    public short MajorRevision { get { return (short)(Revision >> 16); } }
    public int Minor { get; private set; }
    public short MinorRevision { get { return (short)(Revision & 0xFFFF); } }
    public int Revision { get; private set; }

    #endregion

    #region  Methods

    /// <summary>
    /// Copies all four fields into a new instance through the private constructor, so no validation
    /// runs on the copy.
    /// </summary>
    public object Clone ()
    {
      return new VersionCF ()
      {
        Major = Major,
        Minor = Minor,
        Build = Build,
        Revision = Revision
      };
    }

    /// <summary>
    /// Any argument that is neither a VersionCF nor a Version, including null, falls through to
    /// CompareTo((Version)null), which returns 1.
    /// </summary>
    public int CompareTo (object version)
    {
      var versionCF = version as VersionCF;
      return ReferenceEquals (versionCF, null) ? CompareTo (version as Version) : CompareTo (versionCF);
    }

    /// <summary>
    /// Compares part by part and returns at the first difference. Because an unset build is -1,
    /// "1.2" sorts before "1.2.0" (-1 &lt; 0).
    /// </summary>
    public int CompareTo (Version value)
    {
      if (ReferenceEquals (value,null))
        return 1;
      if (Major != value.Major)
        return Major > value.Major ? 1 : -1;

      if (Minor != value.Minor)
        return Minor > value.Minor ? 1 : -1;

      if (Build != value.Build)
        return Build > value.Build ? 1 : -1;

      return Revision != value.Revision ? Revision > value.Revision ? 1 : -1 : 0;
    }

    public int CompareTo (VersionCF value)
    {
      if (ReferenceEquals (value, null))
        return 1;
      if (Major != value.Major)
        return Major > value.Major ? 1 : -1;

      if (Minor != value.Minor)
        return Minor > value.Minor ? 1 : -1;

      if (Build != value.Build)
        return Build > value.Build ? 1 : -1;
      
      return Revision != value.Revision ? Revision > value.Revision ? 1 : -1 : 0;
    }

    /// <summary>
    /// Requires all four parts to match, so 1.2 (build -1) does not equal 1.2.0.
    /// </summary>
    public bool Equals (Version obj)
    {
      return !ReferenceEquals (obj, null) &&
             (Major == obj.Major) && (Minor == obj.Minor) &&
             (Build == obj.Build) && (Revision == obj.Revision);
    }

    public bool Equals (VersionCF obj)
    {
      return !ReferenceEquals (obj, null) &&
             (Major == obj.Major) && (Minor == obj.Minor) &&
             (Build == obj.Build) && (Revision == obj.Revision);
    }

    /// <summary>
    /// An object of any other type is passed on as a null Version and yields false.
    /// </summary>
    public override bool Equals (object obj)
    {
      var versionCF = obj as VersionCF;

      return ReferenceEquals (versionCF, null) ? Equals (obj as Version) : Equals (versionCF);
    }
    
    public override int GetHashCode()
    {
      int hash = 0;
      hash |= (Major & 0xF) << 28;
      hash |= (Minor & 0xFF) << 20;
      hash |= (Build & 0xFF) << 12;
      hash |= (Revision & 0xFFF);
      return hash;
    }
    
    public override string ToString()
    {
      // Prints two parts when build is unset, three when only revision is unset, and four
      // otherwise.
      return Build == -1 ? ToString (2) : ToString (Revision == -1 ? 3 : 4);
    }

    /// <summary>
    /// All four values are always passed to string.Format, and placeholders the chosen format omits
    /// are ignored. 0 yields an empty string, and 3 or 4 require a set build.
    /// </summary>
    public string ToString (int fieldCount)
    {
      string format;

      switch (fieldCount)
        {
        case 0:
          format = "";
          break;
        case 1:
          format = "{0}";
          break;
        case 2:
          format = "{0}.{1}";
          break;
        case 3:
          if (Build == -1)
            throw new ArgumentOutOfRangeException ("fieldCount");

          format = "{0}.{1}.{2}";
          break;
        case 4:
          if (Build == -1)
            throw new ArgumentOutOfRangeException ("fieldCount");
          
          format = "{0}.{1}.{2}.{3}";
          break;
        default:
          throw new ArgumentOutOfRangeException ("fieldCount");
        }
      
      return string.Format (format, Major, Minor, Build, Revision);
    }

    public static bool TryParse(string version, out Version result)
    {
      result = null;

      if (version == null)
         return false;

      var parts = version.Split('.');
      int parts_length = parts.Length;

      if ((parts_length < 2) || (parts_length > 4))
        return false;
      
      int major;
      int minor;
      int build = 0;
      int revision = 0;
      
      // The length checks short-circuit, so the third and fourth parts are parsed only when
      // present; the first part that fails stops evaluation and leaves result null.
      if (TryParseComponent(parts[0], out major) &&
          TryParseComponent(parts[1], out minor)&&
          ((parts_length < 3) || TryParseComponent(parts[2], out build)) &&
          ((parts_length < 4) || TryParseComponent(parts[3], out revision)))
      {
        result = new Version(major,minor, build, revision);
      }

      return result != null;
    }
    /// <summary>
    /// Any parse exception is turned into -1, and a parsed negative value also fails the final
    /// check. int.Parse is called without a culture here, so the current culture applies.
    /// </summary>
    private static bool TryParseComponent(string component, out int result)
    {
      try
      {
        result = int.Parse(component);
      }
      catch
      {
        result = -1;
      }
      return result > -1;
    }
    
    #region Operators

    /// <summary>
    /// Two nulls are equal; a null left side against a non-null right side is unequal; otherwise
    /// the typed Equals decides, and it returns false for a null argument.
    /// </summary>
    public static bool operator == (VersionCF v1, VersionCF v2)
    {
      return ReferenceEquals (v1, null) ? ReferenceEquals (v2, null) : v1.Equals (v2);
    } 
    
    public static bool operator == (VersionCF v1, Version v2)
    {
      return ReferenceEquals (v1, null) ? ReferenceEquals (v2, null) : v1.Equals(v2);
    }

    public static bool operator == (Version v1, VersionCF v2)
    {
      return ReferenceEquals (v2, null) ? ReferenceEquals (v1, null) : v2.Equals (v1);
    } 

    /// <summary>
    /// Implemented as the swapped &lt; operator, so its null check applies to the right-hand
    /// operand here.
    /// </summary>
    public static bool operator > (VersionCF v1, VersionCF v2)
    {
      return v2 < v1;
    }

    public static bool operator > (VersionCF v1, Version v2)
    {
      return v2 < v1;
    }

    public static bool operator > (Version v1, VersionCF v2)
    {
      return v2 < v1;
    }
    public static bool operator >= (VersionCF v1, VersionCF v2)
    {
      return v2 <= v1;
    }

    public static bool operator >= (VersionCF v1, Version v2)
    {
      return v2 <= v1;
    }

    public static bool operator >= (Version v1, VersionCF v2)
    {
      return v2 <= v1;
    }

    public static bool operator != (VersionCF v1, VersionCF v2)
    {
      return !(v1 == v2);
    }

    public static bool operator != (VersionCF v1, Version v2)
    {
      return !(v1 == v2);
    }

    public static bool operator != (Version v1, VersionCF v2)
    {
      return !(v1 == v2);
    }

    /// <summary>
    /// A null left operand throws. A null right operand makes CompareTo return 1, so the result is
    /// false.
    /// </summary>
    public static bool operator < (VersionCF v1, VersionCF v2)
    {
      if (ReferenceEquals (v1, null))
        throw new ArgumentNullException ("v1");

      return v1.CompareTo (v2) < 0;
    }

    public static bool operator < (VersionCF v1, Version v2)
    {
      if (ReferenceEquals (v1, null))
        throw new ArgumentNullException ("v1");

      return v1.CompareTo (v2) < 0;
    }

    /// <summary>
    /// The VersionCF on the right does the comparing, so the sign test is reversed (&gt; 0); a null
    /// right operand yields false.
    /// </summary>
    public static bool operator < (Version v1, VersionCF v2)
    {
      if (ReferenceEquals (v1,null))
        throw new ArgumentNullException ("v1");

      return !ReferenceEquals (v2, null) && v2.CompareTo (v1) > 0;
    }
    public static bool operator <= (VersionCF v1, VersionCF v2)
    {
      if (ReferenceEquals (v1, null))
        throw new ArgumentNullException ("v1");

      return v1.CompareTo (v2) <= 0;
    }

    public static bool operator <= (VersionCF v1, Version v2)
    {
      if (ReferenceEquals (v1, null))
        throw new ArgumentNullException ("v1");

      return v1.CompareTo (v2) <= 0;
    }

    public static bool operator <= (Version v1, VersionCF v2)
    {
      if (ReferenceEquals (v1, null))
        throw new ArgumentNullException ("v1");

      return !ReferenceEquals (v2, null) && v2.CompareTo (v1) >= 0;
    }

    /// <summary>
    /// A null Version becomes 0.0 with build and revision -1. Otherwise the four parts are copied
    /// without the constructors' range checks.
    /// </summary>
    public static explicit operator VersionCF (Version version)
    {
      return  ReferenceEquals (version, null) ? new VersionCF () : new VersionCF ()
        {
          Major = version.Major,
          Minor = version.Minor,
          Build = version.Build,
          Revision = version.Revision
        };
    }

    /// <summary>
    /// Converts by formatting this value and parsing the text with the System.Version string
    /// constructor; null becomes 0.0.
    /// </summary>
    public static explicit operator Version (VersionCF version)
    {
      return ReferenceEquals (version, null) ? new Version (0, 0) : new Version (version.ToString ());
    }
    #endregion

    #endregion
  }
}
