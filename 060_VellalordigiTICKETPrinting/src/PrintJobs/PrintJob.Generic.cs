using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
  /// <summary>
  /// Provides a custom print job with a typed data object.
  /// </summary>
  /// <typeparam name="T">The type of the custom print data object.</typeparam>
  public class PrintJob<T> :
    PrintJob,
    IPrintJob<T>
    where T : IXmlConvertiblePrint
  {
    #region IChildOf<IXmlConvertiblePrint> Members

    /// <summary>
    /// Takes a typed parent and passes it on to the untyped base, which stores it as DataObject.
    /// </summary>
    protected virtual void SetParent([NotNull] T parent) {
      base.SetParent(parent);
    }

    #endregion IChildOf<IXmlConvertiblePrint> Members

    /// <summary>
    /// Gets the typed custom print data object.
    /// </summary>
    /// <value>The typed custom print data object.</value>
    public new T DataObject {
      // The cast throws if the stored data object is not a T, and returns default when none is
      // set.
      get { return (T)base.DataObject; }
    }
  }
}
