using System.Security.Permissions;

namespace System.Windows.Forms
{
  /// <summary>
  /// Represents the system clipboard. 
  /// This class cannot be inherited.
  /// </summary>
  public sealed class ClipboardCF
  {
    #region constructor

    /// <summary>
    /// Instances carry no state and expose no members.
    /// </summary>
    public ClipboardCF()
    {
    }

    #endregion
  }
}
