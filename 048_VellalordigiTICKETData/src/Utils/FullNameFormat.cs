namespace Vellalor.digiTICKET.Data.Utils {
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Converters;

    ///<summary>Represents a format in which any data type that denotes a person's name contains ordered representations that deduce "Last name, First name Middle initial" orientation.</summary>
    public enum FullNameFormat {
        ///<summary>Last name, First name Middle initial</summary>
        Lfm,
        ///<summary>Last name, First name Suffix Middle initial</summary>
        Lsfm,
        ///<summary>Last name, First name</summary>
        Lf,
        ///<summary>First name Last name</summary>
        FirstLast,
        ///<summary>First name Middle name Last name</summary>
        FirstMiddleLast
    }

}
