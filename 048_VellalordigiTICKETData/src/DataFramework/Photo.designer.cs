namespace Vellalor.digiTICKET.Data.DataFramework
{
    
    /// <summary>
    /// Stores photo data for an incident
    /// </summary>
    public partial class Photo : DataFrameworkObject, IDataFrameworkAmbientBinary, IDataFrameworkBinary
    {

        internal const string PHOTO_ID = "PhotoId";
        private const string INCIDENT = "Incident";
        private const string VALUE = "Value";

        /// <summary>
        /// The primary for the Photo table. Unique id for photo data.
        /// </summary>
        private int _PhotoId;
        private Incident _Incident;
        private Vellalor.digiTICKET.Utilities.Xml.ILazyConversion<global::System.String,global::System.Byte[]> _Value = CreateLazyConversion();


        private static Vellalor.digiTICKET.Utilities.Xml.ILazyConversion<global::System.String,global::System.Byte[]> CreateLazyConversion()
        {
            return new Vellalor.digiTICKET.Utilities.Xml.LazyBinaryValue();
        }

        /// <summary>
        /// Gets and sets the PhotoId property.
        /// 
        /// The primary for the Photo table. Unique id for photo data.
        /// </summary>
        [global::Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.PrimaryKeyColumn]
        public global::System.Int32 PhotoId
        {
            get
            {
                return _PhotoId;
            }
            set
            {
                if(_PhotoId != value)
                {
                    _PhotoId = value;
                    this.OnPropertyChanged<Photo>(PHOTO_ID);
                }
            }
        }

        public Incident Incident
        {
            get
            {
                return _Incident;
            }
            set
            {
                if(!object.Equals(_Incident, value))
                {
                    _Incident = value;
                    this.OnPropertyChanged<Photo>(INCIDENT);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Value property.
        /// 
        /// Binary photo image data
        /// </summary>
        [global::Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.Column]
        [global::System.ComponentModel.AmbientValue(new byte[]{88})]
        public global::System.Byte[] Value
        {
            get
            {
                return _Value.Value2;
            }
            set
            {
                if(_Value.Value2 != value)
                {
                    _Value.Value2 = value;
                    this.OnPropertyChanged<Photo>(VALUE);
                }
            }
        }

    }
}
