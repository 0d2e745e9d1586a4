/*
 * Carries an exception's type name, message and stack trace as strings, plus a nested
 * IXmlException, and converts to XML.
 */
namespace Vellalor.digiTICKET.Utilities.Xml
{
  public interface IXmlException : IXmlConvertible
  {
    string ExceptionType { get; }
    string Message { get; }
    IXmlException InnerException { get; }
    string StackTrace { get; }
  }
}
