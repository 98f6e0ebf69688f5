/*
 * Implements a 64-bit block cipher keyed by eight 32-bit words. The static constructor folds eight
 * 4-bit substitution tables into four 256-entry lookup tables, and Substitute uses them as the
 * round function. CryptBlock runs 32 rounds whose subkey order depends on direction. EncryptBlock
 * converts between little-endian bytes and the two halves around CryptBlock for both directions.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

[ComVisible(true)]
sealed class DesCipher : BlockCipher
{
    private uint[] key;

    /// <summary>
    /// Eight substitution tables of sixteen 4-bit entries each; only the static constructor reads
    /// them.
    /// </summary>
    private static readonly byte[] sBox0 = new byte[] {1, 15, 13, 0, 5, 7, 10, 4, 9, 2, 3, 14, 6, 11, 8, 12 };
    private static readonly byte[] sBox1 = new byte[] {13, 11, 4, 1, 3, 15, 5, 9, 0, 10, 14, 7, 6, 8, 2, 12 } ;
    private static readonly byte[] sBox2 = new byte[] {4, 11, 10, 0, 7, 2, 1, 13, 3, 6, 8, 5, 9, 12, 15, 14} ;
    private static readonly byte[] sBox3 = new byte[] {6, 12, 7, 1, 5, 15, 13, 8, 4, 10, 9, 14, 0, 3, 11, 2} ;
    private static readonly byte[] sBox4 = new byte[] {7, 13, 10, 1, 0, 8, 9, 15, 14, 4, 6, 12, 11, 2, 5, 3} ;
    private static readonly byte[] sBox5 = new byte[] {5, 8, 1, 13, 10, 3, 4, 2, 14, 15, 12, 7, 6, 0, 9, 11} ;
    private static readonly byte[] sBox6 = new byte[] {14, 11, 4, 12, 6, 13, 15, 10, 2, 3, 8, 1, 0, 7, 5, 9} ;
    private static readonly byte[] sBox7 = new byte[] {4, 10, 9, 2, 13, 8, 0, 14, 6, 11, 1, 12, 7, 15, 5, 3 } ;

    /// <summary>
    /// Combined lookup tables indexed by one byte of the round input; each entry already holds two
    /// substituted nibbles shifted to their final bit positions.
    /// </summary>
    private static uint[] table3;
    private static uint[] table2;
    private static uint[] table1;
    private static uint[] table0;

    private const int blockSizeBits = 64; // Block size in bits
    private static readonly int blockSizeBytes = blockSizeBits / 8;

    static DesCipher()
    {
        table3 = new uint[256];
        table2 = new uint[256];
        table1 = new uint[256];
        table0 = new uint[256];
        int i;
        int j;
        int index = 0;

        // i is the high nibble and j the low nibble of the table index, so index runs 0 to 255 as
        // i * 16 + j.
        for (i = 0; i < 16; i++)
        {
            uint high0 = (uint)sBox6[i] << 15;
            uint high1 = (uint)sBox4[i] << 23;
            uint high2 = sBox2[i];
            // The sBox2 output is rotated right by one bit, putting its low bit at bit 31 and the
            // rest at bits 0 to 2.
            high2 = (high2 >> 1) | (high2 << 31);
            uint high3 = (uint)sBox0[i] << 7;

            for (j = 0; j < 16; j++)
            {
                // For index 0x12 this combines sBox6[1] shifted left 15 with sBox7[2] shifted left
                // 11.
                table0[index] = high0 | ((uint)sBox7[j] << 11);
                table1[index] = high1 | ((uint)sBox5[j] << 19);
                table2[index] = high2 | ((uint)sBox3[j] << 27);
                table3[index++] = high3 | ((uint)sBox1[j] << 3);
            }

        }
    }

    public DesCipher(SymmetricCipher2 algorithm, bool encrypting, byte[] keyBytes, byte[] iv)
        : base(algorithm, encrypting, iv)
    {
        // The key length in bits must equal the algorithm's key size; otherwise an
        // ArgumentException is thrown before the key words are built.
        if (((keyBytes.Length << 3) != algorithm.KeySize))
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508453748));
        }

        this.key = new uint[8];
        int i = 0;

        for (int j = 0; j < 8; j++)
        {
            // Each word is built little-endian from four consecutive bytes, so bytes 01 02 03 04
            // give 0x04030201; 32 bytes are read in all.
            key[j] = keyBytes[i] | ((uint)keyBytes[i + 1]) << 8 | ((uint)keyBytes[i + 2]) << 16 | ((uint)keyBytes[i + 3]) << 24; i += 4;
        }

    }

    /// <summary>
    /// Close is an alias for Dispose.
    /// </summary>
    public void Close()
    {
        ((IDisposable)this).Dispose();
    }

    /// <summary>
    /// Serves both directions, since CryptBlock picks the round order from IsEncrypting; input and
    /// output must each hold at least eight bytes.
    /// </summary>
    protected override void EncryptBlock(byte[] input, byte[] output)
    {
        // The first four bytes form the left half and the next four the right half, both
        // little-endian.
        uint left = input[0] | (uint)input[1] << 8 | (uint)input[2] << 16 | (uint)input[3] << 24;
        uint right = input[4] | (uint)input[5] << 8 | (uint)input[6] << 16 | (uint)input[7] << 24;

        // Let's do the 32 rounds

        this.CryptBlock(ref left, ref right, this.key);

        // The halves are written back in the same little-endian layout they were read in.
        output[0] = (byte)left;
        output[1] = (byte)(left >> 8);
        output[2] = (byte)(left >> 16);
        output[3] = (byte)(left >> 24);
        output[4] = (byte)right;
        output[5] = (byte)(right >> 8);
        output[6] = (byte)(right >> 16);
        output[7] = (byte)(right >> 24);
    }

    internal void CryptBlock(ref uint left, ref uint right, uint[] subKeys)
    {
        // Encryption uses subkeys 0 to 7 three times and then 7 down to 0; decryption uses 0 to 7
        // once and then 7 down to 0 three times, the exact reverse sequence.
        if (IsEncrypting)
        {
            // Encipher
            left ^= this.Substitute(right + subKeys[0]);
            // Each round adds a subkey to one half modulo 2^32, substitutes the sum and XORs the
            // result into the other half, alternating halves.
            right ^= this.Substitute(left + subKeys[1]);
            left ^= this.Substitute(right + subKeys[2]);
            right ^= this.Substitute(left + subKeys[3]);
            left ^= this.Substitute(right + subKeys[4]);
            right ^= this.Substitute(left + subKeys[5]);
            left ^= this.Substitute(right + subKeys[6]);
            right ^= this.Substitute(left + subKeys[7]);
            left ^= this.Substitute(right + subKeys[0]);
            right ^= this.Substitute(left + subKeys[1]);
            left ^= this.Substitute(right + subKeys[2]);
            right ^= this.Substitute(left + subKeys[3]);
            left ^= this.Substitute(right + subKeys[4]);
            right ^= this.Substitute(left + subKeys[5]);
            left ^= this.Substitute(right + subKeys[6]);
            right ^= this.Substitute(left + subKeys[7]);
            left ^= this.Substitute(right + subKeys[0]);
            right ^= this.Substitute(left + subKeys[1]);
            left ^= this.Substitute(right + subKeys[2]);
            right ^= this.Substitute(left + subKeys[3]);
            left ^= this.Substitute(right + subKeys[4]);
            right ^= this.Substitute(left + subKeys[5]);
            left ^= this.Substitute(right + subKeys[6]);
            right ^= this.Substitute(left + subKeys[7]);
            left ^= this.Substitute(right + subKeys[7]);
            right ^= this.Substitute(left + subKeys[6]);
            left ^= this.Substitute(right + subKeys[5]);
            right ^= this.Substitute(left + subKeys[4]);
            left ^= this.Substitute(right + subKeys[3]);
            right ^= this.Substitute(left + subKeys[2]);
            left ^= this.Substitute(right + subKeys[1]);
            right ^= this.Substitute(left + subKeys[0]);
        }
        else
        {
            // Decipher
            left ^= this.Substitute(right + subKeys[0]);
            right ^= this.Substitute(left + subKeys[1]);
            left ^= this.Substitute(right + subKeys[2]);
            right ^= this.Substitute(left + subKeys[3]);
            left ^= this.Substitute(right + subKeys[4]);
            right ^= this.Substitute(left + subKeys[5]);
            left ^= this.Substitute(right + subKeys[6]);
            right ^= this.Substitute(left + subKeys[7]);

            left ^= this.Substitute(right + subKeys[7]);
            right ^= this.Substitute(left + subKeys[6]);
            left ^= this.Substitute(right + subKeys[5]);
            right ^= this.Substitute(left + subKeys[4]);
            left ^= this.Substitute(right + subKeys[3]);
            right ^= this.Substitute(left + subKeys[2]);
            left ^= this.Substitute(right + subKeys[1]);
            right ^= this.Substitute(left + subKeys[0]);

            left ^= this.Substitute(right + subKeys[7]);
            right ^= this.Substitute(left + subKeys[6]);
            left ^= this.Substitute(right + subKeys[5]);
            right ^= this.Substitute(left + subKeys[4]);
            left ^= this.Substitute(right + subKeys[3]);
            right ^= this.Substitute(left + subKeys[2]);
            left ^= this.Substitute(right + subKeys[1]);
            right ^= this.Substitute(left + subKeys[0]);

            left ^= this.Substitute(right + subKeys[7]);
            right ^= this.Substitute(left + subKeys[6]);
            left ^= this.Substitute(right + subKeys[5]);
            right ^= this.Substitute(left + subKeys[4]);
            left ^= this.Substitute(right + subKeys[3]);
            right ^= this.Substitute(left + subKeys[2]);
            left ^= this.Substitute(right + subKeys[1]);
            right ^= this.Substitute(left + subKeys[0]);
        }
        // After the last round the halves are swapped, so the output left half is the value last
        // written to right.
        uint newP = left;
        left = right;
        right = newP;
    }

    private uint Substitute(uint value)
    {
        // One lookup per byte of the input, and OR-ing the four entries gives the substituted
        // 32-bit word; value >> 24 needs no mask because the shift leaves only eight bits.
        return table0[value & 0xFF] | table1[(value >> 8) & 0xFF] | table2[(value >> 16) & 0xFF] | table3[value >> 24];
    }
}
