namespace Vellalor.digiTICKET.Utilities.Xml
{
    /// <summary>
    /// Provides the ability to be served up in Xml format and to declare it's runtime name.
    /// </summary>
    public interface IXmlConvertableRuntimeNamed : IXmlConvertable
    {
        /// <summary>
        /// Name reported at runtime for the object, in place of its static type name.
        /// </summary>
        string ObjectName { get; }
    }
}
