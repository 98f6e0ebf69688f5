using System;

/// <summary>
/// A growing byte buffer: one byte per char, so len counts the bytes written to the PDF. The byte
/// twin of cyvera.CharClass; both engines and eHeaderFooter build their output with it.
/// </summary>
public class ByteClass
{
	public byte[] b;
	public int len;
	private int size;

	public ByteClass()
	{
		this.size = 512;
		this.b = new byte[this.size];
		this.len = 0;
	}

	public ByteClass(int part)
	{
		this.size = part > 0 ? part : 1;
		this.b = new byte[this.size];
		this.len = 0;
	}

	public void Clear()
	{
		for (int i = 0; i < this.len; i++)
		{
			this.b[i] = 0;
		}
		this.len = 0;
	}

	public string ByteToString()
	{
		char[] array = new char[this.len];
		for (int i = 0; i < this.len; i++)
		{
			array[i] = (char)this.b[i];
		}
		return new string(array);
	}

	/// <summary>
	/// Reads the first number in the buffer; 0 when there is none.
	/// </summary>
	public int ByteToInt()
	{
		int n = this.ReadNumber();
		return n == int.MinValue ? 0 : n;
	}

	/// <summary>
	/// Reads the first number in the buffer; -1 when there is none.
	/// </summary>
	public int ByteToIntNew()
	{
		int n = this.ReadNumber();
		return n == int.MinValue ? -1 : n;
	}

	private int ReadNumber()
	{
		int i = 0;
		while (i < this.len && (this.b[i] < '0' || this.b[i] > '9') && (this.b[i] != '-' || i + 1 >= this.len || this.b[i + 1] < '0' || this.b[i + 1] > '9'))
		{
			i++;
		}
		if (i >= this.len)
		{
			return int.MinValue;
		}
		bool minus = this.b[i] == '-';
		if (minus)
		{
			i++;
		}
		long res = 0;
		while (i < this.len && this.b[i] >= '0' && this.b[i] <= '9' && res < int.MaxValue)
		{
			res = res * 10 + (this.b[i] - '0');
			i++;
		}
		res = Math.Min(res, int.MaxValue);
		return minus ? -(int)res : (int)res;
	}

	public void Add(string s)
	{
		int length = s.Length;
		this.Reserve(length);
		for (int i = 0; i < length; i++)
		{
			this.b[this.len + i] = (byte)s[i];
		}
		this.len += length;
	}

	public void Add(ByteClass newb)
	{
		this.AddFrom(newb, 0, newb.len);
	}

	public void Add(byte newb)
	{
		this.Reserve(1);
		this.b[this.len] = newb;
		this.len++;
	}

	/// <summary>
	/// Adds the bytes of newb from pos to its end.
	/// </summary>
	public void Add(ByteClass newb, int pos)
	{
		if (pos < newb.len)
		{
			this.AddFrom(newb, pos, newb.len - pos);
		}
	}

	/// <summary>
	/// Adds at most kolChar bytes of newb, starting at posStart.
	/// </summary>
	public void Add(ByteClass newb, int posStart, int kolChar)
	{
		int end = Math.Min(newb.len, posStart + kolChar);
		if (posStart < end)
		{
			this.AddFrom(newb, posStart, end - posStart);
		}
	}

	public void AddFrom(ByteClass newb, int posStart, int kolChar)
	{
		this.Reserve(kolChar);
		Array.Copy(newb.b, posStart, this.b, this.len, kolChar);
		this.len += kolChar;
	}

	public void Insert(ByteClass newb, int pos)
	{
		int length = newb.len;
		if (length == 0)
		{
			return;
		}
		this.Reserve(length);
		Array.Copy(this.b, pos, this.b, pos + length, this.len - pos);
		Array.Copy(newb.b, 0, this.b, pos, length);
		this.len += length;
	}

	public void AddToStart(string s)
	{
		ByteClass bc = new ByteClass(s.Length);
		bc.Add(s);
		this.Insert(bc, 0);
	}

	public void AddToStart(ByteClass newb)
	{
		this.Insert(newb, 0);
	}

	public byte[] byteEndClear(ByteClass bc)
	{
		byte[] array = new byte[bc.len];
		Array.Copy(bc.b, array, bc.len);
		return array;
	}

	private void Reserve(int more)
	{
		while (this.len + more > this.size)
		{
			this.SizeUp();
		}
	}

	private void SizeUp()
	{
		byte[] array = new byte[this.size * 2];
		Array.Copy(this.b, array, this.len);
		this.size += this.size;
		this.b = array;
	}

	/// <summary>
	/// Position of s in the buffer, letters compared without case; -1 when absent.
	/// </summary>
	public int IndexOf(string s)
	{
		return this.IndexOf(0, s);
	}

	public int IndexOf(int pos, string s)
	{
		return this.Find(pos, s, true);
	}

	/// <summary>
	/// First position of s, compared exactly; -1 when absent.
	/// </summary>
	public int IndexOfBegin(string s)
	{
		return this.Find(0, s, false);
	}

	public int IndexOfBeginI(string s)
	{
		return this.Find(0, s, true);
	}

	private int Find(int pos, string s, bool ignoreCase)
	{
		int length = s.Length;
		for (int i = Math.Max(pos, 0); i <= this.len - length; i++)
		{
			int j = 0;
			while (j < length && (ignoreCase ? char.ToLower(s[j]) == char.ToLower((char)this.b[i + j]) : s[j] == (char)this.b[i + j]))
			{
				j++;
			}
			if (j == length)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// 0 when the buffer holds exactly bc, letters compared without case; -1 otherwise.
	/// </summary>
	public int byteCmp(ByteClass bc)
	{
		if (bc.len != this.len)
		{
			return -1;
		}
		for (int i = 0; i < bc.len; i++)
		{
			if (char.ToLower((char)this.b[i]) != char.ToLower((char)bc.b[i]))
			{
				return -1;
			}
		}
		return 0;
	}

	public int byteCmp(string bc)
	{
		if (bc.Length != this.len)
		{
			return -1;
		}
		return this.IndexOfBegin(bc);
	}

	public int byteCmpi(string bc)
	{
		if (bc.Length != this.len)
		{
			return -1;
		}
		return this.IndexOfBeginI(bc);
	}
}
