/*
 * Runs AES in CBC mode through BouncyCastle, set up once for encryption or decryption with a key
 * and optionally an IV. Transform handles whole blocks only, with no padding. The same cipher
 * object keeps its chaining state from one call to the next.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using System.IO;

// AES-CBC cipher class
internal sealed class AesCbcTransform
{
  private IBlockCipher cipher;
  // Setup a cipher
  public AesCbcTransform(bool forEncryption, byte[] key)
  {
    IBlockCipher blockCipher = new AesFastEngine();
    this.cipher = new CbcBlockCipher(blockCipher);
    KeyParameter param = new KeyParameter(key);
    this.cipher.Init(forEncryption, param);
  }
  // Setup cipher with an IV
  public AesCbcTransform(bool forEncryption, byte[] key, byte[] iv)
  {
    IBlockCipher blockCipher = new AesFastEngine();
    this.cipher = new CbcBlockCipher(blockCipher);
    ParametersWithIV param = new ParametersWithIV(new KeyParameter(key), iv);
    this.cipher.Init(forEncryption, param);
  }
  // Process bytes
  public byte[] Transform(byte[] input, int offset, int length)
  {
    // Length must be a multiple of the 16-byte AES block: 48 bytes gives three blocks, while 40
    // throws.
    if (length % this.cipher.GetBlockSize() != 0)
    {
      throw new IOException(ResourceStringDecoder.GetString(508452002) + length.ToString());
    }
    // The output has the same length as the processed input and starts at index 0.
    byte[] array = new byte[length];
    int outputOffset = 0;
    while (length > 0)
    {
      this.cipher.ProcessBlock(input, offset, array, outputOffset);
      length -= this.cipher.GetBlockSize();
      outputOffset += this.cipher.GetBlockSize();
      offset += this.cipher.GetBlockSize();
    }
    return array;
  }
}
