/*
 * Collects form parts and writes them into a new MemoryStream in one of several formats. Every
 * To...Stream method goes through Build. Build falls back to EncodingLookup.Utf8NoBom when no
 * encoding is given and renews the boundary until no part contains it. It then rewrites the
 * charset part and lets the chosen format take each part before writing. Enumerating the builder
 * yields part.jik() for each part, in the order added.
 */
using System.IO;
using System.Text;
using System;
using System.Linq;
using System.Collections.Generic;

internal sealed class MultipartBuilder : System.Collections.Generic.IEnumerable<string> {
	private readonly List<FormSpec> parts;
	private string boundary;

	public MultipartBuilder() {
		// EnsureUniqueBoundary may replace this GUID during a build, so read GetBoundary after
		// building a stream.
		boundary = Guid.NewGuid().ToString();
		parts = new List<FormSpec>();
	}

	public string GetBoundary() {
		return boundary;
	}

	public Stream ToBoundaryStream(Encoding encoding) {
		return this.Build(encoding, this.WriteWithBoundary);
	}

	public Stream ToEncodedStream(Encoding encoding) {
		return this.Build(encoding, this.WriteEncoded);
	}

	public Stream ToPlainStream(Encoding encoding) {
		return this.Build(encoding, this.WritePlain);
	}

	public Stream ToDefaultStream() {
		return this.Build(EncodingLookup.Utf8NoBom, this.WriteDefault);
	}

	public Stream ToStream(IStreamWritable format, Encoding encoding) {
		return this.Build(encoding, delegate(StreamWriter writer) {
			this.Write(format, writer);
        });
	}

	public void AddItem(String name, String value, string kind) {
		// For LocalizedText18 kinds, the first earlier part with the same name and kind is
		// removed, so a repeated value replaces the old one instead of adding a second part.
		if (IntConverter.u(kind, ValueKinds.LocalizedText18)) {
			FormSpec existing = System.Linq.Enumerable.FirstOrDefault<FormSpec>(parts, new Func<FormSpec, bool>(part => IntConverter.Z(part.jik(), name) && IntConverter.u(part.u(), ValueKinds.LocalizedText18)));
			if (existing != null)
				parts.Remove(existing);
		}
		// For Defaults2.ZA kinds, both name and value pass through IntConverter.D before being
		// stored.
		if (IntConverter.u(kind, Defaults2.ZA)) {
			name = IntConverter.D(name);
			value = IntConverter.D(value);
		}
		parts.Add(new i3(name, value, kind));
	}

	public void AddRaw(string name, AttachmentSource source, string kind) {
		if (IntConverter.u(kind, ValueKinds.LocalizedText19))
			name = IntConverter.D(name);
		parts.Add(new SearchableSource(name, source, kind));
	}

	/// <summary>
	/// The boundary and charset are settled before any writer runs, because WriteWithBoundary reads
	/// the boundary. The StreamWriter is flushed but not disposed, since disposing it would close
	/// the MemoryStream; the position is reset so callers read from the start.
	/// </summary>
	private Stream Build(Encoding encoding, Action<StreamWriter> write) {
		encoding = encoding ?? EncodingLookup.Utf8NoBom;
		MemoryStream stream = new MemoryStream();
		this.EnsureUniqueBoundary(encoding);
		this.ApplyCharset(encoding);
		System.IO.StreamWriter writer = new System.IO.StreamWriter(stream, encoding);
		write(writer);
		writer.Flush();
		stream.Position = 0L;
		return stream;
	}

	/// <summary>
	/// Every part is given to the format through Accept first, and only then does format.WriteTo
	/// write, so output follows the order in which parts were added.
	/// </summary>
	private void Write(IStreamWritable format, StreamWriter writer) {
		foreach (FormSpec part in parts)
			part.Accept((IWriter) format);
		format.WriteTo(writer);
	}

	/// <summary>
	/// A part whose name matches the fixed resource string and whose kind is LocalizedText01 is
	/// replaced by an i3 with the same name and kind, carrying encoding.WebName as its value.
	/// </summary>
	private void ApplyCharset(Encoding encoding) {
		for (int i = 0; i < parts.Count; i++) {
			FormSpec part = parts[i];
			if (!string.IsNullOrEmpty(part.jik()) && IntConverter.Z(part.jik(), ResourceStringDecoder.GetString(508179372)) && IntConverter.u(part.u(), ValueKinds.LocalizedText01))
				parts[i] = new i3(part.jik(), encoding.WebName, part.u());
		}
	}

	/// <summary>
	/// Draws new GUIDs until a whole scan finds no part for which ContainsLine reports the
	/// boundary. Each hit restarts the scan from the first part, and with no parts the loop runs
	/// once.
	/// </summary>
	private void EnsureUniqueBoundary(Encoding encoding) {
		bool found = false;
		do {
			for (int i = 0; i < parts.Count; i++) {
				if (found = parts[i].ContainsLine(boundary, encoding)) {
					boundary = System.Guid.NewGuid().ToString();
					break;
				}
			}
		} while (found);
	}

	public System.Collections.Generic.IEnumerator<string> GetEnumerator() {
		return System.Linq.Enumerable.Select<FormSpec, string>(parts, (Func<FormSpec, string>) (part => part.jik())).GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}

	private void WriteWithBoundary(StreamWriter writer) {
		this.Write(new r3(writer.Encoding, boundary), writer);
	}

	private void WriteEncoded(StreamWriter writer) {
		this.Write(new j3(writer.Encoding), writer);
	}

	private void WritePlain(StreamWriter writer) {
		this.Write(new h3(), writer);
	}

	private void WriteDefault(StreamWriter writer) {
		this.Write(new RequestBuilder(), writer);
	}
}
