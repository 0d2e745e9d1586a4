
/*
 * Notification code for an address-entry control, stored as a negative int.
 */
namespace System.Native;

public enum IPN /* : int */
{
  FIELDCHANGED = -860,
}
