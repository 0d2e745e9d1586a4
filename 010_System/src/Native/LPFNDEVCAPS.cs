/*
 * Callback signature for querying device capabilities through a DEVMODE passed by ref.
 */
namespace System.Native;

public delegate int LPFNDEVCAPS (string a, string b, uint c, string d, ref DEVMODE e);
