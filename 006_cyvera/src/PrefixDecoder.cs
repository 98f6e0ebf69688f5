/*
 * Splits an encoded byte string into character codes, reporting each code with its byte offset,
 * code, byte length and mapped value. Without a code map, bytes are read in fixed groups of
 * maxCodeLength; with one, the code length is chosen at each position from the map.
 */
using System.Collections.Generic;

internal sealed partial class PrefixDecoder : FontFace
{
	private IEnumerable<(int Offset, int Code, int Length, int Value)> EnumerateTokens(byte[] data)
	{
		int position = 0;
		if (codeMap == null)
		{
			while (position < data.Length)
			{
				int raw = 0;
				int start = position;
				// Bytes are read big-endian: 01 02 gives 258. A short final group holds fewer
				// bytes than maxCodeLength.
				for (int i = 0; i < maxCodeLength && position < data.Length; i++)
				{
					raw <<= 8;
					raw += data[position] & 255;
					position++;
				}
				yield return (start, raw, position - start, raw);
			}
			yield break;
		}
		while (position < data.Length)
		{
			int code = 0;
			int length = 0;
			// Sizes are tried from longest to shortest and each hit overwrites the previous one,
			// so the shortest matching size wins. Example: if both the two-byte code 4142 and the
			// one-byte code 41 are mapped, 41 is taken.
			for (int size = maxCodeLength; size >= minCodeLength; size--)
			{
				int candidate = 0;
				for (int i = 0; i < size && position + i < data.Length; i++)
				{
					candidate <<= 8;
					candidate += data[position + i] & 255;
				}
				if (codeMap.Contains(candidate))
				{
					code = candidate;
					length = size;
				}
			}
			int offset = position;
			int value;
			if (length > 0)
			{
				value = codeMap[code];
				position += length;
			}
			else
			{
				// When no size matches, minCodeLength bytes are consumed as the code and the value
				// comes from the map entry for 0.
				for (int j = 0; j < minCodeLength && position < data.Length; j++)
				{
					code <<= 8;
					code += data[position] & 255;
					position++;
				}
				value = codeMap[0];
				length = minCodeLength;
			}
			yield return (offset, code, length, value);
		}
	}
}
