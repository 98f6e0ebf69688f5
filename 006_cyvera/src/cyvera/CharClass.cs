using System;
using cyvera;

namespace cyvera
{
	public class CharClass
	{
		public char[] b;
		public int len;
		private int size;

		public CharClass()
		{
			this.size = 512;
			this.b = new char[this.size];
			this.len = 0;
		}

		public CharClass(int part)
		{
			this.size = part;
			this.b = new char[this.size];
			this.len = 0;
		}

		public void Clear()
		{
			for (int i = 0; i < this.len; i++)
			{
				this.b[i] = '\0';
			}
			this.len = 0;
		}

		public string CharToString()
		{
			char[] array = new char[this.len];
			for (int i = 0; i < this.len; i++)
			{
				array[i] = this.b[i];
			}
			return new string(array);
		}

		public int CharToInt()
		{
			string text = "";
			int j = 0;
			while (j < this.len && (this.b[j] < '0' || this.b[j] > '9') && (this.b[j] != '-' || this.b[j + 1] < '0' || this.b[j + 1] > '9'))
			{
				j++;
			}
			while (j < this.len && ((this.b[j] >= '0' && this.b[j] <= '9') || this.b[j] == '-'))
			{
				if (this.b[j] == '-')
				{
					text += am.bs("LQA=");
				}
				else
				{
					text += (int)(this.b[j] - '0');
				}
				j++;
			}
			if (text != "")
			{
				return Convert.ToInt32(text, 10);
			}
			return 0;
		}

		public int CharToIntNew()
		{
			string text = "";
			int i = 0;
			while (i < this.len && (this.b[i] < '0' || this.b[i] > '9') && (this.b[i] != '-' || this.b[i + 1] < '0' || this.b[i + 1] > '9'))
			{
				i++;
			}
			while (i < this.len && ((this.b[i] >= '0' && this.b[i] <= '9') || this.b[i] == '-'))
			{
				if (this.b[i] == '-')
				{
					text += am.bs("LQA=");
				}
				else
				{
					text += (int)(this.b[i] - '0');
				}
				i++;
			}
			if (text != "")
			{
				return Convert.ToInt32(text, 10);
			}
			return -1;
		}

		public CharClass ToCharCStartPos(int startPosition)
		{
			CharClass charClass = new CharClass(128);
			for (int i = startPosition; i < this.len; i++)
			{
				if (this.b[i] == '\0')
				{
					break;
				}
				charClass.Add(this.b[i]);
			}
			return charClass;
		}

		public void ToLower()
		{
			for (int i = 0; i < this.len; i++)
			{
				this.b[i] = char.ToLower(this.b[i]);
			}
		}

		public void Add(string s)
		{
			int length = s.Length;
			while (this.len + length > this.size)
			{
				this.SizeUp();
			}
			for (int i = 0; i < length; i++)
			{
				this.b[this.len + i] = s[i];
			}
			this.len += length;
		}

		public void Add(CharClass newb)
		{
			int len = newb.len;
			while (this.len + len > this.size)
			{
				this.SizeUp();
			}
			for (int i = 0; i < len; i++)
			{
				this.b[this.len + i] = newb.b[i];
			}
			this.len += len;
		}

		public void Add(CharClass newb, int pos)
		{
			int len = newb.len;
			int num = 0;
			while (this.len + len > this.size)
			{
				this.SizeUp();
			}
			int num2 = pos;
			while (num2 < len)
			{
				this.b[this.len + num] = newb.b[num2];
				num2++;
				num++;
			}
			this.len += num;
		}

		public void Add(CharClass newb, int posStart, int kolChar)
		{
			int num;
			if (kolChar + posStart > newb.len)
			{
				num = newb.len;
			}
			else
			{
				num = kolChar + posStart;
			}
			while (this.len + num > this.size)
			{
				this.SizeUp();
			}
			for (int i = posStart; i < num; i++)
			{
				this.b[this.len + i - posStart] = newb.b[i];
			}
			this.len += num - posStart;
		}

		public void AddFrom(CharClass newb, int posStart, int kolChar)
		{
			while (this.len + kolChar > this.size)
			{
				this.SizeUp();
			}
			for (int i = 0; i < kolChar; i++)
			{
				this.b[this.len + i] = newb.b[posStart + i];
			}
			this.len += kolChar;
		}

		public void AddFrom(ByteClass newb, int posStart)
		{
			while (this.len + newb.len - posStart > this.size)
			{
				this.SizeUp();
			}
			for (int i = 0; i < newb.len - posStart; i++)
			{
				this.b[this.len + i] = (char)newb.b[posStart + i];
			}
			this.len += newb.len - posStart;
		}

		public void Insert(CharClass newb, int pos)
		{
			int len = newb.len;
			if (len == 0)
			{
				return;
			}
			while (this.len + len > this.size)
			{
				this.SizeUp();
			}
			for (int num = this.len - 1; num >= pos; num--)
			{
				this.b[len + num] = this.b[num];
			}
			for (int num2 = len - 1; pos + num2 >= pos; num2--)
			{
				this.b[pos + num2] = newb.b[num2];
			}
			this.len += len;
		}

		public void AddToStart(string s)
		{
			int length = s.Length;
			if (length == 0)
			{
				return;
			}
			while (this.len + length > this.size)
			{
				this.SizeUp();
			}
			for (int i = this.len - 1; i >= 0; i--)
			{
				this.b[length + i] = this.b[i];
			}
			for (int j = length - 1; j >= 0; j--)
			{
				this.b[j] = s[j];
			}
			this.len += length;
		}

		public void AddToStart(CharClass newb)
		{
			int len = newb.len;
			if (len == 0)
			{
				return;
			}
			while (this.len + len > this.size)
			{
				this.SizeUp();
			}
			for (int i = this.len - 1; i >= 0; i--)
			{
				this.b[len + i] = this.b[i];
			}
			for (int j = len - 1; j >= 0; j--)
			{
				this.b[j] = newb.b[j];
			}
			this.len += len;
		}

		public void Add(char newb)
		{
			while (this.len + 1 > this.size)
			{
				this.SizeUp();
			}
			this.b[this.len] = newb;
			this.len++;
		}

		public char[] byteEndClear(CharClass bc)
		{
			char[] array = new char[bc.len];
			for (int i = 0; i < bc.len; i++)
			{
				array[i] = bc.b[i];
			}
			return array;
		}

		private void SizeUp()
		{
			char[] array = new char[this.size * 2];
			for (int i = 0; i < this.size; i++)
			{
				array[i] = this.b[i];
			}
			this.size += this.size;
			this.b = array;
		}

		public int IndexOf(string s)
		{
			int num = -1;
			int length = s.Length;
			for (int i = 0; i <= this.len - length && num == -1; i++)
			{
				bool flag = true;
				for (int j = 0; j < length; j++)
				{
					if (char.ToLower(s[j]) != char.ToLower(this.b[i + j]))
					{
						flag = false;
					}
				}
				if (flag)
				{
					num = i;
				}
			}
			return num;
		}

		public int IndexOf(int pos, string s)
		{
			int num = -1;
			int length = s.Length;
			for (int i = pos; i <= this.len - length && num == -1; i++)
			{
				bool flag = true;
				for (int j = 0; j < length; j++)
				{
					if (char.ToLower(s[j]) != char.ToLower(this.b[i + j]))
					{
						flag = false;
					}
				}
				if (flag)
				{
					num = i;
				}
			}
			return num;
		}

		public int IndexOfBegin(string s)
		{
			int num = -1;
			int length = s.Length;
			for (int i = 0; i <= this.len - length && num == -1; i++)
			{
				bool flag = true;
				for (int j = 0; j < length; j++)
				{
					if (s[j] != this.b[i + j])
					{
						flag = false;
					}
				}
				if (flag)
				{
					num = i;
					break;
				}
			}
			return num;
		}

		public int IndexOfBeginI(string s)
		{
			int num = -1;
			int length = s.Length;
			for (int i = 0; i <= this.len - length && num == -1; i++)
			{
				bool flag = true;
				for (int j = 0; j < length; j++)
				{
					if (char.ToLower(s[j]) != char.ToLower(this.b[i + j]))
					{
						flag = false;
					}
				}
				if (flag)
				{
					num = i;
					break;
				}
			}
			return num;
		}

		public int byteCmp(CharClass bc)
		{
			if (bc.len != this.len)
			{
				return -1;
			}
			int result = 0;
			for (int i = 0; i < bc.len; i++)
			{
				if (char.ToLower(this.b[i]) != char.ToLower(bc.b[i]))
				{
					result = -1;
					break;
				}
			}
			return result;
		}

		public int byteCmpi(string bc)
		{
			if (bc.Length != this.len)
			{
				return -1;
			}
			return this.IndexOfBeginI(bc);
		}

		public int byteCmp(string bc)
		{
			if (bc.Length != this.len)
			{
				return -1;
			}
			return this.IndexOfBegin(bc);
		}
	}
}
