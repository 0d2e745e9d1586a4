#region Imported modules

using System;
using System.Net;

using Vellalor.digiTICKET.AutoUpdater.Utils;

#endregion // Imported modules

namespace Vellalor.digiTICKET.AutoUpdater.Communications
{
  /// <summary>
  /// Class WebProxyProvider.
  /// </summary>
  internal class WebProxyProvider :
  IAssociatedItemProvider<Uri, IWebProxy>
  {
    #region Implemented interfaces

    #region IAssociatedItemProvider

    #region IAssociatedItemProvider<IWebProxy>

    /// <summary>
    /// Gets the associated item.
    /// </summary>
    /// <param name="value">The value to retrieve the associated item for.</param>
    /// <param name="result">The item associated with the specified value.</param>
    /// <returns>true if successful; otherwise, false.</returns>
    bool IAssociatedItemProvider.TryGetItem(object value, out object result)
    {
      IWebProxy webProxy;
      // A non-Uri value throws InvalidCastException; a null one gives false.
      result = this.TryGetItem((Uri)value, out webProxy) ? webProxy : null;
      return result != null;
    }

    #endregion // IAssociatedItemProvider<IWebProxy>

    #endregion // IAssociatedItemProvider

    #region IAssociatedItemProvider<Uri,IWebProxy>

    /// <summary>
    /// Gets the associated item.
    /// </summary>
    /// <param name="value">The value to retrieve the associated item for.</param>
    /// <param name="result">The item associated with the specified value.</param>
    /// <returns>true if successful; otherwise, false.</returns>
    bool IAssociatedItemProvider<IWebProxy>.TryGetItem(object value, out IWebProxy result)
    {
      return this.TryGetItem((Uri)value, out result);
    }

    #endregion // IAssociatedItemProvider<Uri,IWebProxy>

    #endregion // Implemented interfaces
    #region Public methods

    /// <summary>
    /// Gets the associated item.
    /// </summary>
    /// <param name="uri">The URI to retrieve an associated web proxy for.</param>
    /// <param name="result">The item associated with the specified value.</param>
    /// <returns>true if successful; otherwise, false.</returns>
    public bool TryGetItem(Uri uri, out IWebProxy result)
    {
      if (ReferenceEquals(uri, null))
      {
        result = null;
        return false;
      }
      // For any non-null URI the result is an empty proxy, so requests go direct, with no proxy.
      result = GlobalProxySelection.GetEmptyWebProxy();
      return true;
    }

    #endregion // Public methods
  }
}
