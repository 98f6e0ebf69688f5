using System;

/// <summary>
/// Buffers literals and matches, then writes each block as stored, fixed-Huffman or
/// dynamic-Huffman, whichever is cheapest.
/// </summary>
internal sealed class DeflateEncoder
{
	internal sealed class HuffmanTree
	{
		public int[] blCount;

		public short[] codes;

		public short[] frequencies;

		public byte[] codeLengths;

		public int maxBits;

		public int minCodeCount;

		public int elementCount;

		private DeflateEncoder encoder;
		/// <summary>
		/// blCount is indexed by code length minus one, and bits is the maximum code length.
		/// </summary>
		public HuffmanTree(DeflateEncoder encoder, int size, int minCodes, int bits)
		{
			this.encoder = encoder;
			this.minCodeCount = minCodes;
			this.maxBits = bits;
			this.frequencies = new short[size];
			this.blCount = new int[bits];
		}

		/// <summary>
		/// Builds canonical codes left-aligned in 16 bits, then reverses them so the first code bit
		/// is the lowest bit written.
		/// </summary>
		public void ComputeCodes()
		{
			int[] nextCode = new int[this.maxBits];
			int code = 0;
			this.codes = new short[this.frequencies.Length];
			for (int bits = 0; bits < this.maxBits; bits++)
			{
				nextCode[bits] = code;
				// Each code of length bits+1 takes 1 << (15 - bits) slots. With one length-1 code,
				// length-2 codes start at 0x8000.
				code += this.blCount[bits] << 15 - bits;
			}
			for (int i = 0; i < this.elementCount; i++)
			{
				int length = (int)this.codeLengths[i];
				if (length > 0)
				{
					this.codes[i] = DeflateEncoder.ReverseBits(nextCode[length - 1]);
					nextCode[length - 1] += 1 << 16 - length;
				}
			}
		}

		/// <summary>
		/// children holds two entries per node, and a leaf stores -1 as its second entry. Depths
		/// are assigned from the root, which is the last node, downward.
		/// </summary>
		private void AssignLengths(int[] children)
		{
			this.codeLengths = new byte[this.frequencies.Length];
			int nodeCount = children.Length / 2;
			int leafCount = (nodeCount + 1) / 2;
			int overflow = 0;
			for (int bits = 0; bits < this.maxBits; bits++)
			{
				this.blCount[bits] = 0;
			}
			int[] lengths = new int[nodeCount];
			lengths[nodeCount - 1] = 0;
			for (int node = nodeCount - 1; node >= 0; node--)
			{
				if (children[2 * node + 1] != -1)
				{
					int length = lengths[node] + 1;
					// A depth beyond maxBits is clamped, and each clamped node is counted as
					// overflow for the rebalancing below.
					if (length > this.maxBits)
					{
						length = this.maxBits;
						overflow++;
					}
					lengths[children[2 * node]] = (lengths[children[2 * node + 1]] = length);
				}
				else
				{
					int leafLength = lengths[node];
					// Never sees depth 0, because BuildLengths always supplies at least two leaves
					// and so the root is internal.
					this.blCount[leafLength - 1]++;
					this.codeLengths[children[2 * node]] = (byte)lengths[node];
				}
			}
			if (overflow != 0)
			{
				int increaseBits = this.maxBits - 1;
				// Each step moves a code to the next longer length. This frees room measured in
				// maxBits-length codes, and the loop repeats until the overflow is paid.
				while (true)
				{
					if (this.blCount[increaseBits = increaseBits - 1] != 0)
					{
						do
						{
							this.blCount[increaseBits]--;
							this.blCount[increaseBits = increaseBits + 1]++;
							overflow -= 1 << this.maxBits - 1 - increaseBits;
						}
						while (overflow > 0 && increaseBits < this.maxBits - 1);
						if (overflow <= 0)
						{
							break;
						}
					}
				}
				this.blCount[this.maxBits - 1] += overflow;
				this.blCount[this.maxBits - 2] -= overflow;
				// Walks internal nodes in creation order. Leaves merged first, which have the
				// lowest weights, therefore receive the longest lengths.
				int nodePointer = 2 * leafCount;
				for (int bits = this.maxBits; bits != 0; bits--)
				{
					int count = this.blCount[bits - 1];
					while (count > 0)
					{
						int childPointer = 2 * children[nodePointer++];
						if (children[childPointer + 1] == -1)
						{
							this.codeLengths[children[childPointer]] = (byte)bits;
							count--;
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds a min-heap of symbols with non-zero frequency, ordered by frequency.
		/// </summary>
		public void BuildLengths()
		{
			int size = this.frequencies.Length;
			int[] heap = new int[size];
			int heapLength = 0;
			int maxCode = 0;
			for (int i = 0; i < size; i++)
			{
				int frequency = (int)this.frequencies[i];
				if (frequency != 0)
				{
					int position = heapLength++;
					while (position > 0)
					{
						int parent = (position - 1) / 2;
						if ((int)this.frequencies[heap[parent]] <= frequency)
						{
							break;
						}
						heap[position] = heap[parent];
						position = parent;
					}
					heap[position] = i;
					maxCode = i;
				}
			}
			// At least two leaves are required. Zero-frequency symbols are added as padding, for
			// example symbol 0 when the only used symbol is 5.
			while (heapLength < 2)
			{
				int node;
				if (maxCode >= 2)
				{
					node = 0;
				}
				else
				{
					node = maxCode + 1;
					maxCode = node;
				}
				int leaf = node;
				heap[heapLength++] = leaf;
			}
			// elementCount never drops below minCodeCount, so the literal tree always covers the
			// end-of-block symbol.
			this.elementCount = Math.Max(maxCode + 1, this.minCodeCount);
			int leafCount = heapLength;
			// n leaves give 2n - 1 nodes, with two child entries per node.
			int[] children = new int[4 * heapLength - 2];
			int[] values = new int[2 * heapLength - 1];
			int nextNode = leafCount;
			for (int i = 0; i < heapLength; i++)
			{
				int node = heap[i];
				children[2 * i] = node;
				children[2 * i + 1] = -1;
				// values holds the frequency in the high bits and the subtree depth in the low 8
				// bits, so ties favour shallower subtrees.
				values[i] = (int)this.frequencies[node] << 8;
				heap[i] = i;
			}
			do
			{
				// Pops the smallest node. The new minimum is then replaced in place by their
				// parent and sifted down, which saves a second pop.
				int first = heap[0];
				int last = heap[heapLength = heapLength - 1];
				int parent = 0;
				int child = 1;
				while (child < heapLength)
				{
					if (child + 1 < heapLength && values[heap[child]] > values[heap[child + 1]])
					{
						child++;
					}
					heap[parent] = heap[child];
					parent = child;
					child = parent * 2 + 1;
				}
				int lastValue = values[last];
				int position;
				while ((position = parent) > 0 && values[heap[parent = (position - 1) / 2]] > lastValue)
				{
					heap[position] = heap[parent];
				}
				heap[position] = last;
				int second = heap[0];
				last = nextNode++;
				children[2 * last] = first;
				children[2 * last + 1] = second;
				int minDepth = Math.Min(values[first] & 255, values[second] & 255);
				// The sum keeps the larger depth plus one. Weights 0x300 (depth 0) and 0x502
				// (depth 2) give 0x803.
				values[last] = (lastValue = values[first] + values[second] - minDepth + 1);
				parent = 0;
				child = 1;
				while (child < heapLength)
				{
					if (child + 1 < heapLength && values[heap[child]] > values[heap[child + 1]])
					{
						child++;
					}
					heap[parent] = heap[child];
					parent = child;
					child = parent * 2 + 1;
				}
				while ((position = parent) > 0 && values[heap[parent = (position - 1) / 2]] > lastValue)
				{
					heap[position] = heap[parent];
				}
				heap[position] = last;
			}
			while (heapLength > 1);
			// The final root must be the last node created, otherwise the merge went wrong.
			if (heap[0] != children.Length / 2 - 1)
			{
				throw new Exception(ResourceStringDecoder.GetString(508151593));
			}
			this.AssignLengths(children);
		}

		/// <summary>
		/// Counts bit-length symbols exactly as WriteTree emits them. The two methods must stay in
		/// step, or WriteTree would need codes this tree never built.
		/// </summary>
		public void ScanTree(DeflateEncoder.HuffmanTree blTree)
		{
			int previous = -1;
			int i = 0;
			while (i < this.elementCount)
			{
				int count = 1;
				int length = (int)this.codeLengths[i];
				int maxCount;
				int minCount;
				if (length == 0)
				{
					maxCount = 138;
					minCount = 3;
				}
				else
				{
					maxCount = 6;
					minCount = 3;
					if (previous != length)
					{
						blTree.frequencies[length] = (short)(blTree.frequencies[length] + 1);
						// The first value of a non-zero run is sent explicitly, so the repeat
						// count covers only the values after it.
						count = 0;
					}
				}
				previous = length;
				i++;
				while (i < this.elementCount && previous == (int)this.codeLengths[i])
				{
					i++;
					if (++count >= maxCount)
					{
						break;
					}
				}
				if (count < minCount)
				{
					blTree.frequencies[previous] = (short)(blTree.frequencies[previous] + (short)count);
				}
				else if (previous != 0)
				{
					// Symbol 16 repeats the previous length 3 to 6 times. Symbol 17 covers 3 to 10
					// zeros and symbol 18 covers 11 to 138 zeros.
					blTree.frequencies[DeflateEncoder.RepeatPrevious] = (short)(blTree.frequencies[DeflateEncoder.RepeatPrevious] + 1);
				}
				else if (count <= 10)
				{
					blTree.frequencies[DeflateEncoder.RepeatZeroShort] = (short)(blTree.frequencies[DeflateEncoder.RepeatZeroShort] + 1);
				}
				else
				{
					blTree.frequencies[DeflateEncoder.RepeatZeroLong] = (short)(blTree.frequencies[DeflateEncoder.RepeatZeroLong] + 1);
				}
			}
		}

		public void Verify()
		{
			bool empty = true;
			for (int i = 0; i < this.frequencies.Length; i++)
			{
				if (this.frequencies[i] != 0)
				{
					Console.WriteLine(ResourceStringDecoder.GetString(508151606) + i + ResourceStringDecoder.GetString(508151555) + this.frequencies[i]);
					empty = false;
				}
			}
			if (!empty)
			{
				throw new Exception();
			}
			Console.WriteLine(ResourceStringDecoder.GetString(508151567));
		}

		/// <summary>
		/// Counts symbol bits only. Extra bits are tracked separately in extraBits. codeLengths
		/// must already be set.
		/// </summary>
		public int CalculateCost()
		{
			int cost = 0;
			for (int i = 0; i < this.frequencies.Length; i++)
			{
				cost += (int)this.frequencies[i] * (int)this.codeLengths[i];
			}
			return cost;
		}

		/// <summary>
		/// Drops the code arrays without writing to them, so static tables passed to SetCodes are
		/// left untouched.
		/// </summary>
		public void Clear()
		{
			for (int i = 0; i < this.frequencies.Length; i++)
			{
				this.frequencies[i] = 0;
			}
			this.codes = null;
			this.codeLengths = null;
		}

		public void SetCodes(short[] staticCodes, byte[] staticLengths)
		{
			this.codes = staticCodes;
			this.codeLengths = staticLengths;
		}

		public void WriteCode(int code)
		{
			// Masks off the sign extension from short so that no more than 16 bits are passed.
			this.encoder.Output.WriteBits((int)(this.codes[code] & 65535), (int)this.codeLengths[code]);
		}

		public void WriteTree(DeflateEncoder.HuffmanTree blTree)
		{
			int count;
			int previous = -1;
			int i = 0;
			while (i < this.elementCount)
			{
				count = 1;
				int length = (int)this.codeLengths[i];
				int maxCount;
				int minCount;
				if (length == 0)
				{
					maxCount = 138;
					minCount = 3;
				}
				else
				{
					maxCount = 6;
					minCount = 3;
					if (previous != length)
					{
						blTree.WriteCode(length);
						count = 0;
					}
				}
				previous = length;
				i++;
				while (i < this.elementCount && previous == (int)this.codeLengths[i])
				{
					i++;
					if (++count >= maxCount)
					{
						break;
					}
				}
				if (count < minCount)
				{
					while (count-- > 0)
					{
						blTree.WriteCode(previous);
					}
				}
				else if (previous != 0)
				{
					blTree.WriteCode(DeflateEncoder.RepeatPrevious);
					// The extra-bit widths 2, 3 and 7 match the ranges 3–6, 3–10 and 11–138.
					this.encoder.Output.WriteBits(count - 3, 2);
				}
				else if (count <= 10)
				{
					blTree.WriteCode(DeflateEncoder.RepeatZeroShort);
					this.encoder.Output.WriteBits(count - 3, 3);
				}
				else
				{
					blTree.WriteCode(DeflateEncoder.RepeatZeroLong);
					this.encoder.Output.WriteBits(count - 11, 7);
				}
			}
		}
	}

	private static byte[] BitReverseTable = new byte[]
	{
		0,
		8,
		4,
		12,
		2,
		10,
		6,
		14,
		1,
		9,
		5,
		13,
		3,
		11,
		7,
		15
	};

	private static int BitLengthCodeCount = 19;

	/// <summary>
	/// The order in which code-length code lengths are sent. Trailing unused entries can be dropped
	/// down to a minimum of four.
	/// </summary>
	private static int[] BitLengthOrder = new int[]
	{
		16,
		17,
		18,
		0,
		8,
		7,
		9,
		6,
		10,
		5,
		11,
		4,
		12,
		3,
		13,
		2,
		14,
		1,
		15
	};

	private DeflateEncoder.HuffmanTree bitLengthTree;

	private static int BufferSize = 16384;

	private short[] distanceBuffer;

	private static int DistanceCodeCount = 30;

	private DeflateEncoder.HuffmanTree distanceTree;

	private static int EndOfBlock = 256;

	/// <summary>
	/// Extra bits of the buffered matches, added to both the static and the dynamic cost estimates.
	/// </summary>
	private int extraBits;

	private byte[] literalBuffer;

	private int bufferIndex;

	private static int LiteralCodeCount = 286;

	private DeflateEncoder.HuffmanTree literalTree;

	public BitWriter Output;

	private static int RepeatZeroLong = 18;

	private static int RepeatZeroShort = 17;

	private static int RepeatPrevious = 16;

	private static short[] staticDistanceCodes;

	private static byte[] staticDistanceLengths;

	private static short[] staticLiteralCodes;

	private static byte[] staticLiteralLengths;

	/// <summary>
	/// Fixed Huffman codes, left-aligned in 16 bits. Literal 0 gets 0x30 in 8 bits, 144 gets 0x190
	/// in 9 bits, 256 gets 0 in 7 bits and 280 gets 0xC0 in 8 bits. All distance codes use 5 bits.
	/// </summary>
	static DeflateEncoder()
	{
		DeflateEncoder.staticLiteralCodes = new short[DeflateEncoder.LiteralCodeCount];
		DeflateEncoder.staticLiteralLengths = new byte[DeflateEncoder.LiteralCodeCount];
		int i = 0;
		while (i < 144)
		{
			DeflateEncoder.staticLiteralCodes[i] = DeflateEncoder.ReverseBits(48 + i << 8);
			DeflateEncoder.staticLiteralLengths[i++] = 8;
		}
		while (i < 256)
		{
			DeflateEncoder.staticLiteralCodes[i] = DeflateEncoder.ReverseBits(256 + i << 7);
			DeflateEncoder.staticLiteralLengths[i++] = 9;
		}
		while (i < 280)
		{
			DeflateEncoder.staticLiteralCodes[i] = DeflateEncoder.ReverseBits(-256 + i << 9);
			DeflateEncoder.staticLiteralLengths[i++] = 7;
		}
		while (i < DeflateEncoder.LiteralCodeCount)
		{
			DeflateEncoder.staticLiteralCodes[i] = DeflateEncoder.ReverseBits(-88 + i << 8);
			DeflateEncoder.staticLiteralLengths[i++] = 8;
		}
		DeflateEncoder.staticDistanceCodes = new short[DeflateEncoder.DistanceCodeCount];
		DeflateEncoder.staticDistanceLengths = new byte[DeflateEncoder.DistanceCodeCount];
		for (i = 0; i < DeflateEncoder.DistanceCodeCount; i++)
		{
			DeflateEncoder.staticDistanceCodes[i] = DeflateEncoder.ReverseBits(i << 11);
			DeflateEncoder.staticDistanceLengths[i] = 5;
		}
	}

	public DeflateEncoder(BitWriter output)
	{
		this.Output = output;
		// The minimum counts 257, 1 and 4 match the HLIT, HDIST and HCLEN base values.
		this.literalTree = new DeflateEncoder.HuffmanTree(this, DeflateEncoder.LiteralCodeCount, 257, 15);
		this.distanceTree = new DeflateEncoder.HuffmanTree(this, DeflateEncoder.DistanceCodeCount, 1, 15);
		this.bitLengthTree = new DeflateEncoder.HuffmanTree(this, DeflateEncoder.BitLengthCodeCount, 4, 7);
		this.distanceBuffer = new short[DeflateEncoder.BufferSize];
		this.literalBuffer = new byte[DeflateEncoder.BufferSize];
	}

	/// <summary>
	/// value must lie in 0..65535, because the top nibble is not masked.
	/// </summary>
	public static short ReverseBits(int value)
	{
		return (short)((int)DeflateEncoder.BitReverseTable[value & 15] << 12 | (int)DeflateEncoder.BitReverseTable[value >> 4 & 15] << 8 | (int)DeflateEncoder.BitReverseTable[value >> 8 & 15] << 4 | (int)DeflateEncoder.BitReverseTable[value >> 12]);
	}

	public void WriteSymbols()
	{
		for (int i = 0; i < this.bufferIndex; i++)
		{
			int literal = (int)this.literalBuffer[i] & 255;
			// Distance 0 marks a literal. Matches store a 1-based distance, and the post-decrement
			// makes it 0-based for GetDistanceCode.
			int distance = this.distanceBuffer[i];
			if (distance-- != 0)
			{
				int lengthCode = this.GetLengthCode(literal);
				this.literalTree.WriteCode(lengthCode);
				// Codes 265 to 284 carry 1 to 5 extra bits, for example code 269 carries 2. Code
				// 285 gives 6 here and is excluded.
				int bits = (lengthCode - 261) / 4;
				if (bits > 0 && bits <= 5)
				{
					this.Output.WriteBits(literal & (1 << bits) - 1, bits);
				}
				int distanceCode = this.GetDistanceCode(distance);
				this.distanceTree.WriteCode(distanceCode);
				// Distance codes 0 to 3 carry no extra bits. Code 6 carries 2.
				bits = distanceCode / 2 - 1;
				if (bits > 0)
				{
					this.Output.WriteBits(distance & (1 << bits) - 1, bits);
				}
			}
			else
			{
				this.literalTree.WriteCode(literal);
			}
		}
		this.literalTree.WriteCode(DeflateEncoder.EndOfBlock);
	}

	/// <summary>
	/// Takes a 0-based distance. An input of 6 gives code 5.
	/// </summary>
	private int GetDistanceCode(int distance)
	{
		int code = 0;
		while (distance >= 4)
		{
			code += 2;
			distance >>= 1;
		}
		return code + distance;
	}

	public void FlushBlock(byte[] stored, int offset, int length, bool lastBlock)
	{
		// End-of-block is counted before building, so it always receives a code.
		this.literalTree.frequencies[DeflateEncoder.EndOfBlock] = (short)((int)this.literalTree.frequencies[DeflateEncoder.EndOfBlock] + 1);
		this.literalTree.BuildLengths();
		this.distanceTree.BuildLengths();
		this.literalTree.ScanTree(this.bitLengthTree);
		this.distanceTree.ScanTree(this.bitLengthTree);
		this.bitLengthTree.BuildLengths();
		int bitLengthCodes = 4;
		for (int i = 18; i > bitLengthCodes; i--)
		{
			if ((int)this.bitLengthTree.codeLengths[DeflateEncoder.BitLengthOrder[i]] > 0)
			{
				bitLengthCodes = i + 1;
			}
		}
		// 14 covers the three count fields. Each bit-length code length sent costs 3 bits.
		int optimalLength = 14 + bitLengthCodes * 3 + this.bitLengthTree.CalculateCost() + this.literalTree.CalculateCost() + this.distanceTree.CalculateCost() + this.extraBits;
		int staticLength = this.extraBits;
		for (int j = 0; j < DeflateEncoder.LiteralCodeCount; j++)
		{
			staticLength += (int)this.literalTree.frequencies[j] * (int)DeflateEncoder.staticLiteralLengths[j];
		}
		for (int k = 0; k < DeflateEncoder.DistanceCodeCount; k++)
		{
			staticLength += (int)this.distanceTree.frequencies[k] * (int)DeflateEncoder.staticDistanceLengths[k];
		}
		// A tie goes to the fixed codes.
		if (optimalLength >= staticLength)
		{
			optimalLength = staticLength;
		}
		// Stored data costs length plus the 4 bytes of LEN and NLEN. A negative offset means no
		// raw data is available, so a stored block is never chosen.
		if (offset >= 0 && length + 4 < optimalLength >> 3)
		{
			this.WriteStoredBlock(stored, offset, length, lastBlock);
			return;
		}
		if (optimalLength == staticLength)
		{
			// Bit 0 is BFINAL, and type 01 means fixed codes, giving 2 or 3. Dynamic gives 4 or 5
			// and stored gives 0 or 1.
			this.Output.WriteBits(2 + (lastBlock ? 1 : 0), 3);
			this.literalTree.SetCodes(DeflateEncoder.staticLiteralCodes, DeflateEncoder.staticLiteralLengths);
			this.distanceTree.SetCodes(DeflateEncoder.staticDistanceCodes, DeflateEncoder.staticDistanceLengths);
			this.WriteSymbols();
			this.Reset();
			return;
		}
		this.Output.WriteBits(4 + (lastBlock ? 1 : 0), 3);
		this.WriteDynamicTrees(bitLengthCodes);
		this.WriteSymbols();
		this.Reset();
	}

	public void WriteStoredBlock(byte[] stored, int offset, int length, bool lastBlock)
	{
		this.Output.WriteBits(lastBlock ? 1 : 0, 3);
		// A stored block must start on a byte boundary, followed by LEN and its one's complement.
		this.Output.AlignToByte();
		this.Output.WriteShort(length);
		this.Output.WriteShort(~length);
		this.Output.WriteBlock(stored, offset, length);
		this.Reset();
	}

	public bool IsFull()
	{
		return this.bufferIndex + 16 >= DeflateEncoder.BufferSize;
	}

	/// <summary>
	/// Takes length minus 3 (0 to 255). An input of 7 gives 264 and an input of 8 gives 265.
	/// </summary>
	private int GetLengthCode(int length)
	{
		if (length == 255)
		{
			return 285;
		}
		int code = 257;
		while (length >= 8)
		{
			code += 4;
			length >>= 1;
		}
		return code + length;
	}

	public void Reset()
	{
		this.bufferIndex = 0;
		this.extraBits = 0;
		this.literalTree.Clear();
		this.distanceTree.Clear();
		this.bitLengthTree.Clear();
	}

	public void WriteDynamicTrees(int bitLengthCodes)
	{
		this.bitLengthTree.ComputeCodes();
		this.literalTree.ComputeCodes();
		this.distanceTree.ComputeCodes();
		// The counts are sent offset by their minimums of 257, 1 and 4.
		this.Output.WriteBits(this.literalTree.elementCount - 257, 5);
		this.Output.WriteBits(this.distanceTree.elementCount - 1, 5);
		this.Output.WriteBits(bitLengthCodes - 4, 4);
		for (int i = 0; i < bitLengthCodes; i++)
		{
			this.Output.WriteBits((int)this.bitLengthTree.codeLengths[DeflateEncoder.BitLengthOrder[i]], 3);
		}
		this.literalTree.WriteTree(this.bitLengthTree);
		this.distanceTree.WriteTree(this.bitLengthTree);
	}

	/// <summary>
	/// Returns true when the buffer is nearly full, and the caller should then flush.
	/// </summary>
	public bool AddMatch(int distance, int length)
	{
		this.distanceBuffer[this.bufferIndex] = (short)distance;
		this.literalBuffer[this.bufferIndex++] = (byte)(length - 3);
		int lengthCode = this.GetLengthCode(length - 3);
		this.literalTree.frequencies[lengthCode] = (short)((int)this.literalTree.frequencies[lengthCode] + 1);
		// Only codes 265 to 284 carry extra length bits.
		if (lengthCode >= 265 && lengthCode < 285)
		{
			this.extraBits += (lengthCode - 261) / 4;
		}
		int distanceCode = this.GetDistanceCode(distance - 1);
		this.distanceTree.frequencies[distanceCode] = (short)((int)this.distanceTree.frequencies[distanceCode] + 1);
		if (distanceCode >= 4)
		{
			this.extraBits += distanceCode / 2 - 1;
		}
		return this.IsFull();
	}

	/// <summary>
	/// literal must be 0 to 255. Distance 0 marks the entry as a literal.
	/// </summary>
	public bool AddLiteral(int literal)
	{
		this.distanceBuffer[this.bufferIndex] = 0;
		this.literalBuffer[this.bufferIndex++] = (byte)literal;
		this.literalTree.frequencies[literal] = (short)((int)this.literalTree.frequencies[literal] + 1);
		return this.IsFull();
	}
}
