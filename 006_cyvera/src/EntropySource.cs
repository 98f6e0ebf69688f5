/*
 * Returns a new array of the requested length filled from one shared cryptographic random
 * generator; the lock serializes concurrent callers.
 */
using System.Security.Cryptography;

internal static class EntropySource
{
	private static readonly RandomNumberGenerator generator = RandomNumberGenerator.Create();

	public static byte[] GetRandomBytes(int length)
	{
		byte[] array = new byte[length];
		lock (EntropySource.generator)
		{
			EntropySource.generator.GetBytes(array);
		}
		return array;
	}
}
