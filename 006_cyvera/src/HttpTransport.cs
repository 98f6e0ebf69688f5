/*
 * Sends requests built from an ElementModel over HttpWebRequest and turns the response into a
 * ResponseResult. Each SendCoreAsync call creates a RequestExecutor, which builds the request,
 * applies the shared default headers and then the model's headers, loads the model's cookie header
 * into a private CookieContainer, and runs the configure callback last. ExecuteAsync writes the
 * body for POST and PUT and awaits the response under a cancellation that combines the timeout and
 * the caller's token and aborts the request. Some request properties are set by name through
 * reflection, with lookups and failures cached in static collections shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

internal sealed class HttpTransport : RequestHandlerBase
{
    private TimeSpan timeout;
    private readonly Action<HttpWebRequest> configureRequest;
    private readonly Dictionary<string, string> headers;
    private static readonly string FileVersion = typeof(HttpTransport).Assembly.GetCustomAttribute<AssemblyFileVersionAttribute>().Version;
    private static readonly string DefaultUserAgent = ResourceStringDecoder.GetString(508209842) + FileVersion;
    /// <summary>
    /// Shared by all executors and guarded by lock; a name maps to null when the request type has
    /// no such property, so that lookup is never repeated.
    /// </summary>
    private static readonly Dictionary<string, PropertyInfo> propertyCache = new Dictionary<string, PropertyInfo>();
    /// <summary>
    /// Names whose reflective set threw once; the list is only ever added to, so SetProperty never
    /// tries those names again.
    /// </summary>
    private static readonly List<string> failedProperties = new List<string>();
    public HttpTransport(string userAgent = null, Action<HttpWebRequest> configure = null)
    {
        // Requests default to a 45-second limit, which is read at the start of each SendCoreAsync
        // call.
        this.timeout = TimeSpan.FromSeconds(45.0);
        this.configureRequest = configure ?? ((HttpWebRequest request) => { });
        // Seeds the header under ResourceStrings.n with userAgent or DefaultUserAgent, plus one
        // more fixed header under ResourceStrings.k.
        this.headers = new Dictionary<string, string> { { ResourceStrings.n, userAgent ?? HttpTransport.DefaultUserAgent }, { ResourceStrings.k, ResourceStringDecoder.GetString(508209886) } };
    }
    public IDictionary<string, string> GetHeaders()
    {
        // Returns the live dictionary, so changes made through it apply to every later request
        // from this transport.
        return this.headers;
    }
    public TimeSpan GetTimeout()
    {
        return this.timeout;
    }
    /// <summary>
    /// A new timeout affects only calls started after it is set.
    /// </summary>
    public void SetTimeout(TimeSpan value)
    {
        this.timeout = value;
    }
    public override bool CanHandle(string url)
    {
        return IntConverter.htd(url, MatchOptions.axn, MatchOptions.axo);
    }
    protected override async Task<ElementStyle> SendCoreAsync(ElementModel model, CancellationToken cancellationToken)
    {
        // The source cancels itself once the timeout elapses, and the caller's token is chained to
        // it through Register, so either one ends the request.
        using (CancellationTokenSource tokenSource = new CancellationTokenSource(this.timeout))
        {
            // A fresh executor per call means the request object and the cookie container are
            // never shared between sends.
            RequestExecutor executor = new RequestExecutor(model, this.headers, this.configureRequest);
            using (cancellationToken.Register(tokenSource.Cancel))
            {
                ElementStyle result = await executor.ExecuteAsync(tokenSource.Token).ConfigureAwait(continueOnCapturedContext: false);
                return result;
            }
        }
    }
    private static void ApplyBufferLimit(HttpWebRequest request)
    {
        // Reads a resource-named field and sets a resource-named property on it to 1024 through
        // reflection; if either is missing, nothing happens.
        object obj = typeof(HttpWebRequest).GetField(ResourceStringDecoder.GetString(508209796))?.GetValue(request);
        if (obj != null)
        {
            obj.GetType().GetProperty(ResourceStringDecoder.GetString(508209816))?.SetValue(obj, 1024);
        }
    }

    private sealed class RequestExecutor
    {
        private static MethodInfo cookieToStringMethod;

        private readonly CookieContainer cookies;

        private readonly IDictionary<string, string> defaultHeaders;

        private readonly HttpWebRequest request;

        private readonly ElementModel model;

        private readonly byte[] buffer;

        public RequestExecutor(ElementModel model, IDictionary<string, string> defaultHeaders, Action<HttpWebRequest> configure)
        {
            this.cookies = new CookieContainer();
            this.defaultHeaders = defaultHeaders;
            this.model = model;
            this.request = WebRequest.Create(model.izk()) as HttpWebRequest;
            this.request.CookieContainer = this.cookies;
            // The HTTP verb is the model's method name in upper case, so Post becomes POST.
            this.request.Method = model.Z().ToString().ToUpperInvariant();
            this.buffer = new byte[4096];
            // Headers are applied first, then cookies, then the two reflective defaults, and the
            // configure callback runs last so it can change any of them.
            this.ApplyHeaders();
            this.ApplyCookies();
            this.ApplyDefaultMode();
            this.ApplyDefaultSwitch();
            configure(this.request);
        }

        public async Task<ElementStyle> ExecuteAsync(CancellationToken cancellationToken)
        {
            // Cancellation aborts the underlying request, which makes the pending Begin/End
            // operation fail.
            cancellationToken.Register(this.request.Abort);
            // Only POST and PUT send a body; for any other method the model's body stream is never
            // read.
            if (this.model.Z() == HttpMethod.Post || this.model.Z() == HttpMethod.Put)
            {
                using (Stream stream = await Task.Factory.FromAsync(this.request.BeginGetRequestStream, this.request.EndGetRequestStream, null).ConfigureAwait(continueOnCapturedContext: false))
                {
                    this.WriteBody(stream);
                }
            }
            WebResponse webResponse;
            try
            {
                webResponse = await Task.Factory.FromAsync(this.request.BeginGetResponse, this.request.EndGetResponse, null).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (WebException ex)
            {
                // A WebException that carries a response, such as one for an error status, still
                // produces a result; one without a response leaves webResponse null, and
                // CreateResult then returns null.
                webResponse = ex.Response;
            }
            HttpTransport.ApplyBufferLimit(this.request);
            return this.CreateResult(webResponse as HttpWebResponse);
        }

        private void WriteBody(Stream target)
        {
            Stream stream = this.model.izm();
            // A null body stream writes nothing; otherwise the body is copied in 4096-byte chunks
            // until Read returns 0.
            while (stream != null)
            {
                int num = stream.Read(this.buffer, 0, 4096);
                if (num == 0)
                {
                    break;
                }
                target.Write(this.buffer, 0, num);
            }
        }

        private ResponseResult CreateResult(HttpWebResponse response)
        {
            if (response != null)
            {
                CookieCollection requestCookies = this.cookies.GetCookies(this.model.izk());
                // Removes, from the cookies the container holds for the response URI, those it
                // holds for the model's URI at this point.
                Cookie[] newCookies = this.cookies.GetCookies(response.ResponseUri).OfType<Cookie>().Except(requestCookies.OfType<Cookie>()).ToArray();
                // The header pairs are built lazily and enumerated once, by the loop below.
                IEnumerable<HeaderPair<string, string>> responseHeaders = response.Headers.AllKeys.Select((string key) => new HeaderPair<string, string>(key, response.Headers[key]));
                ResponseResult result = new ResponseResult();
                result.Z(response.GetResponseStream());
                result.Z(response.StatusCode);
                result.Z(LocatorValue.Z(response.ResponseUri));
                foreach (HeaderPair<string, string> header in responseHeaders)
                {
                    result.SPFgZ().Add(header.Z(), header.u());
                }
                if (newCookies.Length != 0)
                {
                    IEnumerable<string> cookieTexts = newCookies.Select(RequestExecutor.FormatCookie);
                    // Any remaining cookies are formatted and joined with a resource separator
                    // into one value under ResourceStrings.o, replacing any entry already stored
                    // under that name.
                    result.SPFgZ()[ResourceStrings.o] = string.Join(ResourceStringDecoder.GetString(508184828), cookieTexts);
                }
                return result;
            }
            return null;
        }

        private static string FormatCookie(Cookie cookie)
        {
            // The formatting method is looked up once, by either of two resource-named methods
            // with the first preferred, and kept in a static field for later calls.
            if (RequestExecutor.cookieToStringMethod == null)
            {
                MethodInfo[] methods = typeof(Cookie).GetMethods();
                MethodInfo methodInfo = methods.FirstOrDefault((MethodInfo method) => method.Name.Equals(ResourceStringDecoder.GetString(508209751))) ?? methods.FirstOrDefault((MethodInfo method) => method.Name.Equals(ResourceStringDecoder.GetString(508209708)));
                RequestExecutor.cookieToStringMethod = methodInfo;
            }
            return RequestExecutor.cookieToStringMethod.Invoke(cookie, null).ToString();
        }

        private void ApplyHeader(string name, string value)
        {
            // Some names map to dedicated request members instead of the header collection; the
            // two date values are parsed with the invariant culture, so a malformed date throws
            // FormatException out of the constructor.
            if (IntConverter.Z(name, ResourceStrings.e))
            {
                this.request.Accept = value;
                return;
            }
            if (IntConverter.Z(name, ResourceStrings.U))
            {
                this.request.ContentType = value;
                return;
            }
            if (IntConverter.Z(name, ResourceStrings.x))
            {
                this.SetProperty(ResourceStrings.x, value);
                return;
            }
            if (IntConverter.Z(name, ResourceStrings.b))
            {
                this.SetProperty(ResourceStrings.b, DateTime.Parse(value, CultureInfo.InvariantCulture));
                return;
            }
            if (IntConverter.Z(name, ResourceStrings.v))
            {
                this.SetProperty(ResourceStrings.v, value);
                return;
            }
            if (IntConverter.Z(name, ResourceStrings.H))
            {
                this.SetProperty(ResourceStringDecoder.GetString(508209723), DateTime.Parse(value, CultureInfo.InvariantCulture));
                return;
            }
            if (IntConverter.Z(name, ResourceStrings.T))
            {
                this.SetProperty(ResourceStrings.T, value);
                return;
            }
            if (IntConverter.Z(name, ResourceStrings.n))
            {
                this.SetProperty(ResourceStringDecoder.GetString(508209681), value);
                return;
            }
            // These four names are dropped without being set.
            if (IntConverter.Z(name, ResourceStrings.u) || IntConverter.Z(name, ResourceStrings.K) || IntConverter.Z(name, ResourceStrings.C) || IntConverter.Z(name, ResourceStrings.yA))
            {
                return;
            }
            // Any other name goes into the header collection, where a later value for the same
            // name replaces the earlier one.
            this.request.Headers[name] = value;
        }

        private void ApplyCookies()
        {
            // The model's header under ResourceStrings.d, or an empty string if it is absent,
            // supplies the cookies.
            string text = CoreExtensions.GetValueOrDefault(this.model.izl(), ResourceStrings.d, string.Empty);
            // Semicolons become commas because SetCookies reads a comma-separated list, so
            // "a=1;b=2" becomes "a=1,b=2" before a resource substring is removed.
            this.cookies.SetCookies(this.request.RequestUri, text.Replace(';', ',').Replace(ResourceStringDecoder.GetString(508209889), string.Empty));
        }

        private void ApplyHeaders()
        {
            // Defaults are applied before the model's own headers, so a model header with the same
            // name wins.
            foreach (KeyValuePair<string, string> keyValuePair in this.defaultHeaders)
            {
                this.ApplyHeader(keyValuePair.Key, keyValuePair.Value);
            }
            foreach (KeyValuePair<string, string> keyValuePair2 in this.model.izl())
            {
                // The cookie header is skipped here because ApplyCookies handles it separately.
                if (!IntConverter.Z(keyValuePair2.Key, ResourceStrings.d))
                {
                    this.ApplyHeader(keyValuePair2.Key, keyValuePair2.Value);
                }
            }
        }

        private void ApplyDefaultMode()
        {
            // Goes through SetProperty, so a missing, read-only or failing property is ignored
            // silently; the same holds for ApplyDefaultSwitch.
            this.SetProperty(ResourceStringDecoder.GetString(508209897), 3);
        }

        private void ApplyDefaultSwitch()
        {
            this.SetProperty(ResourceStringDecoder.GetString(508209862), false);
        }
        private void SetProperty(string name, object value)
        {
            PropertyInfo val;
            lock (HttpTransport.propertyCache)
            {
                // The property lookup is cached by name, null results included, so a name the
                // request type lacks is searched for only once.
                if (!HttpTransport.propertyCache.TryGetValue(name, out val))
                {
                    val = this.request.GetType().GetProperty(name);
                    HttpTransport.propertyCache.Add(name, val);
                }
            }
            bool failed;
            lock (HttpTransport.failedProperties)
            {
                failed = HttpTransport.failedProperties.Contains(name);
            }
            // Skips names that failed before, names with no property and read-only properties,
            // without reporting anything.
            if (failed || !(val != null) || !val.CanWrite)
            {
                return;
            }
            try
            {
                val.SetValue(this.request, value);
            }
            catch
            {
                // Any exception from the setter is swallowed, and the name is recorded so that
                // later requests skip it.
                lock (HttpTransport.failedProperties)
                {
                    if (!HttpTransport.failedProperties.Contains(name))
                    {
                        HttpTransport.failedProperties.Add(name);
                    }
                }
            }
        }
    }
}
