using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The cipher of the player's save: AES with the project's own key, a fresh IV in front of the cipher text, and a
/// marker inside, so text this class did not make (plain JSON, legacy text) throws on decryption.
/// </summary>
public static class SecurityNew
{
	const string Marker = "usergame:";
	static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("tower-defence-save-key"));

	public static string EncryptText(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Key;
			aes.GenerateIV();
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(Marker + text), aes.IV);
			byte[] result = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(result, 0);
			cipher.CopyTo(result, aes.IV.Length);
			return Convert.ToBase64String(result);
		}
	}

	public static string DecryptText(string text)
	{
		byte[] data = Convert.FromBase64String(text);
		using (Aes aes = Aes.Create())
		{
			aes.Key = Key;
			string plain = Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
			if (!plain.StartsWith(Marker, StringComparison.Ordinal))
			{
				throw new CryptographicException("not a save of this game");
			}
			return plain.Substring(Marker.Length);
		}
	}

	// The same stored score Security decodes.
	public static double GetBijectiveValue(double value)
	{
		return Security.GetBijectiveValue(value);
	}
}
