/*
 * Derives AES keys from two strings using AesHelper's default iteration count and key size, and
 * builds transforms over them with AesHelper's fixed initialization vector. Encrypt and Decrypt
 * derive the key again on every call.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Vellalor.digiTICKET.Utilities.Cryptography
{
	/// <summary>
	/// AES transforms for the local data store and settings: a key derived from a user name and
	/// password (or a password and salt), with AesHelper's initialization vector.
	/// </summary>
	public class VellalorCryptoTransformProvider
	{
		public static VellalorCryptoTransformProvider Default { get; } = new VellalorCryptoTransformProvider();

		public byte[] GetKey(string userName, string password)
		{
			// The user name becomes the derivation password and the password becomes its salt,
			// both as UTF-8; null becomes empty.
			return CryptoTransformer.DeriveKey(Bytes(userName), Bytes(password), AesHelper.DEFAULT_ITERATIONS, AesHelper.DEFAULT_KEY_SIZE);
		}

		public ICryptoTransform GetItem(CryptoStreamMode mode, byte[] key)
		{
			// The Aes object is released once the transform exists; the caller owns the returned
			// transform.
			using (var aes = CryptoTransformer.CreateAes(key, AesHelper.DefaultInitializationVectorBytes))
				return CryptoTransformer.CreateTransform(aes, mode);
		}

		public byte[] Encrypt(string password, string salt, byte[] buffer, int offset, int count)
		{
			using (var transform = GetItem(CryptoStreamMode.Write, GetKey(password, salt)))
				return transform.TransformFinalBlock(buffer, offset, count);
		}

		public byte[] Decrypt(string password, string salt, byte[] buffer, int offset, int count)
		{
			using (var transform = GetItem(CryptoStreamMode.Read, GetKey(password, salt)))
				return transform.TransformFinalBlock(buffer, offset, count);
		}

		public static bool TryGetTransform(CryptoStreamMode mode, string password, string salt, out ICryptoTransform result)
		{
			try
			{
				// Only CryptographicException is turned into false; any other exception
				// propagates.
				result = Default.GetItem(mode, Default.GetKey(password, salt));
			}
			catch (CryptographicException)
			{
				result = null;
			}
			return result != null;
		}

		private static byte[] Bytes(string value)
		{
			return Encoding.UTF8.GetBytes(value ?? string.Empty);
		}
	}
}
