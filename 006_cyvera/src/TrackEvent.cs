/// <summary>
/// An event node carrying an arbitrary track object. Both constructors go through InitTrackEvent,
/// which passes the type and the bubbles and cancelable flags to Z, then stores the track through a
/// private setter.
/// </summary>
[Tag("TrackEvent")]
internal sealed class TrackEvent : ElementNode
{
	private object track;

	[Tag("track")]
	public object Track
	{
		get
		{
			return track;
		}
		private set
		{
			track = value;
		}
	}

	public TrackEvent()
	{
	}

	[ConstructorOnly]
	[VersionAttribute(1, true)]
	public TrackEvent(string type, bool bubbles = false, bool cancelable = false, object track = null)
	{
		InitTrackEvent(type, bubbles, cancelable, track);
	}

	[Tag("initTrackEvent")]
	public void InitTrackEvent(string type, bool bubbles, bool cancelable, object track)
	{
		Z(type, bubbles, cancelable);
		Track = track;
	}
}
