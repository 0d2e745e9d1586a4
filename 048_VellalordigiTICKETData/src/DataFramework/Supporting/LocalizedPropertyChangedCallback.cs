namespace Vellalor.digiTICKET.Data.DataFramework.Supporting {
    using System.Globalization;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Localization;

    /// <summary>Represents the method used as a callback when the LocalizedProperty factory description gets instantied.</summary>
    /// <param name="rootName">The name of the Localized&lt;string&gt; factory property being initialized.</param>
    /// <param name="language">The CultureInfo of the language the value is being requested.</param>
    public delegate void LocalizedPropertyChangedCallback(string rootName, CultureInfo language);

}
