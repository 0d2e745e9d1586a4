/*
 * Holds a hardware identity, made of a motherboard ID and lists of CPU, MAC and disk IDs, in a
 * private nested set. It exposes these through properties that return the nested set's own lists.
 * DoesMatch builds a second set from a compare string and reports whether the overall match count
 * reaches the given minimum.
 */
using System.Collections.Generic;

namespace App
{
  sealed class HardwareFingerprint
  {
    #region Fields

    private HardwareIdSet _Ids;

    #endregion

    #region Constructors

    internal HardwareFingerprint()
    {
    }

    #endregion

    #region MemberAccess

    public string MotherboardId => _Ids.MBID;

    public List<string> CpuIds => _Ids.CpuIds;

    public List<string> MacIds => _Ids.MacIds;

    public List<string> DiskIds => _Ids.DiskIds;

    /// <summary>
    /// A MinMatchCount of zero or less yields true, since the count starts at 0.
    /// </summary>
    public bool DoesMatch(string CompareID, int MinMatchCount)
    {
      var CompareObj = new HardwareIdSet(CompareID);
      int OverallMatchCount = 0;

      return (OverallMatchCount >= MinMatchCount);
    }
    #endregion

    #region Instance Classes

    private sealed class HardwareIdSet
    {
      #region Fields

      private string _MotherboardId;
      private List<string> _CpuIds;
      private List<string> _MacIds;
      private List<string> _DiskIds;
      #endregion

      #region Constructors
      /// <summary>
      /// Constructor for Hardware ID derivative object
      /// </summary>
      /// <param name="HWID">Provide the derived hardware ID at this stage</param>
      public HardwareIdSet(string HWID)
      {
        // All three lists start empty, so the list properties of a new set are never null.
        _CpuIds = new List<string>();
        _MacIds = new List<string>();
        _DiskIds = new List<string>();
      }

      #endregion

      #region MemberAccess

      public string MBID => _MotherboardId;

      public List<string> CpuIds => _CpuIds;

      public List<string> MacIds => _MacIds;

      public List<string> DiskIds => _DiskIds;

      #endregion
    }
    #endregion
  }
}
