/*
 * Symmetric algorithm whose key and IV bytes come from P1 sized from the configured bit lengths;
 * both transforms are eX instances differing only in the encrypt flag.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;

[ComVisible(true)]
internal sealed class SymmetricCipher : SymmetricCipher2
{
	public SymmetricCipher()
	{
	}

	public override void GenerateIV()
	{
		// Shifting right by 3 turns bits into bytes: a 128-bit block gives a 16-byte IV.
		IVValue = P1.u(BlockSizeValue >> 3);
	}

	public override void GenerateKey()
	{
		KeyValue = P1.Z(KeySizeValue >> 3);
	}

	public override ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
	{
		return new eX(this, false, key, iv);
	}

	public override ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
	{
		return new eX(this, true, key, iv);
	}
}
