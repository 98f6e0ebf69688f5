// Stand-in for the string-hiding helpers that the library's files call (q.am, q.ami, am.bs,
// StringDecoder.Decode, StringDecoder.cz). The real helpers are not part of the first commit. These decode nothing:
// each returns what it is given (q.ami: the bytes of its argument, one byte per char), so a hidden
// literal stays in its hidden form wherever the code compares, writes or looks it up.

public class q
{
	public static string am(string s)
	{
		return s;
	}

	public static byte[] ami(string s)
	{
		byte[] bytes = new byte[s.Length];
		for (int i = 0; i < s.Length; i++)
			bytes[i] = (byte)s[i];
		return bytes;
	}
}

public class am
{
	public static string bs(string s)
	{
		return s;
	}
}

public class StringDecoder
{
	public static string Decode(string s)
	{
		return s;
	}

	public static string cz(string s)
	{
		return s;
	}
}
