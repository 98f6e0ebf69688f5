/// <summary>
/// An event that carries an old and a new URL alongside the base event fields set through Z(type,
/// bubbles, cancelable). The Tag attributes expose its members under the names oldURL, newURL and
/// initHashChangedEvent.
/// </summary>
[Tag("HashChangeEvent")]
internal sealed class HashChangeEvent : ElementNode
{
	public HashChangeEvent()
	{
	}

	[E]
	[q(1, true)]
	public HashChangeEvent(string type, bool bubbles = false, bool cancelable = false, string oldUrl = null, string newUrl = null)
	{
		// Null URLs are stored as empty strings, so OldUrl and NewUrl are not null after this
		// constructor.
		Initialize(type, bubbles, cancelable, oldUrl ?? string.Empty, newUrl ?? string.Empty);
	}

	[Tag("oldURL")]
	public string OldUrl
	{
		get
		{
			return oldUrlValue;
		}
		private set
		{
			oldUrlValue = value;
		}
	}

	[Tag("newURL")]
	public string NewUrl
	{
		get
		{
			return newUrlValue;
		}
		private set
		{
			newUrlValue = value;
		}
	}

	/// <summary>
	/// Unlike the constructor, this stores null URLs as given.
	/// </summary>
	[Tag("initHashChangedEvent")]
	public void Initialize(string type, bool bubbles, bool cancelable, string oldUrl, string newUrl)
	{
		Z(type, bubbles, cancelable);
		kfd();
		OldUrl = oldUrl;
		NewUrl = newUrl;
	}

	private string oldUrlValue;

	private string newUrlValue;
}
