/*
 * Reads the dynamic-Huffman header of a Deflate block: the two alphabet sizes, the code-length
 * code, then the run-length-coded lengths of both alphabets into one array. Inflate is a resumable
 * state machine. When the bit buffer runs short it returns false and keeps state, index and the
 * partial arrays, so a later call with more input carries on. Once Inflate returns true, the two
 * Extract methods split the lengths into the literal/length table and the distance table.
 */
using System;

internal sealed class DynamicTableReader {
	private byte[] codeLengthLengths;

	private byte[] lengths;

	private HuffmanTable codeLengthTable;

	private int state;

	private int literalCount;

	private int distanceCount;

	private int codeLengthCount;

	private int totalCount;

	private int repeatKind;

	private byte lastLength;

	private int index;

	/// <summary>
	/// Indexed by symbol minus 16. Symbol 16 repeats the previous length 3–6 times (2 extra bits),
	/// 17 writes 3–10 zeros (3 bits) and 18 writes 11–138 zeros (7 bits).
	/// </summary>
	private static readonly int[] RepeatBase = new int[] {3, 3, 11};

	private static readonly int[] RepeatBits = new int[] {2, 3, 7};

	/// <summary>
	/// The 3-bit lengths arrive in this order; entries past codeLengthCount stay zero.
	/// </summary>
	private static readonly int[] CodeLengthOrder = new int[] {16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15};

	public bool Inflate(BitBuffer input) {
		while (true) {
			switch (this.state) {
				case 0:
					// PeekBits gives a negative value when too few bits are buffered; nothing is
					// dropped then, so the field is read again on the next call.
					this.literalCount = input.PeekBits(5);
					if (this.literalCount < 0) {
						return false;
					}

					this.literalCount += 257;
					input.DropBits(5);
					this.state = 1;
					break;
				case 1:
					this.distanceCount = input.PeekBits(5);
					if (this.distanceCount < 0) {
						return false;
					}

					this.distanceCount++;
					input.DropBits(5);
					this.totalCount = this.literalCount + this.distanceCount;
					this.lengths = new byte[this.totalCount];
					this.state = 2;
					break;
				case 2:
					this.codeLengthCount = input.PeekBits(4);
					if (this.codeLengthCount < 0) {
						return false;
					}

					this.codeLengthCount += 4;
					input.DropBits(4);
					this.codeLengthLengths = new byte[19];
					this.index = 0;
					this.state = 3;
					break;
				case 3:
					while (this.index < this.codeLengthCount) {
						int length = input.PeekBits(3);
						if (length < 0) {
							return false;
						}

						input.DropBits(3);
						this.codeLengthLengths[CodeLengthOrder[this.index]] = (byte)length;
						this.index++;
					}

					this.codeLengthTable = new HuffmanTable(this.codeLengthLengths);
					this.codeLengthLengths = null;
					this.index = 0;
					this.state = 4;
					break;
				case 4: {
					int symbol;
					// The -16 mask lets through only symbols 0–15, which are lengths stored as
					// they are. A negative symbol also leaves the loop and means the input ran
					// out.
					while (((symbol = this.codeLengthTable.GetSymbol(input)) & -16) == 0) {
						this.lengths[this.index++] = this.lastLength = (byte)symbol;
						if (this.index == this.totalCount) {
							return true;
						}
					}

					if (symbol < 0) {
						return false;
					}

					// Symbols 17 and 18 repeat zero; symbol 16 repeats lastLength, so at least one
					// length must already be written.
					if (symbol >= 17) {
						this.lastLength = 0;
					} else if (this.index == 0) {
						throw new Exception();
					}

					this.repeatKind = symbol - 16;
					this.state = 5;
					break;
				}
				case 5: {
					int bitCount = RepeatBits[this.repeatKind];
					int count = input.PeekBits(bitCount);
					if (count < 0) {
						return false;
					}

					input.DropBits(bitCount);
					// Example: symbol 18 with extra bits 20 gives 11 + 20 = 31 zeros. A run that
					// would pass totalCount throws.
					count += RepeatBase[this.repeatKind];
					if (this.index + count > this.totalCount) {
						throw new Exception();
					}

					while (count-- > 0) {
						this.lengths[this.index++] = this.lastLength;
					}

					if (this.index == this.totalCount) {
						return true;
					}

					this.state = 4;
					break;
				}
			}
		}
	}

	public HuffmanTable ExtractLiteralBytes() {
		// Valid only after Inflate has returned true. The first literalCount lengths belong to the
		// literal/length alphabet and the rest to distances.
		byte[] literalLengths = new byte[this.literalCount];
		Array.Copy(this.lengths, 0, literalLengths, 0, this.literalCount);
		return new HuffmanTable(literalLengths);
	}

	public HuffmanTable ExtractDistanceBytes() {
		byte[] distanceLengths = new byte[this.distanceCount];
		Array.Copy(this.lengths, this.literalCount, distanceLengths, 0, this.distanceCount);
		return new HuffmanTable(distanceLengths);
	}
}
