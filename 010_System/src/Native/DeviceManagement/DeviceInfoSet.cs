/*
 * Wraps a Windows SetupAPI device information set handle as a lazily indexed read-only list of
 * device elements, and adds static helpers that call SetupDi functions on any such handle. The
 * instance methods read the handle through the Handle property, which throws once Dispose has
 * cleared it, and then forward to the static overload of the same name. Static Create and
 * TryCreate open the handle from a DeviceInfoSetFilter. List items come from
 * TryCreateDeviceInfoElement, which turns a member index into an interface element when the
 * filter's class GUID yields an interface with detail, and into a setup element otherwise. The
 * enumeration helpers call a SetupDi enumerator with rising indexes until it returns false, and
 * the property readers either ask for the needed size first or use a fixed BUFFER_SIZE buffer.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace System.Native.DeviceManagement
{
  /// <summary>
  /// An instance owns the SafeHandle it is given. Dispose and the finalizer dispose that handle and
  /// set the field to null, and the null field is what EnsureNotDisposed checks. Elements are built
  /// on demand from a member index through TryGetItemAt.
  /// </summary>
  internal class DeviceInfoSet : LazyReadOnlyList<IDeviceInfoElement>, IDeviceInfoSet
  {
    /// <summary>
    /// All three arguments are required. The filter is kept so that element creation can read its
    /// class GUID to choose between the interface form and the setup form.
    /// </summary>
    internal DeviceInfoSet(SafeHandle handle, DeviceInfoSetFilter filter, IDeviceInfoElementProvider elementProvider)
    {
      if (handle == null)
      {
        throw new ArgumentNullException("handle");
      }

      if (filter == null)
      {
        throw new ArgumentNullException("filter");
      }

      if (elementProvider == null)
      {
        throw new ArgumentNullException("elementProvider");
      }

      _Handle = handle;
      _Filter = filter;
      ElementProvider = elementProvider;
    }

    #region IDeviceInfoSet Members
    /// <summary>
    /// Unlike Filter and Handle, this property is not guarded by EnsureNotDisposed, so it stays
    /// readable after Dispose.
    /// </summary>
    public IDeviceInfoElementProvider ElementProvider { get; private set; }

    /// <summary>
    /// Throws ObjectDisposedException after Dispose, even though the filter object itself is still
    /// held.
    /// </summary>
    public DeviceInfoSetFilter Filter
    {
      get
      {
        EnsureNotDisposed();
        return _Filter;
      }
    }

    /// <summary>
    /// Every instance wrapper below goes through this getter, so all of them throw
    /// ObjectDisposedException once the set is disposed.
    /// </summary>
    public SafeHandle Handle
    {
      get
      {
        EnsureNotDisposed();
        return _Handle;
      }
    }

    /// <summary>
    /// Throwing form: the static overload raises Win32Exception when the ID can't be read. Call
    /// TryGetDeviceInstanceId to get false instead.
    /// </summary>
    public String GetDeviceInstanceId(ref SP_DEVINFO_DATA deviceInfoData)
    {
      return GetDeviceInstanceId(Handle, ref deviceInfoData);
    }

    /// <summary>
    /// Builds the SetupAPI driver list of the given type for the device. The driver enumeration
    /// methods below read entries from such a list, so this call must come before them.
    /// </summary>
    public bool TryBuildDriverInfoList(ref SP_DEVINFO_DATA deviceInfoData, SPDIT driverType)
    {
      return SetupAPI.SetupDiBuildDriverInfoList(Handle, ref deviceInfoData, driverType);
    }

    public bool TryChangeState(ref SP_DEVINFO_DATA deviceInfoData)
    {
      return TryChangeState(Handle, ref deviceInfoData);
    }

    public bool TryGetCustomDeviceProperty(ref SP_DEVINFO_DATA deviceInfoData, String customPropertyName, out object result)
    {
      return TryGetCustomDeviceProperty(Handle, ref deviceInfoData, customPropertyName, out result);
    }

    public bool TryGetCustomDeviceProperty(ref SP_DEVINFO_DATA deviceInfoData, String customPropertyName, out RegistryValueKind valueType, out object result)
    {
      return TryGetCustomDeviceProperty(Handle, ref deviceInfoData, customPropertyName, out valueType, out result);
    }

    /// <summary>
    /// Does the same work as TryGetDeviceInfoData, but is bound to this set's handle.
    /// </summary>
    public bool TryGetDeviceInfo(uint memberIndex, out SP_DEVINFO_DATA deviceInfoData)
    {
      deviceInfoData = new SP_DEVINFO_DATA()
                       {
                         Size = Marshal.SizeOf(typeof(SP_DEVINFO_DATA))
                       };

      return SetupAPI.SetupDiEnumDeviceInfo(Handle, memberIndex, ref deviceInfoData);
    }

    public bool TryGetDeviceInfoAndInterfaceAndDetail(Guid interfaceClassGuid, uint memberIndex, out SP_DEVINFO_DATA deviceInfoData, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData)
    {
      return TryGetDeviceInfoAndInterfaceAndDetail(Handle, interfaceClassGuid, memberIndex, out deviceInfoData, out deviceInterfaceData, out deviceInterfaceDetailData);
    }

    public bool TryGetDeviceInfoData(uint memberIndex, out SP_DEVINFO_DATA deviceInfoData)
    {
      return TryGetDeviceInfoData(Handle, memberIndex, out deviceInfoData);
    }

    /// <summary>
    /// Walks member indexes 0, 1, 2 and so on until SetupDiEnumDeviceInfo fails. For a set of three
    /// devices the loop adds indexes 0 to 2, fails at 3, and returns true with Count 3. An empty
    /// set yields false with a null list, not an empty one.
    /// </summary>
    public bool TryGetDeviceInfos(out IReadOnlyList<SP_DEVINFO_DATA> deviceInfos)
    {
      uint memberIndex = 0;
      List<SP_DEVINFO_DATA> deviceInfosList = new List<SP_DEVINFO_DATA>();
      SP_DEVINFO_DATA deviceInfoData;
      while (TryGetDeviceInfo(memberIndex++, out deviceInfoData))
      {
        deviceInfosList.Add(deviceInfoData);
      }

      deviceInfos = deviceInfosList.Count > 0 ? deviceInfosList.AsReadOnlyList() : null;
      return deviceInfos != null;
    }

    public bool TryGetDeviceInstanceId(ref SP_DEVINFO_DATA deviceInfoData, out String result)
    {
      return TryGetDeviceInstanceId(Handle, ref deviceInfoData, out result);
    }

    public bool TryGetDeviceInterface(Guid interfaceClassGuid, uint memberIndex, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData)
    {
      return TryGetDeviceInterface(Handle, interfaceClassGuid, memberIndex, out deviceInterfaceData);
    }

    public bool TryGetDeviceInterface(ref SP_DEVINFO_DATA deviceInfoData, Guid interfaceClassGuid, uint memberIndex, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData)
    {
      return TryGetDeviceInterface(Handle, ref deviceInfoData, interfaceClassGuid, memberIndex, out deviceInterfaceData);
    }


    public bool TryGetDeviceInterfaceAndDetail(ref SP_DEVINFO_DATA deviceInfoData, Guid interfaceClassGuid, uint memberIndex, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData)
    {
      return TryGetDeviceInterfaceAndDetail(Handle, ref deviceInfoData, interfaceClassGuid, memberIndex, out deviceInterfaceData, out deviceInterfaceDetailData);
    }

    /// <summary>
    /// Always reads the device's first interface of the class, at index 0. The other overload lets
    /// the caller pick the index.
    /// </summary>
    public bool TryGetDeviceInterfaceAndDetail(Guid interfaceClassGuid, ref SP_DEVINFO_DATA deviceInfoData, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData)
    {
      return TryGetDeviceInterfaceAndDetail(Handle, interfaceClassGuid, ref deviceInfoData, out deviceInterfaceData, out deviceInterfaceDetailData);
    }

    public bool TryGetDeviceInterfaceDetail(ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA result)
    {
      return TryGetDeviceInterfaceDetail(Handle, ref deviceInterfaceData, out result);
    }

    /// <summary>
    /// The property type reported by the static overload is dropped. The returned object has
    /// already been converted according to that type.
    /// </summary>
    public bool TryGetDeviceInterfaceProperty(ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, PKEY key, out object value)
    {
      DEVPROP_TYPE propertyType;
      return TryGetDeviceInterfaceProperty(Handle, ref deviceInterfaceData, key, out propertyType, out value);
    }

    /// <summary>
    /// Passing IntPtr.Zero as the device enumerates interfaces of the class across every device in
    /// the set, so memberIndex counts interfaces, not devices. If nothing matches, the result is
    /// false and null.
    /// </summary>
    public bool TryGetDeviceInterfaces(Guid interfaceClassGuid, out IReadOnlyList<SP_DEVICE_INTERFACE_DATA> result)
    {
      uint memberIndex = 0;
      List<SP_DEVICE_INTERFACE_DATA> deviceInterfaces = new List<SP_DEVICE_INTERFACE_DATA>();
      while (true)
      {
        // A fresh struct with Size set is built on every pass, so each list entry comes from its
        // own native call and no stale data carries over.
        var deviceInterfaceData = new SP_DEVICE_INTERFACE_DATA()
                                  {
                                    Size = Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA))
                                  };

        var isValid = SetupAPI.SetupDiEnumDeviceInterfaces(Handle, IntPtr.Zero, ref interfaceClassGuid, memberIndex++, ref deviceInterfaceData);
        if (!isValid)
        {
          break;
        }

        deviceInterfaces.Add(deviceInterfaceData);
      }

      result = deviceInterfaces.Count > 0 ? deviceInterfaces.AsReadOnlyList() : null;
      return result != null;
    }

    /// <summary>
    /// Limits the enumeration to the interfaces that belong to deviceInfoData's device. It ends at
    /// the first index the native call rejects.
    /// </summary>
    public bool TryGetDeviceInterfaces(Guid interfaceClassGuid, ref SP_DEVINFO_DATA deviceInfoData, out IReadOnlyList<SP_DEVICE_INTERFACE_DATA> result)
    {
      uint memberIndex = 0;
      List<SP_DEVICE_INTERFACE_DATA> deviceInterfaces = new List<SP_DEVICE_INTERFACE_DATA>();
      while (true)
      {
        var interfaceData = new SP_DEVICE_INTERFACE_DATA()
                            {
                              Size = Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA))
                            };
        var isValid = SetupAPI.SetupDiEnumDeviceInterfaces(Handle, ref deviceInfoData, ref interfaceClassGuid, memberIndex++, ref interfaceData);

        if (!isValid) break;

        deviceInterfaces.Add(interfaceData);
      }

      result = deviceInterfaces.Count > 0 ? deviceInterfaces.AsReadOnlyList() : null;
      return result != null;
    }

    public bool TryGetDevicePath(ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out string result)
    {
      return TryGetDevicePath(Handle, ref deviceInterfaceData, out result);
    }

    /// <summary>
    /// The property type is discarded here, as in TryGetDeviceInterfaceProperty.
    /// </summary>
    public bool TryGetDeviceProperty(ref SP_DEVINFO_DATA deviceInfoData, PKEY key, out object result)
    {
      DEVPROP_TYPE propertyType;
      return TryGetDeviceProperty(Handle, ref deviceInfoData, key, out propertyType, out result);
    }

    public bool TryGetDevicePropertyKeys(ref SP_DEVINFO_DATA deviceInfoData, out IReadOnlyList<PKEY> result)
    {
      return TryGetDevicePropertyKeys(Handle, ref deviceInfoData, out result);
    }

    public bool TryGetDeviceRegistryProperty(ref SP_DEVINFO_DATA deviceInfoData, DRP property, out RegistryValueKind valueType, out object result)
    {
      return TryGetDeviceRegistryProperty(Handle, ref deviceInfoData, property, out valueType, out result);
    }


    public bool TryGetDriverInfo(ref SP_DEVINFO_DATA deviceInfoData, SPDIT driverType, uint memberIndex, out SP_DRVINFO_DATA driverInfoData)
    {
      return TryGetDriverInfo(Handle, ref deviceInfoData, driverType, memberIndex, out driverInfoData);
    }

    public bool TryGetDriverInfoDetail(ref SP_DEVINFO_DATA deviceInfoData, ref SP_DRVINFO_DATA driverInfo, out SP_DRVINFO_DETAIL_DATA driverInfoDetail)
    {
      return TryGetDriverInfoDetail(Handle, ref deviceInfoData, ref driverInfo, out driverInfoDetail);
    }

    public bool TryGetDriverInfoDetail(ref SP_DRVINFO_DATA driverInfo, out SP_DRVINFO_DETAIL_DATA driverInfoDetail)
    {
      return TryGetDriverInfoDetail(Handle, ref driverInfo, out driverInfoDetail);
    }

    /// <summary>
    /// IntPtr.Zero reads the set-wide driver list rather than one device's list. The loop stops at
    /// the first failing index. An empty or unbuilt list gives false with null.
    /// </summary>
    public bool TryGetDriverInfos(SPDIT driverType, out IReadOnlyList<SP_DRVINFO_DATA> result)
    {
      uint memberIndex = 0;
      List<SP_DRVINFO_DATA> deviceDrivers = new List<SP_DRVINFO_DATA>();
      while (true)
      {
        var deviceDriverData = new SP_DRVINFO_DATA()
                               {
                                 Size = Marshal.SizeOf(typeof(SP_DRVINFO_DATA))
                               };
        var isValid = SetupAPI.SetupDiEnumDriverInfo(Handle, IntPtr.Zero, driverType, memberIndex++, ref deviceDriverData);

        if (!isValid) break;

        deviceDrivers.Add(deviceDriverData);
      }

      result = deviceDrivers.Count > 0 ? deviceDrivers.AsReadOnlyList() : null;
      return result != null;
    }

    /// <summary>
    /// Same loop as the set-wide overload, but it reads the driver list attached to
    /// deviceInfoData's device.
    /// </summary>
    public bool TryGetDriverInfos(SPDIT driverType, ref SP_DEVINFO_DATA deviceInfoData, out IReadOnlyList<SP_DRVINFO_DATA> result)
    {
      uint memberIndex = 0;
      List<SP_DRVINFO_DATA> deviceDrivers = new List<SP_DRVINFO_DATA>();
      while (true)
      {
        var deviceDriverData = new SP_DRVINFO_DATA()
                               {
                                 Size = Marshal.SizeOf(typeof(SP_DRVINFO_DATA))
                               };
        var isValid = SetupAPI.SetupDiEnumDriverInfo(Handle, ref deviceInfoData, driverType, memberIndex++, ref deviceDriverData);

        if (!isValid) break;

        deviceDrivers.Add(deviceDriverData);
      }

      result = deviceDrivers.Count > 0 ? deviceDrivers.AsReadOnlyList() : null;
      return result != null;
    }
    /// <summary>
    /// Linear scan of the set. The static overload explains what result holds on a match and on a
    /// miss.
    /// </summary>
    public bool TryGetMemberIndex(String deviceId, out uint result)
    {
      return TryGetMemberIndex(Handle, deviceId, out result);
    }

    public bool TryGetMemberIndex(DEVINST devInst, out uint result)
    {
      return TryGetMemberIndex(Handle, devInst, out result);
    }

    public bool TryOpenDeviceRegistryKey(ref SP_DEVINFO_DATA deviceInfoData, out RegistryKey result)
    {
      return TryOpenDeviceRegistryKey(Handle, ref deviceInfoData, out result);
    }

    public bool TryOpenDeviceRegistryKey(ref SP_DEVINFO_DATA deviceInfoData, DICS_FLAG scope, DIREG_DEV keyType, REGSAM security, out RegistryKey result)
    {
      return TryOpenDeviceRegistryKey(Handle, ref deviceInfoData, scope, keyType, security, out result);
    }
    #endregion

    #region IDisposable Members
    /// <summary>
    /// Releases the native handle at once and suppresses the finalizer. After this call, Filter,
    /// Handle and every wrapper that reads Handle throw ObjectDisposedException.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion
    /// <summary>
    /// Sets the capacity of the instance ID StringBuilder in characters and of the property byte
    /// buffers in bytes. Those readers never retry with the size the API reports, so a value larger
    /// than this makes them return false.
    /// </summary>
    internal const int BUFFER_SIZE = 2048;
    private DeviceInfoSetFilter _Filter;
    private SafeHandle _Handle;
    /// <summary>
    /// Throwing form of TryCreateDeviceInfoElement. The InvalidOperationException carries no
    /// message; a typical cause is an index at or past the end of the set.
    /// </summary>
    internal IDeviceInfoElement CreateDeviceInfoElement(uint index)
    {
      IDeviceInfoElement result;
      if (!TryCreateDeviceInfoElement(this, index, out result))
      {
        throw new InvalidOperationException();
      }

      return result;
    }
    /// <summary>
    /// Supplies items to the base list. The int index is cast to uint, so a negative index wraps to
    /// a large value; for example, -1 becomes 4294967295.
    /// </summary>
    protected override bool TryGetItemAt(int index, out IDeviceInfoElement result)
    {
      return TryCreateDeviceInfoElement(this, (uint)index, out result);
    }

    /// <summary>
    /// Runs only when Dispose was never called, because Dispose suppresses finalization.
    /// </summary>
    ~DeviceInfoSet()
    {
      Dispose(false);
    }

    private void EnsureNotDisposed()
    {
      if (_Handle == null)
      {
        throw new ObjectDisposedException(GetType().Name);
      }
    }

    /// <summary>
    /// The null check makes repeated calls harmless: a second Dispose finds the field already null
    /// and does nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (_Handle != null)
      {
        _Handle.Dispose();
        _Handle = null;
      }
    }

    /// <summary>
    /// The parameterless Win32Exception reports the last Win32 error recorded for the calling
    /// thread, here the one left by the failed open.
    /// </summary>
    internal static IDeviceInfoSet Create(DeviceInfoSetFilter filter)
    {
      IDeviceInfoSet result;
      if (!TryCreate(filter, out result))
      {
        throw new Win32Exception();
      }

      return result;
    }

    internal static IDeviceInfoSet Create(Guid classGuid)
    {
      return Create(new DeviceInfoSetFilter(classGuid));
    }

    internal static IDeviceInfoSet Create(Guid classGuid, DIGCF flags)
    {
      return Create(new DeviceInfoSetFilter(classGuid, flags));
    }

    internal static String GetDeviceInstanceId(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData)
    {
      String result;
      if (!TryGetDeviceInstanceId(deviceInfoSet, ref deviceInfoData, out result))
      {
        throw new Win32Exception();
      }

      return result;
    }

    /// <summary>
    /// Opens a set, copies every element into an array, and disposes the set in finally. The array
    /// is complete before the handle closes, and the handle is released even when creation or
    /// enumeration throws.
    /// </summary>
    internal static IEnumerable<IDeviceInfoElement> GetDevices(DeviceInfoSetFilter filter)
    {
      var result = default(IEnumerable<IDeviceInfoElement>);

      // This local shares the class name, but it is typed as the interface returned by TryCreate.
      IDeviceInfoSet DeviceInfoSet = null;
      try
      {
        if (!TryCreate(filter, out DeviceInfoSet))
        {
          throw new Win32Exception();
        }
        result = DeviceInfoSet.ToArray();
      }
      finally
      {
        if (DeviceInfoSet != null)
        {
          DeviceInfoSet.Dispose();
        }
      }

      return result;
    }

    internal static IEnumerable<IDeviceInfoElement> GetDevices(Guid classGuid)
    {
      return GetDevices(new DeviceInfoSetFilter(classGuid));
    }

    internal static IEnumerable<IDeviceInfoElement> GetDevices(Guid classGuid, DIGCF flags)
    {
      return GetDevices(new DeviceInfoSetFilter(classGuid, flags));
    }

    internal static bool TryChangeState(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData)
    {
      return SetupAPI.SetupDiChangeState(deviceInfoSet, ref deviceInfoData);
    }

    internal static bool TryCreate(Guid classGuid, out IDeviceInfoSet result)
    {
      return TryCreate(new DeviceInfoSetFilter(classGuid), out result);
    }

    internal static bool TryCreate(Guid classGuid, DIGCF flags, out IDeviceInfoSet result)
    {
      return TryCreate(new DeviceInfoSetFilter(classGuid, flags), out result);
    }

    /// <summary>
    /// Every set created here uses the shared DefaultDeviceInfoElementProvider.Default. When the
    /// handle can't be opened, result is null and the call returns false.
    /// </summary>
    internal static bool TryCreate(DeviceInfoSetFilter filter, out IDeviceInfoSet result)
    {
      SafeHandle handle;
      result = TryCreate(filter, out handle) ? new DeviceInfoSet(handle, filter, DefaultDeviceInfoElementProvider.Default) : null;
      return result != null;
    }

    /// <summary>
    /// An empty class GUID selects the overload that passes IntPtr.Zero as the class pointer, so
    /// the filter's enumerator and flags alone decide the members. Otherwise the GUID is copied to
    /// a local, because C# cannot pass a property by ref. The raw handle is wrapped even when
    /// invalid, and IsInvalid decides the return value.
    /// </summary>
    internal static bool TryCreate(DeviceInfoSetFilter filter, out SafeHandle result)
    {
      IntPtr handle;
      if (filter.ClassGuid == Guid.Empty)
      {
        handle = SetupAPI.SetupDiGetClassDevs(IntPtr.Zero, filter.Enumerator, filter.ParentWindow, filter.Flags);
      }
      else
      {
        Guid classGuid = filter.ClassGuid;
        handle = SetupAPI.SetupDiGetClassDevs(ref classGuid, filter.Enumerator, filter.ParentWindow, filter.Flags);
      }

      result = new SafeDeviceInfoSetHandle(handle);
      return !result.IsInvalid;
    }

    /// <summary>
    /// Builds the element for one member index. A missing member leaves result null and returns
    /// false. For an existing member the provider gets the first chance, and a fallback element
    /// wrapping the same context is created when it declines.
    /// </summary>
    internal static bool TryCreateDeviceInfoElement(IDeviceInfoSet deviceInfoSet, uint index, out IDeviceInfoElement result)
    {
      result = null;
      SP_DEVINFO_DATA deviceInfoData;
      if (deviceInfoSet.TryGetDeviceInfoData(index, out deviceInfoData))
      {
        SP_DEVICE_INTERFACE_DATA deviceInterfaceData;
        SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData;

        // Only interface index 0 is looked at, so a device with several interfaces of this class
        // is represented by its first one. A filter with an empty class GUID finds no interface
        // in TryGetDeviceInterface and takes the setup-element branch.
        if (deviceInfoSet.TryGetDeviceInterfaceAndDetail(deviceInfoSet.Filter.ClassGuid, ref deviceInfoData, out deviceInterfaceData, out deviceInterfaceDetailData))
        {
          var interfaceContext = new DeviceInterfaceElementContext(deviceInfoSet)
                                 {
                                   DeviceInfoData = deviceInfoData,
                                   DeviceInterfaceData = deviceInterfaceData,
                                   DeviceInterfaceDetailData = deviceInterfaceDetailData
                                 };

          IDeviceInterfaceElement element;
          // The provider's element is used only when TryCreateInterfaceDeviceElement returns true.
          // On false its out value is ignored and FallbackDeviceInterfaceElement is created
          // instead.
          result = deviceInfoSet.ElementProvider.TryCreateInterfaceDeviceElement(deviceInfoSet, interfaceContext, out element) ? element : new FallbackDeviceInterfaceElement(interfaceContext);
        }
        else
        {
          var context = new DeviceInfoElementContext(deviceInfoSet)
                        {
                          DeviceInfoData = deviceInfoData
                        };

          // Same choice for devices without a matching interface: the provider first, then
          // FallbackDeviceInfoElement over the context holding only the device data.
          if (!deviceInfoSet.ElementProvider.TryCreateSetupDeviceElement(deviceInfoSet, context, out result))
          {
            result = new FallbackDeviceInfoElement(context);
          }
        }
      }

      return result != null;
    }

    internal static bool TryGetCustomDeviceProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, String customPropertyName, out object result)
    {
      RegistryValueKind valueType;
      return TryGetCustomDeviceProperty(deviceInfoSet, ref deviceInfoData, customPropertyName, out valueType, out result);
    }

    /// <summary>
    /// Uses two calls. The first passes no buffer and zero length only to learn requiredSize, and
    /// its return value is ignored. A size of zero gives false, with valueType Unknown and a null
    /// result. Once a size is known, a failing second call throws Win32Exception instead of
    /// returning false.
    /// </summary>
    internal static bool TryGetCustomDeviceProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, String customPropertyName, out RegistryValueKind valueType, out object result)
    {
      bool success = false;
      result = null;

      valueType = RegistryValueKind.Unknown;
      int requiredSize;

      SetupAPI.SetupDiGetCustomDeviceProperty(deviceInfoSet, ref deviceInfoData, customPropertyName, DICUSTOMDEVPROP.NONE, ref valueType, IntPtr.Zero, 0, out requiredSize);
      if (requiredSize > 0)
      {
        byte[] resultBytes = new byte[requiredSize];
        if (!SetupAPI.SetupDiGetCustomDeviceProperty(deviceInfoSet, ref deviceInfoData, customPropertyName, DICUSTOMDEVPROP.NONE, ref valueType, resultBytes, requiredSize, out requiredSize))
        {
          throw new Win32Exception();
        }

        // The second call fills valueType, which tells RegConvertValue how to interpret the raw
        // bytes.
        result = Win32.RegConvertValue(valueType, resultBytes);
        success = true;
      }

      return success;
    }

    /// <summary>
    /// The three steps short-circuit. If the member index is past the end, both interface outs stay
    /// default. If the device has no interface of that class, the detail out stays default. Only
    /// the device's interface at index 0 is tried.
    /// </summary>
    internal static bool TryGetDeviceInfoAndInterfaceAndDetail(SafeHandle deviceInfoSet, Guid interfaceClassGuid, uint memberIndex, out SP_DEVINFO_DATA deviceInfoData, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData)
    {
      deviceInterfaceData = default(SP_DEVICE_INTERFACE_DATA);
      deviceInterfaceDetailData = default(SP_DEVICE_INTERFACE_DETAIL_DATA);
      return TryGetDeviceInfoData(deviceInfoSet, memberIndex, out deviceInfoData) && TryGetDeviceInterface(deviceInfoSet, ref deviceInfoData, interfaceClassGuid, 0, out deviceInterfaceData) && TryGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, out deviceInterfaceDetailData);
    }

    /// <summary>
    /// Size must hold the marshalled struct size before the call, because SetupAPI checks this
    /// field to recognise the structure.
    /// </summary>
    internal static bool TryGetDeviceInfoData(SafeHandle deviceInfoSet, uint memberIndex, out SP_DEVINFO_DATA deviceInfoData)
    {
      deviceInfoData = new SP_DEVINFO_DATA()
                       {
                         Size = Marshal.SizeOf(typeof(SP_DEVINFO_DATA))
                       };

      return SetupAPI.SetupDiEnumDeviceInfo(deviceInfoSet, memberIndex, ref deviceInfoData);
    }

    /// <summary>
    /// requiredSize is not used to retry, so an ID longer than BUFFER_SIZE characters gives false
    /// and null rather than a truncated string.
    /// </summary>
    internal static bool TryGetDeviceInstanceId(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, out String result)
    {
      var buffer = new System.Text.StringBuilder(BUFFER_SIZE);

      int requiredSize;
      result = SetupAPI.SetupDiGetDeviceInstanceId(deviceInfoSet, ref deviceInfoData, buffer, BUFFER_SIZE, out requiredSize) ? buffer.ToString() : null;
      return result != null;
    }

    /// <summary>
    /// IntPtr.Zero as the device enumerates interfaces of the class across the whole set.
    /// </summary>
    internal static bool TryGetDeviceInterface(SafeHandle deviceInfoSet, Guid interfaceClassGuid, uint memberIndex, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData)
    {
      deviceInterfaceData = new SP_DEVICE_INTERFACE_DATA()
                            {
                              Size = Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA))
                            };

      return SetupAPI.SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref interfaceClassGuid, memberIndex, ref deviceInterfaceData);
    }

    /// <summary>
    /// A null handle is rejected before anything else. An empty GUID returns false with a default
    /// struct and makes no native call.
    /// </summary>
    internal static bool TryGetDeviceInterface(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, Guid interfaceClassGuid, uint memberIndex, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData)
    {
      if (deviceInfoSet == null)
      {
        throw new ArgumentNullException("deviceInfoSet");
      }

      if (interfaceClassGuid == Guid.Empty)
      {
        deviceInterfaceData = default(SP_DEVICE_INTERFACE_DATA);
        return false;
      }

      deviceInterfaceData = new SP_DEVICE_INTERFACE_DATA()
                            {
                              Size = Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA))
                            };

      return SetupAPI.SetupDiEnumDeviceInterfaces(deviceInfoSet, ref deviceInfoData, ref interfaceClassGuid, memberIndex, ref deviceInterfaceData);
    }

    /// <summary>
    /// Unlike the next overload, memberIndex selects which of the device's interfaces is read.
    /// </summary>
    internal static bool TryGetDeviceInterfaceAndDetail(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, Guid interfaceClassGuid, uint memberIndex, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData)
    {
      deviceInterfaceDetailData = default(SP_DEVICE_INTERFACE_DETAIL_DATA);
      return TryGetDeviceInterface(deviceInfoSet, ref deviceInfoData, interfaceClassGuid, memberIndex, out deviceInterfaceData) && TryGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, out deviceInterfaceDetailData);
    }

    internal static bool TryGetDeviceInterfaceAndDetail(SafeHandle deviceInfoSet, Guid interfaceClassGuid, ref SP_DEVINFO_DATA deviceInfoData, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData)
    {
      deviceInterfaceDetailData = default(SP_DEVICE_INTERFACE_DETAIL_DATA);
      return TryGetDeviceInterface(deviceInfoSet, ref deviceInfoData, interfaceClassGuid, 0, out deviceInterfaceData) && TryGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, out deviceInterfaceDetailData);
    }

    /// <summary>
    /// Size is the byte size of the fixed header the native function expects, not the marshalled
    /// struct size. On 32-bit it is 4 for the size field plus one character, for example 4 + 2 = 6
    /// with two-byte characters; on 64-bit the header is padded to 8. The buffer length passed is
    /// the full marshalled struct size, and requiredSize is not used for a retry.
    /// </summary>
    internal static bool TryGetDeviceInterfaceDetail(SafeHandle deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA result)
    {
      result = new SP_DEVICE_INTERFACE_DETAIL_DATA()
               {
                 Size = IntPtr.Size == 4 ? 4 + Marshal.SystemDefaultCharSize : 8
               };

      int requiredSize;

      return SetupAPI.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, ref result, Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DETAIL_DATA)), out requiredSize, IntPtr.Zero);
    }

    /// <summary>
    /// Makes a single call into a BUFFER_SIZE byte buffer, with no retry. On success only the first
    /// requiredSize bytes are converted, according to the propertyType the call returned.
    /// </summary>
    internal static bool TryGetDeviceInterfaceProperty(SafeHandle deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, PKEY key, out DEVPROP_TYPE propertyType, out object value)
    {

      DEVPROPKEY devKey = key.ToDEVPROPKEY();

      propertyType = DEVPROP_TYPE.EMPTY;
      int requiredSize;

      var buffer = new byte[BUFFER_SIZE];

      if (SetupAPI.SetupDiGetDeviceInterfaceProperty(deviceInfoSet, ref deviceInterfaceData, ref devKey, ref propertyType, buffer, buffer.Length, out requiredSize, 0))
      {
        value = devpropdefExtends.AsObject(propertyType, buffer, requiredSize);
        return true;
      }
      else
      {
        value = null;
        return false;
      }
    }

    /// <summary>
    /// Uses two calls. The first, with a null array, only reports requiredSize, which is a count of
    /// keys, not bytes, and sizes the DEVPROPKEY array. Each key is then converted to a PKEY. Zero
    /// keys or a failing second call give false and null.
    /// </summary>
    internal static bool TryGetDeviceInterfacePropertyKeys(SafeHandle deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out IReadOnlyList<PKEY> result)
    {
      result = null;
      int requiredSize;

      SetupAPI.SetupDiGetDeviceInterfacePropertyKeys(deviceInfoSet, ref deviceInterfaceData, null, 0, out requiredSize, 0);

      if (requiredSize > 0)
      {
        var propKeys = new DEVPROPKEY[requiredSize];
        if (SetupAPI.SetupDiGetDeviceInterfacePropertyKeys(deviceInfoSet, ref deviceInterfaceData, propKeys, requiredSize, out requiredSize, 0))
        {
          result = propKeys.Select(x => x.ToDEVPKEY()).AsReadOnlyList();
        }
      }

      return result != null;
    }

    /// <summary>
    /// Returns false when the detail can't be read or its DevicePath is null or empty, so a true
    /// result always comes with a non-empty path.
    /// </summary>
    internal static bool TryGetDevicePath(SafeHandle deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out string result)
    {
      result = null;
      SP_DEVICE_INTERFACE_DETAIL_DATA interfaceDetailData;
      if (TryGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, out interfaceDetailData) && !String.IsNullOrEmpty(interfaceDetailData.DevicePath))
      {
        result = interfaceDetailData.DevicePath;
      }

      return result != null;
    }

    /// <summary>
    /// Same single fixed-buffer call as TryGetDeviceInterfaceProperty, but for a device rather than
    /// an interface. On failure result is null and propertyType keeps whatever the call left in it.
    /// </summary>
    internal static bool TryGetDeviceProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, PKEY key, out DEVPROP_TYPE propertyType, out object result)
    {
      DEVPROPKEY devKey = key.ToDEVPROPKEY();
      propertyType = DEVPROP_TYPE.EMPTY;
      int requiredSize;

      var buffer = new byte[BUFFER_SIZE];

      if (SetupAPI.SetupDiGetDeviceProperty(deviceInfoSet, ref deviceInfoData, ref devKey, ref propertyType, buffer, buffer.Length, out requiredSize, 0))
      {
        result = devpropdefExtends.AsObject(propertyType, buffer, requiredSize);
        return true;
      }
      else
      {
        result = null;
        return false;
      }
    }

    /// <summary>
    /// Same count-then-fill pattern as TryGetDeviceInterfacePropertyKeys, applied to a device
    /// instead of an interface.
    /// </summary>
    internal static bool TryGetDevicePropertyKeys(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, out IReadOnlyList<PKEY> result)
    {
      result = null;
      int requiredSize;
      SetupAPI.SetupDiGetDevicePropertyKeys(deviceInfoSet, ref deviceInfoData, null, 0, out requiredSize, 0);

      if (requiredSize > 0)
      {
        var propKeys = new DEVPROPKEY[requiredSize];
        if (SetupAPI.SetupDiGetDevicePropertyKeys(deviceInfoSet, ref deviceInfoData, propKeys, requiredSize, out requiredSize, 0))
        {
          result = propKeys.Select(x => x.ToDEVPKEY()).AsReadOnlyList();
        }
      }

      return result != null;
    }

    /// <summary>
    /// The cast to SPDRP keeps the numeric value of property. The size query, the zero-size false,
    /// and the throw on a failed second call work as in TryGetCustomDeviceProperty.
    /// </summary>
    internal static bool TryGetDeviceRegistryProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, DRP property, out RegistryValueKind valueType, out object result)
    {
      bool success = false;
      result = null;

      valueType = RegistryValueKind.Unknown;
      int requiredSize;

      SetupAPI.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, (SPDRP)property, ref valueType, IntPtr.Zero, 0, out requiredSize);
      if (requiredSize > 0)
      {
        byte[] resultBytes = new byte[requiredSize];
        if (!SetupAPI.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, (SPDRP)property, ref valueType, resultBytes, requiredSize, out requiredSize))
        {
          throw new Win32Exception();
        }

        result = Win32.RegConvertValue(valueType, resultBytes);
        success = true;
      }

      return success;
    }

    /// <summary>
    /// Reads one entry, by index, from the device's driver list. That list must already exist, for
    /// example from TryBuildDriverInfoList.
    /// </summary>
    internal static bool TryGetDriverInfo(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, SPDIT driverType, uint memberIndex, out SP_DRVINFO_DATA driverInfoData)
    {
      driverInfoData = new SP_DRVINFO_DATA()
                       {
                         Size = Marshal.SizeOf(typeof(SP_DRVINFO_DATA))
                       };

      return SetupAPI.SetupDiEnumDriverInfo(deviceInfoSet, ref deviceInfoData, driverType, memberIndex, ref driverInfoData);
    }


    /// <summary>
    /// The Size field doubles as the buffer length, so only the fixed struct is offered.
    /// requiredSize is discarded, so no second call is made with a larger buffer.
    /// </summary>
    internal static bool TryGetDriverInfoDetail(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, ref SP_DRVINFO_DATA driverInfo, out SP_DRVINFO_DETAIL_DATA driverInfoDetail)
    {
      driverInfoDetail = new SP_DRVINFO_DETAIL_DATA()
                         {
                           Size = Marshal.SizeOf(typeof(SP_DRVINFO_DETAIL_DATA))
                         };

      int requiredSize;

      return SetupAPI.SetupDiGetDriverInfoDetail(deviceInfoSet, ref deviceInfoData, ref driverInfo, ref driverInfoDetail, driverInfoDetail.Size, out requiredSize);
    }

    /// <summary>
    /// IntPtr.Zero as the device makes the call look the driver up in the set-wide driver list.
    /// </summary>
    internal static bool TryGetDriverInfoDetail(SafeHandle deviceInfoSet, ref SP_DRVINFO_DATA driverInfo, out SP_DRVINFO_DETAIL_DATA driverInfoDetail)
    {
      driverInfoDetail = new SP_DRVINFO_DETAIL_DATA()
                         {
                           Size = Marshal.SizeOf(typeof(SP_DRVINFO_DETAIL_DATA))
                         };

      int requiredSize;

      return SetupAPI.SetupDiGetDriverInfoDetail(deviceInfoSet, IntPtr.Zero, ref driverInfo, ref driverInfoDetail, driverInfoDetail.Size, out requiredSize);
    }

    /// <summary>
    /// Linear search from index 0, skipping members whose device ID can't be read; the string
    /// comparison is ordinal and case-sensitive. With IDs A, B and C, searching for B stops with
    /// result 1 and returns true. Searching for D ends with result 3, the first index the
    /// enumerator rejected, and returns false.
    /// </summary>
    internal static bool TryGetMemberIndex(SafeHandle deviceInfoSet, String deviceId, out uint result)
    {
      bool success = false;
      result = 0;
      SP_DEVINFO_DATA deviceInfoData;
      while (TryGetDeviceInfoData(deviceInfoSet, result, out deviceInfoData))
      {
        var deviceInstanceId = default(String);
        if (DEVINSTExtends.TryGetDeviceId(deviceInfoData.DevInst, out deviceInstanceId))
        {
          success = deviceInstanceId == deviceId;
          if (success) break;
        }

        ++result;
      }
      return success;
    }

    /// <summary>
    /// Same scan, but it compares DevInst values directly, so no ID lookup is needed and no member
    /// is skipped.
    /// </summary>
    internal static bool TryGetMemberIndex(SafeHandle deviceInfoSet, DEVINST devInst, out uint result)
    {
      bool success = false;
      result = 0;
      SP_DEVINFO_DATA deviceInfoData;
      while (TryGetDeviceInfoData(deviceInfoSet, result, out deviceInfoData))
      {
        success = deviceInfoData.DevInst == devInst;
        if (success) break;

        ++result;
      }
      return success;
    }

    /// <summary>
    /// Defaults to global scope, the DEVICE key type and read access.
    /// </summary>
    internal static bool TryOpenDeviceRegistryKey(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, out RegistryKey result)
    {
      return TryOpenDeviceRegistryKey(deviceInfoSet, ref deviceInfoData, DICS_FLAG.GLOBAL, DIREG_DEV.DEVICE, REGSAM.READ, out result);
    }

    /// <summary>
    /// The 0 is the hardware profile argument. A failed open is detected by comparing against
    /// Win32.InvalidHandle. Otherwise the raw key goes into a SafeRegistryHandle that owns it, so
    /// disposing the returned RegistryKey closes the native key.
    /// </summary>
    internal static bool TryOpenDeviceRegistryKey(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, DICS_FLAG scope, DIREG_DEV keyType, REGSAM security, out RegistryKey result)
    {
      var hKey = SetupAPI.SetupDiOpenDevRegKey(deviceInfoSet, ref deviceInfoData, scope, 0, keyType, security);
      result = hKey != Win32.InvalidHandle ? RegistryKey.FromHandle(new SafeRegistryHandle(hKey, true)) : null;
      return result != null;
    }
  }
}
