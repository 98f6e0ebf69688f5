/*
 * Converts between characters, bytes and hex text through static helpers with no shared state.
 * Characters become two big-endian bytes each, string characters keep only their low byte, and
 * ints round-trip through hex strings using BitConverter's machine byte order.
 */
using System;
using System.Globalization;
using System.Text;
using System.Security.Cryptography;
#pragma warning disable CS0618 // Type or member is obsolete


internal sealed class ByteConversion {
	private ByteConversion() {
	}
	public static byte[] ToBytesFromChars(char[] chars) {
		// Each char takes two bytes, high byte first, so 'A' (65) becomes 0x00, 0x41.
		byte[] bytes = new byte[chars.Length * 2];
		for (int i = 0; i < chars.Length; i++) {
			bytes[2 * i] = (byte)(chars[i] / 256);
			bytes[2 * i + 1] = (byte)(chars[i] % 256);
		}
		return bytes;
	}
	public static byte[] ToBytesFromString(string text) {
		if (text == null) {
			return null;
		}
		int length = text.Length;
		byte[] bytes = new byte[length];
		for (int i = 0; i < length; i++) {
			// The cast keeps only the low 8 bits, so a char above 255 loses its high byte.
			bytes[i] = (byte)text[i];
		}
		return bytes;
	}
	public static string IntToHex(int value) {
		byte[] bytes = System.BitConverter.GetBytes(value);
		string hex = string.Empty;
		foreach (byte b in bytes) {
			hex += b.ToString(ResourceStringDecoder.GetString(508259612));
		}
		return hex;
	}
	public static int HexToInt(string hex) {
		int result;
		byte[] bytes;
		// A failed parse leaves parsed at 0, so the loop then assembles zeros.
		int.TryParse(hex, NumberStyles.HexNumber, null, out int parsed);
		bytes = System.BitConverter.GetBytes(parsed);
		result = 0;
		// Takes one byte per two hex digits from BitConverter's output, rebuilding it high byte
		// first; on a little-endian machine "0102" parses to 258, bytes [2,1,…], giving 2 then
		// 513.
		for (int count = Math.Min((hex.Length + 1) / 2, bytes.Length), i = 0; i < count; i++) {
			result = (result << 8) + bytes[i];
		}
		return result;
	}
}
