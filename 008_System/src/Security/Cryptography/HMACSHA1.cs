/*
 * Builds an HMAC keyed hash over SHA-1. The constructors pick a key, which is 64 random bytes when
 * none is given, and fill both hash slots with either managed or provider-backed SHA-1 instances.
 */
using System.Runtime.InteropServices;
using System.Native.Win32;

namespace System.Security.Cryptography
{
    [ComVisible(true)]
    public class HMACSHA1: HMAC
    {
        private static byte[] GenerateRandom(int keySize)
        {
            byte[] data=new byte[keySize];
            CryptDefaultRandomNumberGenerator.GetBytes(data);
            return data;
        }

        public HMACSHA1(): this(GenerateRandom(64))
        {

        }

        public HMACSHA1(byte[] key): this(key,false)
        {

        }

        public HMACSHA1(byte[] key,bool useManagedSha1): base("SHA1",key)
        {
            // Both slots always get the same kind of SHA-1 implementation.
            if(useManagedSha1)
            {
                Hash1=new SHA1Managed();
                Hash2=new SHA1Managed();
            }
            else
            {
                Hash1=new SHA1CryptoServiceProvider();
                Hash2=new SHA1CryptoServiceProvider();
            }
            // SHA-1 output is 160 bits, that is 20 bytes.
            HashSizeValue=160;
        }
    }
}
