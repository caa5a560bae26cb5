using System;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

/// <summary>
/// Rijndael with 256-bit blocks and key in CBC mode, as text in Base64. The key and IV are
/// zero-padded to 32 bytes, and so is the text to whole blocks; decrypting drops the trailing zeros.
/// </summary>
public class CryptAES
{
	private const int Size = 32;

	public static string EncryptRJ256(string key, string iv, string text)
	{
		byte[] raw = Encoding.UTF8.GetBytes(text);
		return Convert.ToBase64String(Run(true, key, iv, Pad(raw, (raw.Length + Size - 1) / Size * Size)));
	}

	public static string DecryptRJ256(string key, string iv, string text)
	{
		byte[] raw = Run(false, key, iv, Convert.FromBase64String(text));
		int length = raw.Length;
		while(length > 0 && raw[length - 1] == 0) length--;
		return Encoding.UTF8.GetString(raw, 0, length);
	}

	private static byte[] Run(bool encrypt, string key, string iv, byte[] input)
	{
		BufferedBlockCipher cipher = new BufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(Size * 8)));
		cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(Pad(Encoding.UTF8.GetBytes(key), Size)), Pad(Encoding.UTF8.GetBytes(iv), Size)));
		return cipher.DoFinal(input);
	}

	private static byte[] Pad(byte[] bytes, int size)
	{
		byte[] padded = new byte[size];
		Array.Copy(bytes, padded, Math.Min(bytes.Length, size));
		return padded;
	}
}
