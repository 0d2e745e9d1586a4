namespace System.Runtime.InteropServices
{
    /// <summary>
    /// A replacement for InternalVisibleToAttribute (not available in Mono for MonoAndroid)
    /// 
    /// When placed on a member, indicates that this member is intended
    /// to allow access by a friend assembly.
    /// 
    /// This attribute does not actually give internals access; the internal keyword is
    /// irrelevent if the item is defined in this assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    [FriendAccessAllowed]
    sealed class FriendAccessAllowedAttribute : Attribute
    {
    }
}
