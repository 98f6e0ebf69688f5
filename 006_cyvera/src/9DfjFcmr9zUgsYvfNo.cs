/*
 * Decodes numbered strings from an embedded manifest resource and caches them, and holds several
 * small types that fetch their messages and names through that decoder: a uniquely named manifest
 * entry, an image writer that picks an encoder by format, a PDF name-and-options pair, a mapping
 * between digest identifiers and BouncyCastle digests, a package XML element that keeps its
 * relationships, class-token checks and default provider settings. On a cache miss,
 * ResourceStringDecoder opens the resource under a lock on its cache and derives a key once from a
 * seed, an assembly checksum and a generated sequence. It then seeks to a position computed from
 * the requested id and reads a header and payload. The payload is unscrambled, optionally
 * decompressed and turned into text. Decoded text is interned and cached, and the resource stream
 * is closed when the cache reaches a fixed count.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Nist;
using Org.BouncyCastle.Asn1.Oiw;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.TeleTrust;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Security;
using SkiaSharp;

internal static partial class ResourceStringDecoder
{
	/// <summary>
	/// Filled only when the first header word gives a non-zero length; while set, every record uses
	/// these bytes instead of a key of its own.
	/// </summary>
	private static byte[] sharedKey;
	private static byte[] publicKeyToken;
	private static ResourceReader reader;
	private static int streamKey;
	/// <summary>
	/// Increased by the static constructor, then read and zeroed during key derivation.
	/// </summary>
	private static int seed;
	private static ConcurrentDictionary<int, string> cache;
	private static DecodeOptions options;
	/// <summary>
	/// Per-record key length used when no shared key exists; the value -1 means each record stores
	/// its own length.
	/// </summary>
	private static short sharedKeyLength;
	/// <summary>
	/// Compared later with expected values; a mismatch changes the token pass and replaces the text
	/// with a hex fallback.
	/// </summary>
	private static int state;

	[MethodImpl(MethodImplOptions.NoInlining)]
	static ResourceStringDecoder()
	{
		// The cache must exist before any lookup, because Decode also uses it as its lock object.
		cache = new ConcurrentDictionary<int, string>();
		seed += 1424659059;
		options |= DecodeOptions.Enabled;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string GetString(int id)
	{
		string result;
		// Hits are answered without taking the lock; misses are decoded and cached unless the
		// record's no-cache flag is set.
		if (cache.TryGetValue(id, out result))
		{
			return result;
		}
		return Decode(id, true);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static string Decode(int id, bool cacheResult)
	{
		string text;
		bool redirected = false;
		int key;
		int header;
		int flags;
		int expectedState;
		int actualState;
		int check;
		byte[] data;
		byte[] stringKey;
		byte[] token;
		// The loop repeats only to follow redirect records: each pass returns, follows a redirect
		// with continue, or breaks out holding a fully read record.
		while (true)
		{
			// After a redirect, the target id may already be decoded, which skips a second read.
			if (redirected && cache.TryGetValue(id, out text))
			{
				return text;
			}
			// Seeking and reading share one stream position, so both happen inside this lock.
			lock (cache)
			{
				if (reader == null)
				{
					Assembly executingAssembly = Assembly.GetExecutingAssembly();
					state |= 1610370;
					// The resource name is built one character per byte from packed integers, with
					// the bytes taken in a fixed, shuffled order.
					StringBuilder resourceName = new StringBuilder();
					int part = 0x58376B45;
					resourceName.Append((char)(byte)part).Append((char)(byte)(part >> 16)).Append((char)(byte)(part >> 24)).Append((char)(byte)(part >> 8));
					part = 0x4F476E54;
					resourceName.Append((char)(byte)(part >> 16)).Append((char)(byte)(part >> 8)).Append((char)(byte)(part >> 24)).Append((char)(byte)part);
					part = 0x4756414E;
					resourceName.Append((char)(byte)(part >> 16)).Append((char)(byte)(part >> 8)).Append((char)(byte)part).Append((char)(byte)(part >> 24));
					part = 0x6936;
					resourceName.Append((char)(byte)part).Append((char)(byte)(part >> 8));
					Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(resourceName.ToString());
					reader = new ResourceReader(manifestResourceStream);
					// A non-zero unmasked value is the shared key length; zero means a second word
					// follows that gives the per-record key length.
					short headerKeyLength = (short)(reader.ReadInt16() ^ -24825);
					if (headerKeyLength == 0)
					{
						sharedKeyLength = (short)(reader.ReadInt16() ^ -20449);
					}
					else
					{
						sharedKey = reader.ReadBytes(headerKeyLength);
					}
					// Stays null for an unsigned assembly, which turns off the later token pass.
					publicKeyToken = GetPublicKeyToken(GetAssemblyName(executingAssembly));
					key = seed;
					seed = 0;
					// The key depends on this checksum, so a different checksum moves every
					// computed position and key.
					long checksum = AssemblyChecksum.ComputeChecksum();
					key ^= (int)checksum;
					key ^= 1233821339;
					key ^= 1757211196;
					int mixed = key ^ -602825975;
					// The multiplication may wrap in int arithmetic, so the accumulator can be
					// negative before the sequence loop folds each step into it.
					int accumulator = mixed * 5293 % 27741677;
					int increment = 117;
					foreach (int step in KeySequence.Generate(accumulator))
					{
						accumulator ^= step - increment;
						increment -= (3 + accumulator) >> 8;
					}
					key ^= 715364;
					key ^= -1646007106;
					key += accumulator;
					streamKey = key;
					// With state at its default zero, 1610370 masked by 268435314 gives 1610242,
					// and xor 6788 gives 1607814, the value Decode later expects.
					state = (state & 268435314) ^ 6788;
					if ((options & DecodeOptions.Enabled) == 0)
					{
						state = 43962;
					}
				}
				else
				{
					key = streamKey;
				}
				if (state == 43962)
				{
					// Once the Enabled option is cleared, every uncached id decodes to this fixed
					// placeholder.
					return new string(new char[] { 'X', '0', 'X' });
				}
				// The record offset comes only from the id and the derived key, so each id maps to
				// one fixed position.
				int position = id ^ 181041844 ^ key;
				position ^= 45990055;
				reader.GetStream().Position = position;
				if (sharedKey != null)
				{
					stringKey = sharedKey;
				}
				else
				{
					// The stored length is masked with the record position, so the same bytes
					// decode differently at different offsets.
					short keyLength = sharedKeyLength == -1 ? (short)(reader.ReadInt16() ^ 3414 ^ position) : sharedKeyLength;
					if (keyLength == 0)
					{
						stringKey = null;
					}
					else
					{
						stringKey = reader.ReadBytes(keyLength);
						for (int k = 0; k != stringKey.Length; k++)
						{
							// Key bytes are unmasked with the four bytes of streamKey in turn; for
							// example, k = 5 shifts by (5 & 3) << 3 = 8 and uses its second byte.
							stringKey[k] ^= (byte)(streamKey >> ((k & 3) << 3));
						}
					}
				}
				header = reader.ReadInt32() ^ position ^ -1699892104 ^ key;
				// A header of -2 marks a redirect: four bytes in shuffled order give another id,
				// which the loop resolves next.
				if (header == -2)
				{
					byte[] target = reader.ReadBytes(4);
					int targetMask = -1699892104 ^ key;
					id = (target[2] | target[3] << 16 | target[0] << 8 | target[1] << 24) ^ -targetMask;
					redirected = true;
					continue;
				}
				expectedState = 1607814;
				actualState = state;
				// These values are copied under the lock, so later checks use one consistent view
				// of state.
				check = actualState - 12;
				flags = header;
				// The top four bits are flags and the low 28 bits are the payload length.
				header &= 268435455;
				data = reader.ReadBytes(header);
				token = publicKeyToken;
			}
			break;
		}
		bool singleByte = (flags & 0x20000000) != 0;
		bool compressed = (flags & int.MinValue) != 0;
		bool noCache = (flags & 0x40000000) != 0;
		byte seedByte = stringKey[1];
		int dataLength = data.Length;
		// The chain starts from the length and a key byte, and the key bytes seed the generator.
		byte previous = (byte)((dataLength + 11) ^ (7 + seedByte));
		uint generator = (stringKey[0] | (uint)stringKey[2] << 8) + ((uint)previous << 3);
		ushort bits = 0;
		for (int i = 0; i < dataLength; i++)
		{
			if ((i & 1) == 0)
			{
				// This is the common 214013 / 2531011 linear congruential step; each step gives 16
				// bits, whose low byte serves an even index and whose high byte serves the next
				// odd one.
				generator = generator * 214013u + 2531011u;
				bits = (ushort)(generator >> 16);
			}
			byte low = (byte)bits;
			bits >>= 8;
			byte current = data[i];
			data[i] = (byte)(current ^ seedByte ^ (previous + 3) ^ low);
			// The chain keeps the encoded byte, not the decoded one, so each output depends on the
			// input byte before it.
			previous = current;
		}
		// When the state matches, the token pass runs exactly when a token exists; a mismatch
		// inverts that choice.
		if ((token != null) != (expectedState != actualState))
		{
			for (int i = 0; i < header; i++)
			{
				byte tokenByte = token[7 & i];
				// Rotates left by three; for example, 0x81 becomes 0x0C.
				tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
				data[i] = (byte)(data[i] ^ tokenByte);
			}
		}
		byte[] plain;
		int count;
		if (!compressed)
		{
			plain = data;
			count = header;
		}
		else
		{
			// A compressed payload starts with its decoded length in four shuffled bytes, and the
			// packed data follows at offset 4.
			count = data[2] | data[0] << 16 | data[3] << 8 | data[1] << 24;
			plain = new byte[count];
			Decompress(data, 4, plain);
		}
		// Single-byte text widens each byte to one char; otherwise bytes are read as little-endian
		// UTF-16 pairs.
		if (singleByte && check == expectedState - 12)
		{
			char[] chars = new char[count];
			for (int i = 0; i < count; i++)
			{
				chars[i] = (char)plain[i];
			}
			text = new string(chars);
		}
		else
		{
			char[] chars = new char[count / 2];
			int charIndex = 0;
			for (int i = 0; i < count; i += 2)
			{
				chars[charIndex++] = (char)(plain[i] | plain[1 + i] << 8);
			}
			text = new string(chars);
		}
		check += (127 + (check & 3)) << 5;
		int expectedCheck = expectedState - 12;
		// Both sides use the same transform, so they differ only when the captured state was not
		// the expected value.
		if (check != expectedCheck + ((127 + (expectedCheck & 3)) << 5))
		{
			int fallback = (header + id) ^ 936568 ^ (check & 1293);
			// On a mismatch the caller gets a hex number built from the length and id instead of
			// the decoded text.
			text = fallback.ToString("X");
		}
		if (!noCache & cacheResult)
		{
			// Interning makes repeated lookups of one id share a single string instance.
			text = string.Intern(text);
			cache[id] = text;
			// The test is for equality, so the stream is closed and the key material dropped once,
			// at the moment the cache reaches this count.
			if (cache.Count == 14453)
			{
				lock (cache)
				{
					if (reader != null)
					{
						reader.CloseStream();
						reader = null;
						sharedKey = null;
						publicKeyToken = null;
					}
				}
			}
		}
		return text;
	}

	private static AssemblyName GetAssemblyName(Assembly assembly)
	{
		try
		{
			// If GetName throws, the name is parsed from FullName instead.
			return assembly.GetName();
		}
		catch
		{
			return new AssemblyName(assembly.FullName);
		}
	}

	private static byte[] GetPublicKeyToken(AssemblyName assemblyName)
	{
		byte[] token = assemblyName.GetPublicKeyToken();
		if (token != null && token.Length == 0)
		{
			// An empty token becomes null, so unsigned and signed-but-empty cases both skip the
			// token pass.
			token = null;
		}
		return token;
	}

	/// <summary>
	/// Decodes LZ-style data: each flag byte controls the next eight items, low bit first, and a
	/// set bit means a back-reference while a clear bit means one literal byte.
	/// </summary>
	private static void Decompress(byte[] source, int offset, byte[] output)
	{
		int written = 0;
		// Starting at 128, the first shift reaches 256, which forces a flag byte to be read before
		// the first item.
		int bit = 128;
		int flagByte = 0;
		int total = output.Length;
		while (written < total)
		{
			bit <<= 1;
			if (bit == 256)
			{
				bit = 1;
				flagByte = source[offset++];
			}
			if ((flagByte & bit) != 0)
			{
				// Two bytes give a 6-bit length plus 3 (3 to 66) and a 10-bit distance; for
				// example, 0x08 0x05 gives run 5 and distance 0x0805 & 1023 = 5.
				int run = (source[offset] >> 2) + 3;
				int distance = (source[offset] << 8 | source[offset + 1]) & 1023;
				offset += 2;
				int from = written - distance;
				if (from < 0)
				{
					// A reference before the start of the output ends decoding, and any unwritten
					// bytes stay zero.
					return;
				}
				while (--run >= 0 && written < total)
				{
					// Copying one byte at a time lets a distance shorter than the run repeat a
					// pattern.
					output[written++] = output[from++];
				}
			}
			else
			{
				output[written++] = source[offset++];
			}
		}
	}

	/// <summary>
	/// Reads little-endian values from the resource stream through one reused 4-byte buffer.
	/// </summary>
	private sealed class ResourceReader
	{
		private Stream stream;
		private byte[] buffer;

		public ResourceReader(Stream stream)
		{
			this.stream = stream;
			buffer = new byte[4];
		}

		public Stream GetStream()
		{
			return stream;
		}

		public short ReadInt16()
		{
			Fill(2);
			return (short)(buffer[0] | buffer[1] << 8);
		}

		public int ReadInt32()
		{
			Fill(4);
			return buffer[0] | buffer[1] << 8 | buffer[2] << 16 | buffer[3] << 24;
		}

		private static void ThrowEndOfStream()
		{
			throw new EndOfStreamException();
		}

		/// <summary>
		/// Keeps reading until count bytes are buffered and throws EndOfStreamException if the
		/// stream ends first.
		/// </summary>
		private void Fill(int count)
		{
			int offset = 0;
			int read = 0;
			if (count == 1)
			{
				read = stream.ReadByte();
				if (read == -1)
				{
					ThrowEndOfStream();
				}
				buffer[0] = (byte)read;
				return;
			}
			do
			{
				read = stream.Read(buffer, offset, count - offset);
				if (read == 0)
				{
					ThrowEndOfStream();
				}
				offset += read;
			}
			while (offset < count);
		}

		public void CloseStream()
		{
			Stream current = stream;
			// The field is cleared before closing, so later reads fail on a null stream instead of
			// on a closed one.
			stream = null;
			if (current != null)
			{
				current.Close();
			}
			buffer = null;
		}

		/// <summary>
		/// A short stream does not throw; the result is trimmed to the bytes actually read.
		/// </summary>
		public byte[] ReadBytes(int count)
		{
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			byte[] result = new byte[count];
			int offset = 0;
			do
			{
				int read = stream.Read(result, offset, count);
				if (read == 0)
				{
					break;
				}
				offset += read;
				count -= read;
			}
			while (count > 0);
			if (offset != result.Length)
			{
				byte[] trimmed = new byte[offset];
				Buffer.BlockCopy(result, 0, trimmed, 0, offset);
				result = trimmed;
			}
			return result;
		}
	}
}

internal sealed class ManifestEntry
{
	private AnnotationCollection owner;
	private byte[] keyBytes;
	private string name;
	private readonly IList<string> tags;

	/// <summary>
	/// The owner is still null when SetName runs here, so the uniqueness check is skipped.
	/// </summary>
	public ManifestEntry()
	{
		SetOwner(null);
		SetKeyBytes(new byte[0]);
		SetName(null);
		tags = new List<string>();
	}

	internal AnnotationCollection GetOwner()
	{
		return owner;
	}

	internal void SetOwner(AnnotationCollection owner)
	{
		this.owner = owner;
	}

	public byte[] GetKeyBytes()
	{
		return keyBytes;
	}

	public void SetKeyBytes(byte[] keyBytes)
	{
		// Null is rejected, so GetKeyBytes never returns null; the constructor starts with an
		// empty array.
		if (keyBytes == null)
		{
			throw new ArgumentNullException();
		}
		this.keyBytes = keyBytes;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string name)
	{
		// Names must be unique within the owner, ignoring case under the invariant culture; null
		// names and entries without an owner are not checked.
		if (name != null && GetOwner() != null && ((IEnumerable<ManifestEntry>)GetOwner()).Any(entry => entry != this && string.Equals(entry.GetName(), name, StringComparison.InvariantCultureIgnoreCase)))
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508089091));
		}
		this.name = name;
	}

	public IList<string> GetTags()
	{
		return tags;
	}

	/// <summary>
	/// The copy gets its own key array and tag list but no owner, so it joins no collection's name
	/// check.
	/// </summary>
	public ManifestEntry Clone2()
	{
		ManifestEntry copy = new ManifestEntry();
		copy.SetKeyBytes((byte[])GetKeyBytes().Clone());
		copy.SetName(GetName());
		foreach (string tag in GetTags())
		{
			copy.GetTags().Add(tag);
		}
		return copy;
	}
}

internal sealed partial class ImageWriter : IDocumentExporter, IDocumentWriter
{
	private static SKBitmap Render(DrawingElement element, ImageOptions options, ArgbColor background)
	{
		// The renderer is disposed after rendering, and the returned bitmap belongs to the caller.
		using (SkiaRenderer renderer = new SkiaRenderer())
		{
			return renderer.RenderDocument(element, options, background);
		}
	}

	/// <summary>
	/// Frames are passed as factories, so single-image formats render only the first page and
	/// dispose it right after encoding.
	/// </summary>
	private static void WriteImages(Stream stream, ImageOptions options, IEnumerable<Func<SKBitmap>> frames)
	{
		switch (options.GetFormat())
		{
			case ImageFormat4.Png:
			{
				// An empty sequence writes nothing to the stream.
				Func<SKBitmap> first = frames.FirstOrDefault();
				if (first != null)
				{
					using (SKBitmap bitmap = first())
					{
						ImageEncoder.SavePng(bitmap, stream, 100);
					}
				}
				break;
			}
			case ImageFormat4.Jpeg:
			{
				Func<SKBitmap> first = frames.FirstOrDefault();
				if (first != null)
				{
					using (SKBitmap bitmap = first())
					{
						ImageEncoder.SaveJpeg(bitmap, stream, 90);
					}
				}
				break;
			}
			case ImageFormat4.Tiff:
			{
				SKColorType colorType;
				ColorFormat colorFormat = options.GetColorFormat();
				// Grayscale maps to 8-bit gray and Argb32 to RGBA; any other color format is
				// written as RGB with an unused fourth byte.
				if (colorFormat == ColorFormat.Grayscale)
				{
					colorType = SKColorType.Gray8;
				}
				else if (colorFormat == ColorFormat.Argb32)
				{
					colorType = SKColorType.Rgba8888;
				}
				else
				{
					colorType = SKColorType.Rgb888x;
				}
				CompressionType compression;
				switch (options.GetTiffCompression())
				{
					case TiffCompression.CcittFax3:
						compression = CompressionType.CCITTFAX3;
						break;
					case TiffCompression.CcittFax4:
						compression = CompressionType.CCITTFAX4;
						break;
					case TiffCompression.CcittRle:
						compression = CompressionType.CCITTRLE;
						break;
					case TiffCompression.Deflate:
						compression = CompressionType.DEFLATE;
						break;
					case TiffCompression.None:
						compression = CompressionType.NONE;
						break;
					default:
						// Any compression not listed above, including unknown values, falls back
						// to LZW.
						compression = CompressionType.LZW;
						break;
				}
				// TIFF and GIF receive every frame and so can write multi-page or animated output.
				ImageEncoder.SaveTiff(frames, stream, (CompressionType?)compression, (SKColorType?)colorType, (double?)options.GetHorizontalResolution(), (double?)options.GetVerticalResolution());
				return;
			}
			case ImageFormat4.Gif:
				ImageEncoder.SaveGif(frames, stream, options.GetFrameDelay(), true);
				return;
			case ImageFormat4.Bmp:
			{
				Func<SKBitmap> first = frames.FirstOrDefault();
				if (first != null)
				{
					using (SKBitmap bitmap = first())
					{
						SKColorType colorType;
						ColorFormat colorFormat = options.GetColorFormat();
						if (colorFormat == ColorFormat.Grayscale)
						{
							colorType = SKColorType.Gray8;
						}
						else if (colorFormat == ColorFormat.Argb32)
						{
							colorType = SKColorType.Rgba8888;
						}
						else
						{
							colorType = SKColorType.Rgb888x;
						}
						ImageEncoder.SaveBmp(bitmap, stream, (SKColorType?)colorType, (double?)options.GetHorizontalResolution(), (double?)options.GetVerticalResolution());
					}
				}
				break;
			}
			default:
				throw new NotSupportedException(string.Format(ResourceStringDecoder.GetString(508130817), options.GetFormat()));
		}
	}

	public void Write(IFrameProvider frames, Stream stream, ExportOptions2 options)
	{
		ImageOptions imageOptions = (ImageOptions)options;
		// A single frame is wrapped as a one-element list and rendered on a white background.
		WriteImages(stream, imageOptions, new Func<SKBitmap>[] { () => Render(frames.GetFrame(), imageOptions, ArgbColor.White) });
	}

	public void Write(DocumentModel document, Stream stream, ExportOptions2 options)
	{
		// Each page becomes a lazy renderer, so only the pages the chosen format needs are drawn.
		WriteImages(stream, (ImageOptions)options, GetPageRenderers(document, (ImageOptions)options));
	}
}

internal struct NamedReference2
{
	private readonly PdfName name;
	private readonly PdfObject options;

	public NamedReference2(PdfName name, PdfObject options)
	{
		if (name == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508139754));
		}
		this.name = name;
		// Null options are replaced with the PDF null object, so GetOptions never returns null.
		this.options = options ?? PdfObject.GetNull();
	}

	public NamedReference2(string name, PdfObject options)
	{
		if (name == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508139765));
		}
		this.name = PdfName.FromString(name);
		this.options = options ?? PdfObject.GetNull();
	}

	public PdfName GetName()
	{
		return name;
	}

	public PdfObject GetOptions()
	{
		return options;
	}

	public override string ToString()
	{
		return string.Format(ResourceStringDecoder.GetString(508139712), GetName().ToString(), GetOptions().ToString());
	}
}

internal static class DigestMapping
{
	public static HashAlgorithmKind GetDigestType(DerObjectIdentifier oid)
	{
		// The identifier is turned into BouncyCastle's algorithm name, and that name is compared
		// with each decoded name in turn.
		string algorithmName = DigestUtilities.GetAlgorithmName(oid);
		if (algorithmName == ResourceStringDecoder.GetString(508146255))
		{
			return HashAlgorithmKind.MD5;
		}
		if (algorithmName == ResourceStringDecoder.GetString(508452823))
		{
			return HashAlgorithmKind.SHA1;
		}
		if (algorithmName == ResourceStringDecoder.GetString(508452771))
		{
			return HashAlgorithmKind.RIPEMD160;
		}
		if (algorithmName == ResourceStringDecoder.GetString(508452787))
		{
			return HashAlgorithmKind.SHA256;
		}
		if (algorithmName == ResourceStringDecoder.GetString(508452737))
		{
			return HashAlgorithmKind.SHA384;
		}
		if (algorithmName == ResourceStringDecoder.GetString(508452751))
		{
			return HashAlgorithmKind.SHA512;
		}
		// Names that match none of the six checks map to Unknown.
		return HashAlgorithmKind.Unknown;
	}

	public static DerObjectIdentifier GetOid(HashAlgorithmKind kind)
	{
		switch (kind)
		{
			case HashAlgorithmKind.MD5:
				return PkcsObjectIdentifiers.MD5;
			case HashAlgorithmKind.RIPEMD160:
				return TeleTrusTObjectIdentifiers.RipeMD160;
			case HashAlgorithmKind.SHA256:
				return NistObjectIdentifiers.IdSha256;
			case HashAlgorithmKind.SHA384:
				return NistObjectIdentifiers.IdSha384;
			case HashAlgorithmKind.SHA512:
				return NistObjectIdentifiers.IdSha512;
			default:
				// Unknown and SHA1 both fall through to the SHA-1 identifier.
				return OiwObjectIdentifiers.IdSha1;
		}
	}

	public static IDigest CreateDigest(HashAlgorithmKind kind)
	{
		switch (kind)
		{
			case HashAlgorithmKind.RIPEMD160:
				return new RipeMD160Digest();
			case HashAlgorithmKind.SHA256:
				return new Sha256Digest();
			case HashAlgorithmKind.SHA384:
				return new Sha384Digest();
			case HashAlgorithmKind.SHA512:
				return new Sha512Digest();
			case HashAlgorithmKind.MD5:
				return new MD5Digest();
			default:
				// Unknown gets SHA-1 here as well, matching GetOid.
				return new Sha1Digest();
		}
	}

	/// <summary>
	/// Reads the stream to its end in 8 KB blocks and returns the digest without finishing it;
	/// FinishDigest produces the bytes.
	/// </summary>
	public static IDigest ComputeDigest(Stream stream, HashAlgorithmKind kind)
	{
		IDigest digest = CreateDigest(kind);
		byte[] buffer = new byte[8192];
		int read = 0;
		while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
		{
			digest.BlockUpdate(buffer, 0, read);
		}
		return digest;
	}

	public static IDigest ComputeDigest(byte[] data, HashAlgorithmKind kind)
	{
		IDigest digest = CreateDigest(kind);
		digest.BlockUpdate(data, 0, data.Length);
		return digest;
	}

	public static byte[] FinishDigest(IDigest digest)
	{
		// The result array is sized by the digest itself, for example 32 bytes for SHA-256.
		byte[] result = new byte[digest.GetDigestSize()];
		digest.DoFinal(result, 0);
		return result;
	}
}

internal sealed class RelationshipXElement : RelationshipBase
{
	private XElement element;
	private Dictionary<string, RelationshipEntry> relationships;

	private RelationshipXElement(XElement element)
	{
		relationships = new Dictionary<string, RelationshipEntry>();
		this.element = element;
	}

	public RelationshipXElement(PackagePart part, XElement element) : this(element)
	{
		// Every attribute in the decoded namespace whose value names an existing relationship of
		// the part is recorded under that id.
		foreach (XElement descendant in element.DescendantsAndSelf())
		{
			foreach (XAttribute attribute in descendant.Attributes().Where(a => a.Name.NamespaceName == ResourceStringDecoder.GetString(508079003)))
			{
				if (part.RelationshipExists(attribute.Value))
				{
					PackageRelationship relationship = part.GetRelationship(attribute.Value);
					RelationshipEntry entry = new RelationshipEntry();
					entry.RelationshipType = relationship.RelationshipType;
					entry.Mode = relationship.TargetMode;
					// Internal targets are stored as absolute part URIs, so they can be recreated
					// from a different source part.
					entry.TargetUri = relationship.TargetMode == TargetMode.Internal ? PackUriHelper.ResolvePartUri(part.Uri, relationship.TargetUri) : relationship.TargetUri;
					relationships[attribute.Value] = entry;
				}
			}
		}
	}

	/// <summary>
	/// Works on a copy: recorded ids are replaced with ids of newly created relationships in the
	/// given part, and unknown ids are left unchanged.
	/// </summary>
	public XElement RebindRelationships(PackagePart part)
	{
		XElement copy = new XElement(element);
		foreach (XElement descendant in copy.DescendantsAndSelf())
		{
			foreach (XAttribute attribute in descendant.Attributes().Where(a => a.Name.NamespaceName == ResourceStringDecoder.GetString(508079003)))
			{
				RelationshipEntry entry;
				if (relationships.TryGetValue(attribute.Value, out entry))
				{
					PackageRelationship relationship = part.CreateRelationship(entry.TargetUri, entry.Mode, entry.RelationshipType);
					attribute.Value = relationship.Id;
				}
			}
		}
		return copy;
	}

	public override RelationshipBase Clone(CloneContext context)
	{
		byte[] sourceData = context.GetSource().GetFootnotes().Data;
		// Footnote data is copied only when the target has none, and a separate array is used so
		// the two documents do not share it.
		if (context.GetTarget().GetFootnotes().Data == null && sourceData != null)
		{
			context.GetTarget().GetFootnotes().Data = new byte[sourceData.Length];
			Buffer.BlockCopy(sourceData, 0, context.GetTarget().GetFootnotes().Data, 0, sourceData.Length);
		}
		// The clone gets its own element and entry objects, so changing either side leaves the
		// other unaffected.
		RelationshipXElement clone = new RelationshipXElement(new XElement(element));
		foreach (KeyValuePair<string, RelationshipEntry> pair in relationships)
		{
			RelationshipEntry entry = new RelationshipEntry { Mode = pair.Value.Mode, TargetUri = pair.Value.TargetUri, RelationshipType = pair.Value.RelationshipType };
			clone.relationships.Add(pair.Key, entry);
		}
		return clone;
	}

	private sealed class RelationshipEntry
	{
		public TargetMode Mode;
		public Uri TargetUri;
		public string RelationshipType;
	}
}

internal static class TargetExtensions
{
	public static bool IsUnbound(this ExtensionTarget target)
	{
		// The cast happens only after the token check passes, and it throws when such a target is
		// not a LinkedTarget.
		return IntConverter.ContainsToken(target.ClassName, KeyTable.Key01) && ((LinkedTarget)target).Link == null;
	}

	public static bool IsBound(this ExtensionTarget target)
	{
		return IntConverter.ContainsToken(target.ClassName, KeyTable.Key01) && ((LinkedTarget)target).Link != null;
	}

	public static bool IsFullyBound(this ExtensionTarget target)
	{
		IDomTokenList classList = target.ClassList;
		// Requires both tokens and a link; unlike the two checks above, it reads the class list
		// directly.
		return classList.Contains(KeyTable.Key01) && classList.Contains(KeyTable.Key09) && ((LinkedTarget)target).Link != null;
	}
}

internal static class ProviderDefaults
{
	public static readonly string PrimaryName = ResourceNames.Primary;
	public static readonly string[] Names = new string[] { ResourceNames.Secondary, ResourceNames.Tertiary };
	public static readonly IContentProvider Factory = new DefaultFactory();
	public static readonly INamed Fallback = null;
	public static readonly Level Mode = Level.Standard;

	private sealed class DefaultFactory : INodeGrouper, IContentProvider
	{
		private static readonly string GroupName = ResourceStringDecoder.GetString(508184642);
		/// <summary>
		/// The grammar repeats, one or two times, an optional pair of a None value followed by
		/// Enabled true, any value or nothing.
		/// </summary>
		private static readonly IContentProvider Grammar = CollectionHelper.Repeat(Catalog.Optional(Catalog.Sequence(new IContentProvider[] { Catalog.Value<object>(Keywords.None, null), Catalog.Choice(new IContentProvider[] { Catalog.Value<bool>(Keywords.Enabled, true), Catalog.Any, Catalog.Empty }) })), 1, 2, GroupName);

		public INamed Provide(StringSource source)
		{
			return Grammar.Provide(source);
		}

		public INamed CreateGroup(INamed[] items)
		{
			return new ContentGroup(items, GroupName);
		}

		public INamed[] SplitNode(INamed node)
		{
			ContentGroup group = node as ContentGroup;
			if (group != null)
			{
				// A group yields its first item and a second item found by GetItemOrDefault; any
				// other node gives null.
				return new INamed[] { group.GetItems()[0], GetItemOrDefault(group, 1) };
			}
			return null;
		}

		private static INamed GetItemOrDefault(ContentGroup group, int index)
		{
			if (group.GetItems().Length > index)
			{
				return group.GetItems()[index];
			}
			ContentGroup inner = group.GetItems()[0] as ContentGroup;
			// With a single item, a three-item inner group whose first two slots are null supplies
			// its third slot; otherwise a None value is returned.
			if (inner != null && inner.GetItems().Length == 3 && inner.GetItems()[0] == null && inner.GetItems()[1] == null)
			{
				return inner.GetItems()[2];
			}
			return new ValueNode<object>(Keywords.None, null);
		}
	}
}
