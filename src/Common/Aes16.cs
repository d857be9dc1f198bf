/*
 * Encrypts or decrypts exactly one 16-byte block at a time with AES under a fixed 16-byte key,
 * using ECB mode without padding, so each call transforms a single block on its own.
 */
using System.Security.Cryptography;

namespace Selvinex.Common
{
	class Aes16
	{
		public const byte DATA_LENGTH = 16;

		AesManaged aes = new AesManaged();

		public Aes16(byte [] key)
		{
			if(key.Length == 16)
			{
				aes.Mode = CipherMode.ECB;
				aes.Padding = PaddingMode.None;
				aes.Key = Bytes.Extract(key, 16);
			}
			else
			{
				throw new System.ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Without padding, the transform cannot complete a partial block, so both methods accept
		/// exactly one block and throw ArgumentOutOfRangeException for any other length.
		/// </summary>
		public byte [] Encrypt(byte [] data)
		{
			if(data.Length == DATA_LENGTH)
			{
				using(ICryptoTransform encryptor = aes.CreateEncryptor())
				{
					return encryptor.TransformFinalBlock(data, 0, data.Length);
				}
			}
			else
			{
				throw new System.ArgumentOutOfRangeException();
			}
		}

		public byte [] Decrypt(byte [] data)
		{
			if(data.Length == DATA_LENGTH)
			{
				using(ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					return decryptor.TransformFinalBlock(data, 0, data.Length);
				}
			}
			else
			{
				throw new System.ArgumentOutOfRangeException();
			}
		}
	}
}
