/*
 * Provides the shared behaviour of an embedded audio or video element over a content handler built
 * from the owner. Plain attributes are read and written on the element through PropertyAccessor.
 * Live playback values come from a controller that is fetched afresh on every access from the
 * handler's current source. Load and attribute notification both pass the source attribute to the
 * handler as a LocatorValue. Every playback property falls back to a fixed default while no
 * controller exists.
 */
using System;

internal abstract class ItemWrapper<TSource> : BaseRequest, IHtmlMediaElement, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS, ww, IAsyncSource where TSource : class, IWebSocketSource
{
    /// <summary>
    /// Built from the owner's DSFgZ() result; its current source supplies Value() and, through
    /// GetSocket, the Controller.
    /// </summary>
    private readonly ContentHandler<TSource> contentHandler;

    private ITextTrackList textTracks;

    private bool loaded;

    private IMediaError mediaError;

    public ItemWrapper(ContainerHandle owner, string name, string prefix)
        : base(owner, name, prefix, (ElementFlags)0u)
    {
        contentHandler = new ContentHandler<TSource>(owner.DSFgZ());
    }

    public TaskHandleBase GetAsync()
    {
        return contentHandler?.Open();
    }

    public string Source
    {
        get
        {
            return PropertyAccessor.u((ElementBase2)this, CharsetKeywords.i);
        }
        set
        {
            PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.i, value, false);
        }
    }

    public string CrossOrigin
    {
        get
        {
            return PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.EA);
        }
        set
        {
            PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.EA, value, false);
        }
    }

    public string Preload
    {
        get
        {
            return PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.vh);
        }
        set
        {
            PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.vh, value, false);
        }
    }

    public HandlerResult NetworkState
    {
        get
        {
            return contentHandler?.GetState() ?? (HandlerResult)0;
        }
    }

    public TSource Value()
    {
        return ((ContentHandlerBase<TSource>)contentHandler)?.C();
    }

    public uE ReadyState
    {
        get
        {
            // Reads m from the controller; with no controller the enum default (value 0) is
            // returned, so IsPaused then sees a ready state below 2.
            return Controller?.m ?? default(uE);
        }
    }

    public bool IsLoaded
    {
        get
        {
            return loaded;
        }
    }

    protected void SetLoaded(bool value)
    {
        loaded = value;
    }

    public string CurrentSource
    {
        get
        {
            // Returns the raw source attribute, not a resolved address.
            return Source;
        }
    }

    public double Duration
    {
        get
        {
            return Controller?.y ?? 0.0;
        }
    }

    public double CurrentTime
    {
        get
        {
            return Controller?.U ?? 0.0;
        }
        // Setters like this one drop the value silently when no controller exists, so a time set
        // before a controller is present is lost rather than queued.
        set
        {
            ww controller = Controller;
            if (controller != null)
            {
                controller.U = value;
            }
        }
    }

    public bool IsAutoplay
    {
        get
        {
            return PropertyAccessor.jwt((ElementBase2)this, CharsetKeywords.Eh);
        }
        set
        {
            PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.Eh, value);
        }
    }

    public bool IsLoop
    {
        get
        {
            return PropertyAccessor.jwt((ElementBase2)this, CharsetKeywords.Nh);
        }
        set
        {
            PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.Nh, value);
        }
    }

    public bool IsShowingControls
    {
        get
        {
            return PropertyAccessor.jwt((ElementBase2)this, CharsetKeywords.Hh);
        }
        set
        {
            PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.Hh, value);
        }
    }

    public bool IsDefaultMuted
    {
        get
        {
            return PropertyAccessor.jwt((ElementBase2)this, CharsetKeywords.qh);
        }
        set
        {
            PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.qh, value);
        }
    }

    public bool IsPaused
    {
        get
        {
            // Paused means playback state 0 with a ready state of at least 2; state 0 with ready
            // state 1 gives false, and any nonzero playback state gives false.
            if (PlaybackState == (l7)0)
            {
                return ReadyState >= (uE)2;
            }

            return false;
        }
    }

    public bool IsEnded
    {
        get
        {
            return PlaybackState == (l7)2;
        }
    }

    public DateTime StartDate
    {
        get
        {
            // Always today's local date at midnight, independent of the media.
            return DateTime.Today;
        }
    }

    public a7 Buffered
    {
        get
        {
            return Controller?.Z;
        }
    }

    public a7 Played
    {
        get
        {
            return Controller?.u;
        }
    }

    public a7 Seekable
    {
        get
        {
            return Controller?.C;
        }
    }

    public string MediaGroup
    {
        get
        {
            return PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.ch);
        }
        set
        {
            PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.ch, value, false);
        }
    }

    public double DefaultPlaybackRate
    {
        get
        {
            // Defaults of 1.0 for the rates and volume and 0.0 for the times apply only while
            // Controller is null.
            return Controller?.t ?? 1.0;
        }
        set
        {
            ww controller = Controller;
            if (controller != null)
            {
                controller.t = value;
            }
        }
    }

    public bool IsMuted
    {
        get
        {
            return Controller?.M ?? false;
        }
        set
        {
            ww controller = Controller;
            if (controller != null)
            {
                controller.M = value;
            }
        }
    }

    public ww Controller
    {
        get
        {
            // Evaluated on each access. It is null when the handler has no current source or that
            // source's GetSocket returns null, and every playback property and Play/Pause tolerate
            // that.
            return ((IWebSocketSource)((ContentHandlerBase<TSource>)contentHandler)?.C())?.GetSocket();
        }
    }

    public double Volume
    {
        get
        {
            return Controller?.b ?? 1.0;
        }
        set
        {
            ww controller = Controller;
            if (controller != null)
            {
                controller.b = value;
            }
        }
    }

    public double PlaybackRate
    {
        get
        {
            return Controller?.D ?? 1.0;
        }
        set
        {
            ww controller = Controller;
            if (controller != null)
            {
                controller.D = value;
            }
        }
    }

    public l7 PlaybackState
    {
        get
        {
            return Controller?.k ?? (l7)0;
        }
    }

    public IMediaError MediaError
    {
        get
        {
            return mediaError;
        }
    }

    private void SetMediaError(IMediaError value)
    {
        mediaError = value;
    }

    public virtual IAudioTrackList AudioTracks
    {
        get
        {
            // Returns null here; derived element types may override it.
            return null;
        }
    }

    public virtual IVideoTrackList VideoTracks
    {
        get
        {
            return null;
        }
    }

    public ITextTrackList TextTracks
    {
        get
        {
            return textTracks;
        }
    }

    /// <summary>
    /// Lets derived types supply the text track list; until then TextTracks is null.
    /// </summary>
    protected void SetHolder(ITextTrackList value)
    {
        textTracks = value;
    }

    public void Load()
    {
        // Re-sends the current source attribute to the handler along the same path that attribute
        // changes take.
        string source = CurrentSource;
        NotifyValueChanged(source);
    }

    public void Play()
    {
        // Does nothing when no controller exists.
        Controller?.wwFgZ();
    }

    public void Pause()
    {
        Controller?.wwFgu();
    }

    public string CanPlayType(string type)
    {
        IDocumentSession session = ((ElementBase2)this).GetItems();
        // Returns empty when the element has no session or no TSource resource matches the type;
        // any match yields one fixed decoded answer, never a graded one.
        if (session == null || ClientExtensions.FindResource<TSource>(session, type) == null)
        {
            return string.Empty;
        }

        return ResourceStringDecoder.GetString(508179450);
    }

    public ITextTrack AddTextTrack(string kind, string label = null, string language = null)
    {
        // Always returns null, and no track is created.
        return null;
    }

    internal override void NotifyAttributeListeners()
    {
        // Base listeners run first, then the source attribute is pushed to the handler, so every
        // attribute notification re-submits the source even when a different attribute changed.
        base.NotifyAttributeListeners();
        NotifyValueChanged(PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.i));
    }

    internal void NotifyValueChanged(string source)
    {
        // A null source is skipped, leaving the handler's previous locator in place.
        if (source != null)
        {
            LocatorValue locator = new LocatorValue(source);
            PropertyAccessor.Z((ElementBase2)this, (IStreamSource)contentHandler, locator);
        }
    }
}
