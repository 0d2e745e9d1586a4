/*
 * Holds an application's identity (file name, title, product, company, version and public key),
 * gathered either by reflection over a loaded assembly or from explicit values. Three internal
 * constructors cover those two sources plus an empty instance for serialization. After
 * construction, every property except PublicKey is written through the inherited SetOnce. ToString
 * renders the descriptive fields as labelled lines.
 */
using System;
using System.Linq;

namespace MelmeVel.DLIDLib.Licensing
{
    /// <summary>
    /// Represents an LicenseLib enabled application
    /// </summary>
    [Serializable()]
    public sealed class ApplicationInfo : SerializableReadOnlyClass
    {
        #region Fields

        private String _Filename;
        private String _Title;
        private String _Product;
        private String _Company;
        private Version _Version;
        private Byte[] _PublicKey;

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new ApplicationInfo from a running assembly
        /// </summary>
        internal ApplicationInfo(System.Reflection.Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("Assembly cannot be null");
            }

            // Filename is the assembly's simple name from GetName, without path or extension, e.g.
            // "MyApp" for MyApp.exe.
            this._Filename = assembly.GetName().Name;
            this._Version = assembly.GetName().Version;

            // Each attribute lookup passes false, so only attributes declared on this assembly
            // count; when one is missing the matching field stays null, and when several are
            // returned the first is used.
            object[] objs = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
            if (objs.Length > 0)
            {
                this._Company = ((System.Reflection.AssemblyCompanyAttribute)objs[0]).Company;
            }

            objs = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
            if (objs.Length > 0)
            {
                this._Title = ((System.Reflection.AssemblyTitleAttribute)objs[0]).Title;
            }

            objs = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
            if (objs.Length > 0)
            {
                this._Product = ((System.Reflection.AssemblyProductAttribute)objs[0]).Product;
            }

            // The public key bytes come from the assembly name; this is the only identifying field
            // that ToString leaves out.
            this._PublicKey = assembly.GetName().GetPublicKey();
        }

        /// <summary>
        /// Takes the values exactly as given, with no null checks, so any field may end up null.
        /// </summary>
        internal ApplicationInfo(String filename,
            String title,
            String product,
            String company,
            Version version,
            Byte[] publicKey)
        {
            this._Filename = filename;
            this._Title = title;
            this._Product = product;
            this._Company = company;
            this._Version = version;
            this._PublicKey = publicKey;
        }

        /// <summary>
        /// Parameterless constructor for creating from serialization 
        /// </summary>
        internal ApplicationInfo()
        {
        }

        #endregion

        #region Properties

        public String Filename
        {
            get
            {
                return _Filename;
            }

            // Writes go through the inherited SetOnce, whose rule decides whether a later
            // assignment replaces an existing value; Title, Product, Company and Version follow
            // the same path.
            set
            {
                SetOnce(ref _Filename, value);
            }
        }

        public String Title
        {
            get
            {
                return _Title;
            }
            set
            {
                SetOnce(ref _Title, value);
            }
        }

        public String Product
        {
            get
            {
                return _Product;
            }
            set
            {
                SetOnce(ref _Product, value);
            }
        }

        public String Company
        {
            get
            {
                return _Company;
            }
            set
            {
                SetOnce(ref _Company, value);
            }
        }

        public Version Version
        {
            get
            {
                return _Version;
            }
            set
            {
                SetOnce(ref _Version, value);
            }
        }

        public Byte[] PublicKey
        {
            get
            {
                return _PublicKey;
            }
            // Unlike the other setters this one assigns directly without SetOnce, and keeps the
            // caller's array reference, so later changes to that array show through here.
            set
            {
                _PublicKey = value;
            }
        }

        #endregion

        public override String ToString()
        {
            return String.Format("Filename: {0}\r\nTitle: {1}\r\nProduct: {2}\r\nCompany: {3}\r\nVersion: {4}",
                _Filename,
                _Title,
                _Product,
                _Company,
                _Version);
        }
    }
}
