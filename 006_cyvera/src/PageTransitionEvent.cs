/// <summary>
/// Represents an event related to a change of page.
/// </summary>
[Tag("PageTransitionEvent")]
internal sealed class PageTransitionEvent : ElementNode
{
	/// <summary>
	/// False for events made with the parameterless constructor.
	/// </summary>
	private bool m_persisted;

	/// <summary>
	/// Creates a new uninitialized page transition event.
	/// </summary>
	public PageTransitionEvent() : base()
	{
	}

	/// <summary>
	/// Creates a new page transition event by specifying its general properties.
	/// </summary>
	/// <param name="type">The type of event.</param>
	/// <param name="bubbles">If the event bubbles.</param>
	/// <param name="cancelable">If the event can be canceled.</param>
	/// <param name="persisted">If the page is shown from a cache.</param>
	[ConstructorOnly]
	[Version(1, true)]
	public PageTransitionEvent(string type, bool bubbles = false, 
		bool cancelable = false,
		bool persisted = false) : this()
	{
		// Both constructors end up with the same property setup, because this one calls the public
		// initializer.
		InitPageTransitionEvent(type, bubbles, cancelable, persisted);
	}

	/// <summary>
	/// Determines if the page is shown from a cache.
	/// </summary>
	[Tag("persisted")]
	public bool Persisted
	{
		get
		{
			return m_persisted;
		}
		private set
		{
			m_persisted = value;
		}
	}

	/// <summary>
	/// Initializes the properties of the event object.
	/// </summary>
	/// <param name="type">The type of event - e.g. "pageshow" or "pagehide".</param>
	/// <param name="bubbles">If the event bubbles.</param>
	/// <param name="cancelable">If the event can be canceled.</param>
	/// <param name="persisted">If the page is shown from a cache.</param>
	[Tag("initPageTransitionEvent")]
	public void InitPageTransitionEvent(string type, bool bubbles, bool cancelable, bool persisted)
	{
		// Type, bubbles and cancelable are set through the base Z method, then the persisted flag
		// is stored.
		Z(type, bubbles, cancelable);
		Persisted = persisted;
	}
}
