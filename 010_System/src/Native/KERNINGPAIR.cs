/*
 * One kerning pair: two character codes and the signed spacing adjustment between them.
 */
namespace System.Native;

public struct KERNINGPAIR
{
  public ushort wFirst;
  public ushort wSecond;
  public int iKernAmount;
}
