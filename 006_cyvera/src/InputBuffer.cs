/*
 * Holds the input and output buffers, offsets, byte counters and active engine for a zlib-style
 * compression stream. Callers fill Buffer/AvailableIn and OutBuffer/AvailableOut. They then start
 * either a DeflateEngine through the Deflate overloads, kept in Session, or an InflateEngine
 * through the Inflate overloads, kept in Engine. Data then passes through Feed or the per-engine
 * calls. ReadOutput and CopyOutput move bytes and advance the offsets and totals held here. Only
 * one engine kind may be active, because each start path throws when the other is present.
 */
using System;

using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
[ComVisible(true)]
internal sealed class InputBuffer {
	public byte[] Buffer;

	public int BufferOffset;

	public int AvailableIn;

	public long TotalIn;

	public byte[] OutBuffer;

	public int OutOffset;

	public int AvailableOut;

	public long TotalOut;

	public string Message;

	internal InflateEngine Engine;

	internal DeflateEngine Session;

	internal uint Checksum;

	public ProgressCallback2 Callback;

	public FlushMode Flush = FlushMode.Default;

	/// <summary>
	/// Starts at 15, and every overload that takes a level stores its argument here for later
	/// calls.
	/// </summary>
	public int Level = 15;

	public InputBuffer() {
	}

	/// <summary>
	/// Compress mode starts the engine through Inflate() and Decompress mode through Deflate(). A
	/// nonzero status from either, or any other mode, throws ParseException2.
	/// </summary>
	public InputBuffer(CompressionMode mode) {
		if (mode == CompressionMode.Compress) {
			if (this.Inflate() != 0) {
				throw new ParseException2(ResourceStringDecoder.GetString(508044939));
			}
		} else if (mode == CompressionMode.Decompress) {
			if (this.Deflate() != 0) {
				throw new ParseException2(ResourceStringDecoder.GetString(508043632));
			}
		} else {
			throw new ParseException2(ResourceStringDecoder.GetString(508043605));
		}
	}

	public int GetChecksum() {
		return (int)this.Checksum;
	}

	public int Deflate() {
		return this.Deflate(this.Level);
	}

	public int Deflate(bool expectHeader) {
		return this.Deflate(this.Level, expectHeader);
	}

	public int Deflate(int level) {
		this.Level = level;
		return this.Deflate(level, true);
	}

	/// <summary>
	/// Throws while an InflateEngine is set; otherwise replaces any existing Session with a new
	/// DeflateEngine and returns its start status.
	/// </summary>
	public int Deflate(int level, bool expectHeader) {
		this.Level = level;
		if (this.Engine != null) {
			throw new ParseException2(ResourceStringDecoder.GetString(508043573));
		}
		this.Session = new DeflateEngine(expectHeader);
		return this.Session.Z(this, level);
	}

	public int Deflate(InputBuffer2 input) {
		if (this.Session == null) {
			throw new ParseException2(ResourceStringDecoder.GetString(508043715));
		}
		return this.Session.Z(input);
	}

	public int Finish() {
		if (this.Session == null) {
			throw new ParseException2(ResourceStringDecoder.GetString(508043715));
		}
		// Session is cleared after u() returns, so a new Deflate start is allowed and later
		// session-only calls throw.
		int result = this.Session.u();
		this.Session = null;
		return result;
	}

	public int Drain() {
		if (this.Session == null) {
			throw new ParseException2(ResourceStringDecoder.GetString(508043715));
		}
		return this.Session.C();
	}

	public int Inflate() {
		return this.CreateInflater(true);
	}

	public int Inflate(FlushMode flush) {
		this.Flush = flush;
		return this.CreateInflater(true);
	}

	public int Inflate(FlushMode flush, bool withHeader) {
		this.Flush = flush;
		return this.CreateInflater(withHeader);
	}

	public int Inflate(FlushMode flush, int level) {
		this.Flush = flush;
		this.Level = level;
		return this.CreateInflater(true);
	}

	public int Inflate(FlushMode flush, int level, bool withHeader) {
		this.Flush = flush;
		this.Level = level;
		return this.CreateInflater(withHeader);
	}

	/// <summary>
	/// Throws while a DeflateEngine Session exists; an earlier InflateEngine is replaced without
	/// being ended.
	/// </summary>
	private int CreateInflater(bool withHeader) {
		if (this.Session != null) {
			throw new ParseException2(ResourceStringDecoder.GetString(508043739));
		}
		this.Engine = new InflateEngine();
		this.Engine.u(withHeader);
		return this.Engine.Z(this, this.Flush, this.Level, this.Callback);
	}

	public int Inflate(InputBuffer2 input) {
		if (this.Engine == null) {
			throw new ParseException2(ResourceStringDecoder.GetString(508043369));
		}
		return this.Engine.lem(input);
	}

	public int EndInflate() {
		if (this.Engine == null) {
			throw new ParseException2(ResourceStringDecoder.GetString(508043369));
		}
		// Clears Engine without calling into it and always returns 0.
		this.Engine = null;
		return 0;
	}

	public void ResetStream() {
		if (this.Engine == null) {
			throw new ParseException2(ResourceStringDecoder.GetString(508043369));
		}
		this.Engine.M();
	}

	public int Inflate(FlushMode flush, ProgressCallback2 callback) {
		if (this.Engine == null) {
			throw new ParseException2(ResourceStringDecoder.GetString(508043369));
		}
		return this.Engine.Z(flush, callback);
	}

	/// <summary>
	/// Session is checked first, so the DeflateEngine wins if both are set; with neither set the
	/// call throws.
	/// </summary>
	public int Feed(byte[] data) {
		if (this.Session != null) {
			return this.Session.Z(data);
		}
		if (this.Engine != null) {
			return this.Engine.Z(data);
		}
		throw new ParseException2(ResourceStringDecoder.GetString(508043329));
	}

	internal void CopyOutput() {
		// Copies as many pending bytes (Engine.P) as the output has room for. For example, P = 10
		// and AvailableOut = 4 copies 4 bytes, leaving P = 6 and moving X on by 4.
		int count = Math.Min(this.Engine.P, this.AvailableOut);
		if (count == 0) {
			return;
		}

		// Rejects any copy that would run past either array, before any offset or counter is
		// changed.
		if (this.Engine.A.Length <= this.Engine.X || this.OutBuffer.Length <= this.OutOffset || this.Engine.A.Length < this.Engine.X + count || this.OutBuffer.Length < this.OutOffset + count) {
			throw new ParseException2(string.Format(ResourceStringDecoder.GetString(508043300), this.Engine.A.Length, this.Engine.P));
		}

		Array.Copy(this.Engine.A, this.Engine.X, this.OutBuffer, this.OutOffset, count);
		this.OutOffset += count;
		this.Engine.X += count;
		this.TotalOut += count;
		this.AvailableOut -= count;
		this.Engine.P -= count;
		// Once nothing is pending, the read position goes back to the start of Engine.A.
		if (this.Engine.P == 0) {
			this.Engine.X = 0;
		}
	}

	internal int ReadOutput(byte[] target, int offset, int length) {
		// Takes no more than length and no more than is available; when that is 0, nothing is
		// checksummed or copied.
		int count = Math.Min(this.AvailableIn, length);
		if (count == 0) {
			return 0;
		}

		this.AvailableIn -= count;
		// Reads Engine, so an InflateEngine must be set; the checksum covers these bytes before
		// BufferOffset moves past them.
		if (this.Engine.lej()) {
			this.Checksum = ChecksumUtil.Z(this.Checksum, this.Buffer, this.BufferOffset, count);
		}

		Array.Copy(this.Buffer, this.BufferOffset, target, offset, count);
		this.BufferOffset += count;
		this.TotalIn += count;
		return count;
	}
}
