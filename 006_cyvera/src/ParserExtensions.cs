/*
 * Shorthand overloads that forward to the loader's asynchronous load methods with
 * CancellationToken.None, so these calls cannot be cancelled.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

internal static class ParserExtensions
{
  public static Task<XU> ParseFileAsync(this IDocumentLoader loader, string source) => loader.LoadFromStringAsync(source, CancellationToken.None);

  public static Task<XU> ParseStreamAsync(this IDocumentLoader loader, Stream stream) => loader.LoadFromStreamAsync(stream, CancellationToken.None);

  public static Task<IHtmlDocument> ParseDocumentAsync(this IDocumentLoader loader, IHtmlDocument document) => loader.LoadDocumentAsync(document, CancellationToken.None);
}
