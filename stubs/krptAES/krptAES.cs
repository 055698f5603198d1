// Stand-in for the krptAES helper (hides the remote configuration key): it decodes nothing; the bytes pass through unchanged, and the S3 stand-in needs no key. Not the real helper; see README.
using System;
using System.Text;

public class krptAES
{
	public byte[] GetBytes(string text) { return Encoding.UTF8.GetBytes(text ?? ""); }

	public string GetString(byte[] bytes) { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); }

	public byte[] AES_Encrypt(byte[] bytesToBeEncrypted, byte[] passwordBytes) { return Copy(bytesToBeEncrypted); }

	public byte[] AES_Decrypt(byte[] bytesToBeDecrypted, byte[] passwordBytes) { return Copy(bytesToBeDecrypted); }

	static byte[] Copy(byte[] b) { return b == null ? new byte[0] : (byte[])b.Clone(); }
}
