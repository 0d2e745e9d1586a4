/*
 * Encrypts or decrypts with AES in a single direction chosen at construction: Read mode decrypts
 * and any other mode encrypts. The key is derived once through PBKDF2 and the Aes object is held
 * until Dispose. Each Transform call builds and disposes its own transform, so calls share no
 * transform state.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Vellalor.digiTICKET.Utilities.Cryptography
{
	/// <summary>
	/// AES (CBC, PKCS7) in one direction, with the key derived from a password and salt.
	/// </summary>
	public sealed class CryptoTransformer : ICryptoTransformer
	{
		private readonly CryptoStreamMode _Mode;
		private readonly Aes _Aes;

		public CryptoTransformer(CryptoStreamMode mode, byte[] password, byte[] salt, byte passwordIterations, byte[] initialVector, short keySize)
		{
			_Mode = mode;
			_Aes = CreateAes(DeriveKey(password, salt, passwordIterations, keySize), initialVector);
		}

		internal static byte[] DeriveKey(byte[] password, byte[] salt, int iterations, int keySize)
		{
			// Rfc2898DeriveBytes wants at least 8 bytes of salt, so the salt goes in hashed.
			using (var sha = SHA256.Create())
			using (var derive = new Rfc2898DeriveBytes(password ?? new byte[0], sha.ComputeHash(salt ?? new byte[0]), Math.Max(1, iterations)))
				return derive.GetBytes(keySize / 8);
		}

		internal static Aes CreateAes(byte[] key, byte[] initialVector)
		{
			var aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = key;
			aes.IV = initialVector;
			return aes;
		}

		internal static ICryptoTransform CreateTransform(Aes aes, CryptoStreamMode mode)
		{
			return mode == CryptoStreamMode.Read ? aes.CreateDecryptor() : aes.CreateEncryptor();
		}

		public byte[] Transform(byte[] value)
		{
			using (var transform = CreateTransform(_Aes, _Mode))
				return transform.TransformFinalBlock(value, 0, value.Length);
		}

		public void Transform(Stream input, Stream output)
		{
			using (var transform = CreateTransform(_Aes, _Mode))
			using (var crypto = new CryptoStream(output, transform, CryptoStreamMode.Write, true))
				input.CopyTo(crypto);
		}

		public void Dispose()
		{
			_Aes.Dispose();
		}
	}
}
