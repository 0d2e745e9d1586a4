/*
 * Module of shared license values: three single-bit flag masks, a ResourceManager over the
 * executing assembly whose base name comes from the string table, and a static entry list
 * initialized from ij.
 */
using Microsoft.VisualBasic.CompilerServices;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace App
{
  [StandardModule]
  sealed partial class LicenseConstants
  {
    #region Constants

    internal const int Bit28Flag = 268435456; // 0x10000000
    internal const int Bit24Flag = 16777216; // 0x01000000
    internal const int Bit20Flag = 1048576; // 0x00100000

    #endregion

    #region MemberAccess

    internal static System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(StringTable.iv(19579), 
    System.Reflection.Assembly.GetExecutingAssembly());

    #endregion

    #region Fields

    private static List<string> _Entries = ij();

    #endregion
  }
}
