/*
 * Static DES helpers with a fixed 8-byte key and IV. Encryption writes the string's UTF-8 bytes
 * through a CryptoStream and returns Base64, and decryption reverses both steps, so only text
 * produced by DESEncrypt with the same key and IV round-trips.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public sealed class StringSecurity
{
	public StringSecurity()
	{
	}

    #region -- 密钥(8 位字母或数字) --
    /// <summary>
    /// DES requires exactly 8 bytes for both key and IV; ASCII keeps one byte per character.
    /// </summary>
    private static byte[] key = Encoding.ASCII.GetBytes("CHANGEME");
	private static byte[] iv = Encoding.ASCII.GetBytes("IVCHANGE");
	#endregion
	/// <summary>
	/// DES加密字符串
	/// </summary>
	/// <param name="inputString">待加密的字符串</param>
	/// <returns>加密后的字符串</returns>
	public static string DESEncrypt(string inputString)
	{
		MemoryStream ms = null;
		CryptoStream cs = null;
		StreamWriter sw = null;
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		try
		{
			ms = new MemoryStream();
            cs = new CryptoStream(ms, des.CreateEncryptor(key, iv), CryptoStreamMode.Write);
			sw = new StreamWriter(cs);
			sw.Write(inputString);
			sw.Flush();
			// FlushFinalBlock writes the padded last block; without it the output would be
			// truncated.
			cs.FlushFinalBlock();
			// GetBuffer can be longer than the written data, so only Length bytes are encoded.
			return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
		}
		finally
		{
			if(sw != null)
				sw.Close();
			if (cs != null)
				cs.Close(); 
			if(ms != null)
				ms.Close(); 
		}
	}
	/// <summary>
	/// DES解密字符串
	/// </summary>
	/// <param name="inputString">待解密的字符串</param>
	/// <returns>解密后的字符串</returns>
	public static string DESDecrypt(string inputString)
	{
		MemoryStream ms = null;
		CryptoStream cs = null;
		StreamReader sr = null;
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		try
		{
			ms = new MemoryStream(Convert.FromBase64String(inputString));
            cs = new CryptoStream(ms, des.CreateDecryptor(key, iv), CryptoStreamMode.Read);
            sr = new StreamReader(cs);
			return sr.ReadToEnd();
		}
		finally
		{
			if(sr != null)
				sr.Close();
			if (cs != null)
				cs.Close(); 
			if(ms != null)
				ms.Close(); 
		}
	}
}
