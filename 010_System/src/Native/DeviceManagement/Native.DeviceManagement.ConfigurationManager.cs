using System.Native.DeviceManagement.Headers;
using System.Text;

namespace System.Native.DeviceManagement {
  using System.Linq;

  /// <summary>
  /// Provides configuration management functions to complement the existing Plug And Play (PnP) service.
  /// </summary>
  internal static class ConfigurationManager {
    #region Methods
    #region Device Identification

    /// <summary>
    /// Gets a list of device instance identifiers. 
    /// </summary>
    /// <param name="filter">
    ///   An optional filter that restricts the returned data, interpreted according to <paramref name="flags"/>.
    /// </param>
    /// <param name="flags">
    ///   Flags that control the CM operation, combined from CM_GETIDLIST_FILTER constants.
    /// </param>
    /// <param name="result">An array consisting of each device identifier.</param>
    /// <returns>
    /// True if the list was retrieved; otherwise false.
    /// </returns>
    public static bool TryGetDeviceInstanceIdList(
      string filter, CM_GETIDLIST_FILTER flags, out string[] result) {
      // On any failure the method returns false and result stays null.
      var @try = false;
      result = null;

      int dataSize;
      // The size is read first and then used for the buffer, one byte per character to match the
      // ASCII decode below. If the second call fails, the method returns false.
      if (cfgmgr32.CM_Get_Device_ID_List_Size(out dataSize, filter, flags) == CONFIGRET.SUCCESS) {
        var buffer = new byte[dataSize];

        if (cfgmgr32.CM_Get_Device_ID_List(filter, buffer, dataSize, flags) == CONFIGRET.SUCCESS) {
          // IDs are NUL-separated with trailing NULs. For example, "A\0B\0\0" gives ["A","B"]. An
          // all-NUL buffer gives [""], not an empty array.
          result = Encoding.ASCII.GetString(buffer).TrimEnd('\0').Split('\0');
          @try = true;
        }
      }

      return @try;
    }

    /// <summary>
    /// Gets a list of device instance identifiers without a filter. 
    /// </summary>
    /// <param name="flags">
    /// Flags that control the CM operation, combined from CM_GETIDLIST_FILTER constants.
    /// </param>
    /// <param name="result">
    /// An array consisting of each device identifier.
    /// </param>
    /// <returns>
    /// True if the list was retrieved; otherwise false.
    /// </returns>
    public static bool TryGetDeviceInstanceIdList(CM_GETIDLIST_FILTER flags, out string[] result) {
      // The cast selects the filtered overload, with null meaning no filter.
      return ConfigurationManager.TryGetDeviceInstanceIdList((string)null, flags, out result);
    }

    #endregion
    #region Device Locator Functions
    /// <summary>
    /// Determines if a docking station is present to the computer.
    /// </summary>
    /// <param name="result">Receives true if the computer is in a docking station and false if it is not.</param>
    /// <returns>If the operation succeeds, it returns true.  Otherwise, it returns false.</returns>
    public static bool TryGetIsDockStationPresent(out bool result) {
      var @try = false;
      // result is false both when no dock is present and when the call fails, so only the return
      // value tells these apart.
      result = false;

      bool isDockPresent;
      if (CONFIGRET.SUCCESS == cfgmgr32.CM_Is_Dock_Station_Present(out isDockPresent)) {
        result = isDockPresent;
        @try = true;
      }

      return @try;
    }
    #endregion
    #endregion
  }
}
