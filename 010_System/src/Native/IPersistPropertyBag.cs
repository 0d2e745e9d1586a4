/*
 * COM property-bag persistence interface, declared with IPersist as its base.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace System.Native;

[ComVisible(true), ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("37D84F60-42CB-11CE-8135-00AA004BB851")]
interface IPersistPropertyBag : IPersist
{
  /// <summary>
  /// Redeclared with new so that GetClassID takes the first vtable slot after IUnknown, ahead of
  /// InitNew, Load and Save. PreserveSig returns the HRESULT as an int instead of turning failures
  /// into exceptions.
  /// </summary>
  [PreserveSig] new int GetClassID (out Guid classId);
  [PreserveSig] int InitNew ();
  [PreserveSig] int Load ([In] IPropertyBag propBag, [In, MarshalAs(UnmanagedType.IUnknown)] object errorLog);
  [PreserveSig] int Save (IPropertyBag propBag, [In, MarshalAs(UnmanagedType.Bool)] bool clearDirty, [In, MarshalAs(UnmanagedType.Bool)] bool saveAllProperties);
}
