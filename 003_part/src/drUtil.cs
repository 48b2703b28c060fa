using System.Collections;
using System.Security.Cryptography;
using System.Text;

public class drUtil
{
	/// <summary>
	/// Lowercase hex SHA-1 of the UTF-8 bytes of the text; the server signs requests the same way.
	/// </summary>
	public static string Sha1(string text)
	{
		byte[] hash;
		using (SHA1 sha1 = SHA1.Create())
		{
			hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(text));
		}
		StringBuilder builder = new StringBuilder();
		foreach (byte b in hash)
		{
			builder.Append(b.ToString("x2"));
		}
		return builder.ToString();
	}
}
