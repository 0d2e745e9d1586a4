/*
 * Loads TableBytes once, at type initialization, from a manifest resource named by the assembly
 * name written twice, and passes the stream to ResourceLoader.it.
 */
using System.Reflection;

namespace App
{
  sealed partial class StringTable
  {
    internal static readonly byte[] TableBytes;

    static StringTable()
    {
      if (TableBytes == null)
      {
        Assembly CurAssembly = Assembly.GetExecutingAssembly();
        string ResName = CurAssembly.GetName().Name + CurAssembly.GetName().Name;
        var RDA = CurAssembly.GetManifestResourceStream(ResName);
        TableBytes = ResourceLoader.it(RDA);
      }
    }
  }
}
