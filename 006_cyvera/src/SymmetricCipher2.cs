/*
 * Abstract SymmetricAlgorithm base that allows one key size, 256 bits, and one block size, 64
 * bits, with 8-bit feedback. Create resolves a concrete subclass by name through CryptoConfig.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

[ComVisible(true)]
internal abstract class SymmetricCipher2 : SymmetricAlgorithm {
    protected SymmetricCipher2()
    {
        this.KeySizeValue = 0x100;
        this.BlockSizeValue = 0x40;
        this.FeedbackSizeValue = 8;
        this.LegalKeySizesValue = new KeySizes[1];
        this.LegalKeySizesValue[0] = new KeySizes(0x100, 0x100, 0);
        this.LegalBlockSizesValue = new KeySizes[1];
        this.LegalBlockSizesValue[0] = new KeySizes(0x40, 0x40, 0);
        return;
    }

    public static new SymmetricCipher2 Create()
    {
        return SymmetricCipher2.CreateByName(ResourceStringDecoder.GetString(508453050));
    }

    /// <summary>
    /// CryptoConfig returns null for an unknown name, and that null passes through. An object of
    /// another type makes the cast throw InvalidCastException.
    /// </summary>
    public static SymmetricCipher2 CreateByName(string name)
    {
        return (SymmetricCipher2)CryptoConfig.CreateFromName(name);
    }

    public override byte[] Key {

        get
        {
            if (this.KeyValue == null)
            {
                this.GenerateKey();
            }
            return (byte[])this.KeyValue.Clone();
        }

        // Only 32-byte keys pass ValidKeySize, because 256 bits is the one legal size; a 16-byte
        // key gives 128 bits and throws CryptographicException. The stored value is a clone, and
        // the getter also returns a clone.
        set
        {
            if (value == null)
            {
                throw new ArgumentNullException(ResourceStringDecoder.GetString(508450622));
            }
            if (!this.ValidKeySize(value.Length * 8))
            {
                throw new CryptographicException(ResourceStringDecoder.GetString(508453021));
            }
            this.KeyValue = (byte[])value.Clone();
            return;
        }
    }
}
