using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

internal static class ClientExtensions
{
	private sealed class PathFilter
	{
		/// <summary>
		/// Set before Matches is used as a predicate in FindFirst.
		/// </summary>
		public LocatorValue Path;
		internal bool Matches(IScriptLoader loader)
		{
			return loader.Exists(Path.GetScheme());
		}
	}

	/// <summary>
	/// Caches delegates per TTarget. They are created on first use in GetTasksOfType and reused for
	/// later calls with the same T.
	/// </summary>
	[Serializable]
	private sealed class TypedFilterCache<TTarget> where TTarget : Container
	{
		public static readonly ClientExtensions.TypedFilterCache<TTarget> Instance =
			new ClientExtensions.TypedFilterCache<TTarget>();

		public static Func<TaskHandleBase, bool> CachedFilter;

		public static Func<TaskHandleBase, Task<ElementStyle>> CachedSelector;

		internal bool IsOfType(TaskHandleBase handle)
		{
			return handle.GetOwner() is TTarget;
		}

		internal Task<ElementStyle> GetResponseTask(TaskHandleBase handle)
		{
			return handle.GetResponseTask();
		}
	}

	private sealed class TextPayloadWriter
	{
		public string Text;
		internal void Write(ResponseBuilder builder)
		{
			// A null Text is replaced by a fixed resource string, so the builder never receives
			// null content.
			builder.SetContent(Text ?? ResourceStringDecoder.GetString(508187788));
		}
	}

	public static Task<IHtmlDocument> SendTextAsync(this IDocumentSession session, string text, CancellationToken cancellationToken)
	{
		ClientExtensions.TextPayloadWriter writer = new ClientExtensions.TextPayloadWriter();
		writer.Text = text;
		return ClientExtensions.SendConfiguredAsync(session, new Action<ResponseBuilder>(writer.Write), cancellationToken);
	}

	public static Task<IHtmlDocument> SendRequestAsync(this IDocumentSession session, ElementStyle response, CancellationToken cancellationToken)
	{
		// A null response throws, but a null session is replaced by a new default scope.
		response = response ?? throw new ArgumentNullException(ResourceStringDecoder.GetString(508188530));
		session = session ?? ServiceScope.CreateDefault(null);
		Encoding encoding = ClientExtensions.GetEncoding(session);
		// Enumerable.Single throws when no IDocumentFactory is registered or when several are.
		IDocumentFactory factory = ClientExtensions.GetSingleFactory<IDocumentFactory>(session);
		DocumentCreationOptions options = new DocumentCreationOptions(response, encoding, null);
		return factory.CreateAsync(session, options, cancellationToken);
	}

	public static Task<IHtmlDocument> SendUrlAsync(this IDocumentSession session, DocumentRequest request, CancellationToken cancellationToken)
	{
		request = request ?? throw new ArgumentNullException(ResourceStringDecoder.GetString(508188541));
		session = session ?? ServiceScope.CreateDefault(null);
		return ClientExtensions.SendWithHandlerAsync(session, request, cancellationToken);
	}

	public static Task<IHtmlDocument> SendPathAsync(this IDocumentSession session, LocatorValue locator, CancellationToken cancellationToken)
	{
		locator = locator ?? throw new ArgumentNullException(ResourceStringDecoder.GetString(508188488));
		// The referrer is the current document's address when the session has one, otherwise null.
		// A null session is handled by SendUrlAsync.
		return ClientExtensions.SendUrlAsync(session, DocumentRequest.Create(locator, null, session?.Get()?.Address), cancellationToken);
	}

	/// <summary>
	/// The built response is disposed in the finally block after the await. It therefore lives
	/// until creation finishes and is disposed even when creation fails or is cancelled.
	/// </summary>
	public static async Task<IHtmlDocument> SendConfiguredAsync(this IDocumentSession session, Action<ResponseBuilder> configure, CancellationToken cancellationToken)
	{
		if (configure == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508188516));
		}
		ElementStyle response;
		response = ResponseBuilder.Build(configure);
		IHtmlDocument result;
		try
		{
			result = await ClientExtensions.SendRequestAsync(session, response, cancellationToken).ConfigureAwait(false);
		}
		finally
		{
			System.IDisposable disposable = response;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		return result;
	}

	public static Task<IHtmlDocument> SendNamedAsync(this IDocumentSession session, string address, CancellationToken cancellationToken)
	{
		address = address ?? throw new ArgumentNullException(ResourceStringDecoder.GetString(508188499));
		return ClientExtensions.SendPathAsync(session, LocatorValue.Create(address), cancellationToken);
	}

	internal static Task<IHtmlDocument> SendWithHandlerAsync(this IDocumentSession session, DocumentRequest request, CancellationToken cancellationToken)
	{
		// When no loader matches the locator's scheme, this returns a completed task with a null
		// document instead of throwing.
		return ClientExtensions.FindFirst(session, request.GetLocator())?.LoadAsync(request, cancellationToken) ?? Task.FromResult<IHtmlDocument>(null);
	}

	public static void SaveResponse(this IDocumentSession session, IHtmlDocument document)
	{
		// The document is pushed into the history before it is opened. The push is skipped when
		// Get() returns null.
		session.Get()?.Push(document, document.Title, document.Address);
		session.Open(document);
	}

	public static IScriptLoader FindFirst(this IDocumentSession session, LocatorValue locator)
	{
		ClientExtensions.PathFilter filter = new ClientExtensions.PathFilter();
		filter.Path = locator;
		return session.GetAll<IScriptLoader>().FirstOrDefault(new Func<IScriptLoader, bool>(filter.Matches));
	}

	public static Encoding GetEncoding(this IDocumentSession session)
	{
		// Falls back to UTF-8 when no provider is registered or the provider returns null. More
		// than one provider throws.
		return ClientExtensions.GetSingleOrDefaultProvider<IEncodingProvider>(session)?.GetEncoding(session.GetCultureName()) ?? Encoding.UTF8;
	}

	public static CultureInfo GetUICulture(this IDocumentSession session)
	{
		return session.Get<CultureInfo>() ?? CultureInfo.CurrentUICulture;
	}

	/// <summary>
	/// Only CultureNotFoundException is logged and replaced by the UI culture. A null name throws
	/// ArgumentNullException, which propagates.
	/// </summary>
	public static CultureInfo GetCultureOrDefault(this IDocumentSession session, string name)
	{
		try
		{
			return new CultureInfo(name);
		}
		catch (CultureNotFoundException ex)
		{
			session.LogException(ex);
			return session.GetUICulture();
		}
	}

	public static string GetCultureName(this IDocumentSession session)
	{
		return session.GetUICulture().Name;
	}

	public static TFactory GetSingleFactory<TFactory>(this IDocumentSession session) where TFactory : class
	{
		return Enumerable.Single<TFactory>(session.GetAll<TFactory>());
	}

	public static TProvider GetSingleOrDefaultProvider<TProvider>(this IDocumentSession session) where TProvider : class
	{
		return Enumerable.SingleOrDefault<TProvider>(session.GetAll<TProvider>());
	}

	/// <summary>
	/// Returns the first match in registration order, or null when none matches.
	/// </summary>
	public static ITaskSource<TResource> FindResource<TResource>(this IDocumentSession session, string name) where TResource : IResource
	{
		foreach (ITaskSource<TResource> current in session.GetAll<ITaskSource<TResource>>())
		{
			if (current.Matches(name))
			{
				return current;
			}
		}
		return null;
	}

	public static string GetSetting(this IDocumentSession session, LocatorValue locator)
	{
		// Returns an empty string both when no store exists and when the store has no value.
		return ClientExtensions.GetSingleOrDefaultProvider<ISettingStore>(session)?.Get(locator) ?? string.Empty;
	}

	public static void SetSetting(this IDocumentSession session, LocatorValue locator, string value)
	{
		ClientExtensions.GetSingleOrDefaultProvider<ISettingStore>(session)?.Set(locator, value);
	}

	/// <summary>
	/// An exact culture match returns at once. Otherwise the first resource with the same
	/// two-letter language wins. For "en-GB" with only en-US registered, en-US is returned.
	/// Resources with a null culture are skipped.
	/// </summary>
	public static ILanguageResource FindLanguageMatch(this IDocumentSession session, string language)
	{
		ILanguageResource result = null;
		IEnumerable<ILanguageResource> resources = session.GetAll<ILanguageResource>();
		CultureInfo cultureInfo = session.GetCultureOrDefault(language);
		string twoLetterISOLanguageName = cultureInfo.TwoLetterISOLanguageName;
		foreach (ILanguageResource current in resources)
		{
			CultureInfo candidateCulture = current.GetCulture();
			if (candidateCulture != null)
			{
				string candidateLanguageName = candidateCulture.TwoLetterISOLanguageName;
				if (candidateCulture.Equals(cultureInfo))
				{
					return current;
				}
				if (result == null && IntConverter.IsEqual(candidateLanguageName, twoLetterISOLanguageName))
				{
					result = current;
				}
			}
		}
		return result;
	}

	public static IDocumentFetcher GetDefaultWriter(this IDocumentSession session)
	{
		return session.FindWriter(KnownNames.Writer);
	}

	public static IDocumentFetcher FindWriter(this IDocumentSession session, string name)
	{
		foreach (IDocumentFetcher current in session.GetAll<IDocumentFetcher>())
		{
			if (current.Exists(name))
			{
				return current;
			}
		}
		return null;
	}

	public static bool HasHandler(this IDocumentSession session)
	{
		return session.GetAll<IResponseHandler>().Any<IResponseHandler>();
	}

	public static IResponseHandler GetDefaultHandler(this IDocumentSession session)
	{
		return session.FindHandler(KnownNames.Handler);
	}

	public static IResponseHandler FindHandler(this IDocumentSession session, string name)
	{
		foreach (IResponseHandler current in session.GetAll<IResponseHandler>())
		{
			if (current.CanHandle(name))
			{
				return current;
			}
		}
		return null;
	}

	public static IDocumentHandler GetSection(this IDocumentSession session, string name)
	{
		return ClientExtensions.GetSingleOrDefaultProvider<ILocalizer>(session)?.Localize(name);
	}

	public static void LogException(this IDocumentSession session, Exception exception)
	{
		ErrorEvent errorEvent = new ErrorEvent(ResourceStringDecoder.GetString(508188510), exception);
		EventDispatcher.Dispatch(session, errorEvent);
	}

	public static Task PublishEvent<T>(this IDocumentSession session, string name, T value)
	{
		TrackedTask<T> trackedTask = new TrackedTask<T>(name, value);
		EventDispatcher.Dispatch(session, trackedTask);
		// Returns a completed task holding false when the event supplies no task, so callers can
		// always await the result.
		return trackedTask.GetTask() ?? Task.FromResult<bool>(false);
	}

	public static IDocumentSession GetScopedContext(this IDocumentSession session, string name)
	{
		// A null or empty name returns the session itself. A name that does not resolve creates a
		// new scope.
		bool createNew = false;
		IDocumentSession scope = session;
		if (!string.IsNullOrEmpty(name))
		{
			scope = session.ResolveScope(name);
			createNew = (scope == null);
		}
		if (createNew)
		{
			scope = session.WithScope(name);
		}
		return scope;
	}

	public static IDocumentSession WithScope(this IDocumentSession session, string name)
	{
		ScopeOptions options = ScopeOptions.None;
		// One reserved name is mapped to null, so it creates an unnamed scope.
		if (IntConverter.IsEqual(name, ResourceStringDecoder.GetString(508188458)))
		{
			name = null;
		}
		return session.Create(name, options);
	}

	public static IDocumentSession ResolveScope(this IDocumentSession session, string name)
	{
		// Two reserved names, and an empty name, return the session itself. A third returns Get()
		// when present.
		if (string.IsNullOrEmpty(name) || IntConverter.IsEqual(name, ResourceStringDecoder.GetString(508188471)))
		{
			return session;
		}
		if (IntConverter.IsEqual(name, ResourceStringDecoder.GetString(508188419)))
		{
			return session.Get() ?? session;
		}
		if (IntConverter.IsEqual(name, ResourceStringDecoder.GetString(508188433)))
		{
			return session;
		}
		return session.Remove2(name);
	}

	public static IEnumerable<Task> GetTasksOfType<T>(this IDocumentSession session) where T : Container
	{
		// Returns an empty sequence instead of null when no registry is registered.
		ITaskRegistry registry = session.Get<ITaskRegistry>();
		if (registry == null)
		{
			return Enumerable.Empty<Task>();
		}
		return Enumerable.Select<TaskHandleBase, Task<ElementStyle>>(Enumerable.Where<TaskHandleBase>(registry.GetTasks(), ClientExtensions.TypedFilterCache<T>.CachedFilter ?? (ClientExtensions.TypedFilterCache<T>.CachedFilter = new Func<TaskHandleBase, bool>(ClientExtensions.TypedFilterCache<T>.Instance.IsOfType))), ClientExtensions.TypedFilterCache<T>.CachedSelector ?? (ClientExtensions.TypedFilterCache<T>.CachedSelector = new Func<TaskHandleBase, Task<ElementStyle>>(ClientExtensions.TypedFilterCache<T>.Instance.GetResponseTask)));
	}
}
