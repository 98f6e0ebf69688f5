/*
 * Gets a timestamp token (RFC 3161) for a stream's data from a timestamp server over HTTP. The
 * setter methods fill private fields that RequestTimeStamp reads when it builds the request and
 * the HTTP handler, so they must be set before a request is made. RequestTimeStamp hashes the data
 * and posts the encoded request. It then checks the HTTP reply, the response against the request
 * and the signer certificate, and returns the encoded token.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;

internal sealed class TimeStampClient
{
    private readonly string url;
    private string agentName;
    private string agentVersion;
    private mb clientCertificate;
    private HashAlgorithmKind digestAlgorithm;
    private string password;
    private IWebProxy proxy;
    private string userName;

    public TimeStampClient(string url)
    {
        if (url == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450985));
        }
        this.url = url;
        // A null url throws at once. The agent name and version default to those of the assembly
        // holding Document2, and the version becomes null when the assembly reports none.
        System.Reflection.Assembly assembly = typeof(Document2).Assembly;
        AgentName(assembly.GetName().Name);
        Version version = assembly.GetName().Version;
        AgentVersion(version != null ? version.ToString() : null);
        // SHA-512 is the default; the enum name of any digest set later must be one BouncyCastle
        // DigestUtilities can map to an object identifier.
        DigestAlgorithm(HashAlgorithmKind.SHA512);
    }

    public string Url() => url;

    public string AgentName() => agentName;

    public void AgentName(string value) => agentName = value;

    public string AgentVersion() => agentVersion;

    public void AgentVersion(string value) => agentVersion = value;

    public mb ClientCertificate() => clientCertificate;

    public void ClientCertificate(mb value) => clientCertificate = value;

    public HashAlgorithmKind DigestAlgorithm() => digestAlgorithm;

    public void DigestAlgorithm(HashAlgorithmKind value) => digestAlgorithm = value;

    public string Password() => password;

    public void Password(string value) => password = value;

    public IWebProxy Proxy() => proxy;

    public void Proxy(IWebProxy value) => proxy = value;

    public string UserName() => userName;

    public void UserName(string value) => userName = value;

    /// <summary>
    /// Makes a real request on a one-byte stream and adds 50 bytes of margin, so a 4,000-byte token
    /// gives 4,050. It fails whenever RequestTimeStamp fails.
    /// </summary>
    internal int EstimateTokenSize() => RequestTimeStamp(new MemoryStream(new byte[] { 1 })).Length + 50;

    public byte[] RequestTimeStamp(Stream stream)
    {
        var algorithm = DigestAlgorithm();
        var digest = DigestMapping.FinishDigest(DigestMapping.ComputeDigest(stream, algorithm));
        var generator = new TimeStampRequestGenerator();
        // Asking for the certificate makes the server put its signing certificate in the token,
        // and the signer lookup at the end relies on that.
        generator.SetCertReq(true);
        var request = generator.Generate(DigestUtilities.GetObjectIdentifier(algorithm.ToString()), digest, null);

        // The proxy is used only when one is set.
        var handler = new HttpClientHandler
        {
            Proxy = Proxy(),
            UseProxy = Proxy() != null,
            Credentials = new NetworkCredential(UserName(), Password()),
        };
        if (ClientCertificate() != null)
        {
            handler.ClientCertificates.Add(Org.BouncyCastle.Security.DotNetUtilities.ToX509Certificate(ClientCertificate().Z().ibx()));
        }

        HttpResponseMessage response;
        using (var httpClient = new HttpClient(handler))
        {
            var req = new HttpRequestMessage(HttpMethod.Post, Url())
            {
                Content = new ByteArrayContent(request.GetEncoded()),
            };
            req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(ResourceStringDecoder.GetString(508450996));
            response = httpClient.SendAsync(req).Result;
        }

        if (!response.IsSuccessStatusCode)
        {
            throw new InvalidOperationException(string.Format(
                ResourceStringDecoder.GetString(508450966), response.ReasonPhrase));
        }

        // The header named by this resource string must be present with a value, and its first
        // value must start with the expected prefix, before the body is read.
        if (!response.Content.Headers.TryGetValues(ResourceStringDecoder.GetString(508253607), out var contentTypes) || System.Linq.Enumerable.Count(contentTypes) == 0)
        {
            throw new InvalidOperationException(ResourceStringDecoder.GetString(508451710));
        }

        if (!System.Linq.Enumerable.First(contentTypes).StartsWith(ResourceStringDecoder.GetString(508451617)))
        {
            throw new InvalidOperationException(string.Format(
                ResourceStringDecoder.GetString(508451587), System.Linq.Enumerable.First(contentTypes)));
        }

        var content = response.Content.ReadAsByteArrayAsync().Result;

        if (content.Length == 0)
        {
            throw new InvalidOperationException(ResourceStringDecoder.GetString(508451812));
        }

        var timeStampResponse = new TimeStampResponse(content);
        // Validate throws when the response does not match this request, for example a different
        // message hash.
        timeStampResponse.Validate(request);

        // Only status 0 (granted) is accepted; every other status throws and is shown in the
        // message.
        if (timeStampResponse.Status != 0)
        {
            throw new InvalidOperationException(string.Format(
                ResourceStringDecoder.GetString(508451778), timeStampResponse.Status));
        }

        var token = timeStampResponse.TimeStampToken;

        // The first certificate that matches the signer identifier is taken; if none matches, the
        // method throws.
        var certificate = System.Linq.Enumerable.FirstOrDefault(
            System.Linq.Enumerable.Cast<Org.BouncyCastle.X509.X509Certificate>(
            token.GetCertificates(ResourceStringDecoder.GetString(508162110)).GetMatches(token.SignerID)));

        if (certificate == null)
        {
            throw new InvalidOperationException(ResourceStringDecoder.GetString(508451754));
        }

        return token.GetEncoded();
    }
}
