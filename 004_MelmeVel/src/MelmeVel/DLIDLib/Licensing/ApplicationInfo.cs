/*
 * Describes an application by file name, title, product, company, version and public key. Values
 * come from an Assembly's name and custom attributes, from explicit constructor arguments, or from
 * property setters after the empty constructor. Every setter except PublicKey passes through the
 * base class's SetOnce.
 */
using System;
using System.Reflection;
using System.Web.UI;

namespace MelmeVel.DLIDLib.Licensing
{
    /// <summary>Information about a software application used to create, validate or manage
    /// licenses.
    /// </summary>
    [Serializable]
    public sealed class ApplicationInfo : SerializableReadOnlyClass
    {
        private string _Filename;
        private string _Title;
        private string _Product;
        private string _Company;
        private Version _Version;
        private byte[] _PublicKey;


        /// <summary>Create an instance based on the information in an Assembly object</summary>
        /// <param name="App">A .NET Assembly object</param>
        internal ApplicationInfo(Assembly App)
        {
            Object[] attributes;
            // Checked first because every later line dereferences App.
            if (App == null)
                throw new ArgumentNullException("App");

            // AssemblyName.Name is the simple name without path or extension, not a file name on
            // disk.
            _Filename = App.GetName().Name;
            _Version = (Version)(App.GetName().Version);
            // Inherited attributes are not searched; only the first match is used, and a missing
            // attribute leaves the field null.
            attributes = App.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            if (attributes.Length > 0)
                _Company = ((AssemblyCompanyAttribute)(attributes[0])).Company;
            attributes = App.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            if (attributes.Length > 0)
                _Title = ((AssemblyTitleAttribute)(attributes[0])).Title;
            attributes = App.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            if (attributes.Length > 0)
                _Product = ((AssemblyProductAttribute)(attributes[0])).Product;
            // Takes the full public key, not the shorter token.
            _PublicKey = (Byte[])(App.GetName().GetPublicKey());
        }

        /// <summary>Create an instance based on the information assigned to it's properties
        /// </summary>
        internal ApplicationInfo(string Filename, string Title, string Product, string Company, Version Version, byte[] PublicKey)
        {
            _Filename = Filename;
            _Title = Title;
            _Product = Product;
            _Company = Company;
            _Version = Version;
            _PublicKey = PublicKey;
        }

        /// <summary>
        /// Leaves every field null so values can arrive through the setters.
        /// </summary>
        internal ApplicationInfo() { }




        public string Filename
        {
            get { return _Filename; }
            set { this.SetOnce(ref _Filename, value); }
        }
        public string Title
        {
            get { return _Title; }
            set { this.SetOnce(ref _Title, value); }
        }
        public string Product
        {
            get { return _Product; }
            set { this.SetOnce(ref _Product, value); }
        }
        public string Company
        {
            get { return _Company; }
            set { this.SetOnce(ref _Company, value); }
        }
        public Version Version
        {
            get { return _Version; }
            set { this.SetOnce(ref _Version, value); }
        }
        public byte[] PublicKey
        {
            get { return _PublicKey; }
            // Assigns directly instead of via SetOnce, so the key can be replaced any number of
            // times; the getter returns the stored array itself rather than a copy.
            set { _PublicKey = value; }
        }

        public override string ToString()
        {
            // The public key is left out, and null fields format as empty text.
            return string.Format("Filename: {0} Title: {1} Product: {2} Company: {3} Ver: {4}", _Filename, _Title, _Product, _Company, _Version);
        }

    }
}
