/*
 * Encrypts strings with AES using a fixed key and a random IV, and signs the UTF-16 plaintext with
 * HMAC-SHA1. The result is base64 of the IV, the 20-byte HMAC and the ciphertext, in that order.
 * DecryptString splits the same layout, decrypts, then recomputes and compares the HMAC. It throws
 * FormatException when padding or authentication fails.
 */
using System;
using ElteVan.GUI.Services.Contracts;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using System.IO;

namespace ElteVan.Droid.Services.Impl
{
	public class AndroidCryptography : ICryptography
	{
		public AndroidCryptography()
		{
		}

		public string EncryptString(string aString)
		{
			// Sized by KeyLength, so this must equal the AES block size of 16 bytes for
			// CreateEncryptor to accept it.
			var iv = new byte[CryptoConstants.KeyLength];
			var rnd = RandomNumberGenerator.Create();
			rnd.GetBytes(iv);

			var clearBytes = Encoding.Unicode.GetBytes(aString);

			// authenticate the message with HMAC 
			var shaHmac = new HMACSHA1(CryptoConstants.Salt);
			var hash = shaHmac.ComputeHash(clearBytes);

			byte[] encryptedBytes;
			using (var aesManaged = new AesManaged())
			{
				aesManaged.Padding = PaddingMode.PKCS7;
				var cryptoTransform = aesManaged.CreateEncryptor(CryptoConstants.Key, iv);
				using (var ms = new MemoryStream())
				{
					using (var cs = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Write))
					{
						using (var sw = new StreamWriter(cs))
						{
							// The ciphertext covers the StreamWriter's UTF-8 bytes, while the HMAC
							// covers UTF-16 bytes. Decryption re-encodes the text as UTF-16 before
							// checking, so both sides hash the same bytes.
							sw.Write(aString);
						}
					}
					encryptedBytes = ms.ToArray();
				}
			}

			// With a 16-byte IV, bytes 0 to 15 hold the IV, 16 to 35 the SHA-1 HMAC, and the rest
			// the ciphertext.
			var result = new byte[encryptedBytes.Length + iv.Length + hash.Length];
			Array.Copy(iv, 0, result, 0, iv.Length);
			Array.Copy(hash, 0, result, iv.Length, hash.Length);
			Array.Copy(encryptedBytes, 0, result, iv.Length + hash.Length, encryptedBytes.Length);

			return Convert.ToBase64String(result);
		}

		public string DecryptString(string aString)
		{
			var bytes = Convert.FromBase64String(aString);

			var iv = bytes.Take(CryptoConstants.KeyLength).ToArray();

			// 20 is the HMAC-SHA1 output length.
			var hash = bytes
				.Skip(iv.Length)
				.Take(20)
				.ToArray();

			var encryptedBytes = bytes
				.Skip(CryptoConstants.KeyLength + hash.Length)
				.ToArray();
			
			string clearText;
			using (var aesManaged = new AesManaged())
			{
				aesManaged.Padding = PaddingMode.PKCS7;
				var cryptoTransform = aesManaged.CreateDecryptor(CryptoConstants.Key, iv);
				using (var ms = new MemoryStream(encryptedBytes))
				{
					using (var cs = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Read))
					{
						using (var sr = new StreamReader(cs))
						{
							try
							{
								clearText = sr.ReadToEnd();
							}
							catch (CryptographicException)
							{
								// A padding error from a wrong key or altered bytes surfaces as
								// the same FormatException as an HMAC mismatch.
								throw new FormatException("String failed authentication");
							}
						}
					}
				}
			}

			var clearBytes = Encoding.Unicode.GetBytes(clearText);

			// authenticate the message with HMAC 
			var shaHmac = new HMACSHA1(CryptoConstants.Salt);
			var hashToCheck = shaHmac.ComputeHash(clearBytes);

			// Differences are accumulated without stopping early, and unequal lengths also make
			// diff non-zero.
			var diff = hash.Length ^ hashToCheck.Length;
			for (var i = 0; i < hashToCheck.Length; i++)
			{
				diff |= hashToCheck[i] ^ (i < hash.Length ? hash[i] : 0);
			}
			var hashIsValid = diff == 0;

			if (!hashIsValid)
				throw new FormatException("String failed authentication");

			return clearText;
		}
	}
}
