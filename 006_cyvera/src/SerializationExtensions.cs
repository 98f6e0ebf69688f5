/*
 * Extension methods that turn CSS nodes and markup elements into text, either as a returned
 * string, written to a TextWriter, or sent asynchronously to a writer or stream. Each string form
 * gets a StringBuilder from StringBuilderHelper, lets the node write into it through a
 * StringWriter, and passes the builder back to StringBuilderHelper.Z to get the result. The async
 * forms build the whole string first and then write it in one call.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;

internal static class SerializationExtensions {
	public static string ToText(this ICssNode node) {
		return ToText(node, FormatDefaults.Z);
	}

	public static string ToText(this ICssNode node, ITextJoiner joiner) {
		StringBuilder builder = StringBuilderHelper.irm();
		using (StringWriter writer = new StringWriter(builder)) {
			node.WriteCss(writer, joiner);
		}
		return StringBuilderHelper.Z(builder);
	}

	public static void WriteTo(this ICssNode node, TextWriter writer) {
		node.WriteCss(writer, FormatDefaults.Z);
	}

	/// <summary>
	/// The text is built synchronously in full before one WriteAsync call sends it, so no part of
	/// the node is written incrementally.
	/// </summary>
	public static Task WriteToAsync(this ICssNode node, TextWriter writer) {
		return writer.WriteAsync(ToText(node));
	}

	public static async Task WriteToStreamAsync(this ICssNode node, Stream stream) {
		// Disposing the StreamWriter flushes it and also closes the caller's stream.
		using (StreamWriter writer = new StreamWriter(stream)) {
			await WriteToAsync(node, writer).ConfigureAwait(false);
		}
	}

	public static string ToText(this Element4 element) {
		return ToText(element, MarkupSerializer.Instance);
	}

	public static string ToText(this Element4 element, ElementFormat2 format) {
		StringBuilder builder = StringBuilderHelper.irm();
		using (StringWriter writer = new StringWriter(builder)) {
			element.q0FgZ(writer, format);
		}
		return StringBuilderHelper.Z(builder);
	}

	public static void WriteTo(this Element4 element, TextWriter writer) {
		element.q0FgZ(writer, MarkupSerializer.Instance);
	}

	public static string ToPlainText(this Element4 element) {
		// Output depends only on the format instance passed in, and a new CompactFormat is created
		// on every call.
		return ToText(element, (ElementFormat2)new CompactFormat());
	}

	public static string ToCompactText(this Element4 element) {
		return ToText(element, (ElementFormat2)new PrettyFormat());
	}

	public static Task WriteToAsync(this Element4 element, TextWriter writer) {
		return writer.WriteAsync(ToText(element));
	}

	public static async Task WriteToStreamAsync(this Element4 element, Stream stream) {
		using (StreamWriter writer = new StreamWriter(stream)) {
			await WriteToAsync(element, writer).ConfigureAwait(false);
		}
	}
}
