/*
 * Holds five owned parts (fill, line, shadow, text and effect) plus a FieldName context. Every
 * part setter rejects null, ignores re-setting the same instance, detaches the old part with
 * SetOwner(null) and attaches the new one to this container. RefreshParts and FlushParts pass the
 * call on to every part, and Equals compares the context and all five parts by value. Duplicate
 * and CopyWith build a new container from copies of each part. TryResolve picks the part that
 * matches a key's type and hands it to a resolver.
 */
using System;

internal sealed class ContainerShape : CacheKey, IDocumentContext
{
    private BodyResult fill;

    private ParagraphFormat line;

    private CellBorders shadow;

    private FlagSink text;

    private CellProperties effect;

    private FieldName context;

    /// <summary>
    /// The constructor always installs fresh parts, so the getters never return null, and the
    /// setters keep that rule by throwing on null.
    /// </summary>
    public ContainerShape(FieldName parameterType)
    {
        context = parameterType;
        SetFill(new BodyResult());
        SetLine(new ParagraphFormat());
        SetShadow(new CellBorders());
        SetText(new FlagSink());
        SetEffect(new CellProperties());
    }

    public BodyResult GetFill()
    {
        return fill;
    }

    public void SetFill(BodyResult value)
    {
        if (value == null)
        {
            throw new ArgumentNullException();
        }

        if (value == fill)
        {
            return;
        }

        // The outgoing part is detached before the new one is attached, so a replaced part is not
        // left with this container as its owner.
        fill?.SetOwner(null);

        value.SetOwner(this);
        fill = value;
    }

    public ParagraphFormat GetLine()
    {
        return line;
    }

    public void SetLine(ParagraphFormat value)
    {
        if (value == null)
        {
            throw new ArgumentNullException();
        }

        if (value == line)
        {
            return;
        }

        line?.SetOwner(null);

        value.SetOwner(this);
        line = value;
    }

    public CellBorders GetShadow()
    {
        return shadow;
    }

    public void SetShadow(CellBorders value)
    {
        if (value == null)
        {
            throw new ArgumentNullException();
        }

        if (value == shadow)
        {
            return;
        }

        shadow?.SetOwner(null);

        value.SetOwner(this);
        shadow = value;
    }

    public FlagSink GetText()
    {
        return text;
    }

    public void SetText(FlagSink value)
    {
        if (value == null)
        {
            throw new ArgumentNullException();
        }

        if (value == text)
        {
            return;
        }

        text?.SetOwner(null);

        value.SetOwner(this);
        text = value;
    }

    public CellProperties GetEffect()
    {
        return effect;
    }

    public void SetEffect(CellProperties value)
    {
        if (value == null)
        {
            throw new ArgumentNullException();
        }

        if (value == effect)
        {
            return;
        }

        effect?.SetOwner(null);

        value.SetOwner(this);
        effect = value;
    }

    public FieldName GetContext()
    {
        return context;
    }

    public void SetContext(FieldName value)
    {
        context = value;
    }

    public override void RefreshParts()
    {
        GetFill().RefreshParts();
        GetLine().RefreshParts();
        GetShadow().RefreshParts();
        GetText().RefreshParts();
        GetEffect().RefreshParts();
    }

    public override bool Equals(object? obj)
    {
        if (!(obj is ContainerShape)) {
			return false;
		}
                    
        if (this == (object)obj) {
			return true;
		}
                    
        ContainerShape other = (ContainerShape)obj;
        // Equal context plus equal parts by each part's own Equals is enough, so two containers
        // holding distinct but equal parts compare as equal.
        if (context != other.context || !fill.Equals(other.fill)
            || !line.Equals(other.line) || !shadow.Equals(other.shadow)
            || !text.Equals(other.text) || !effect.Equals(other.effect)) {
			return false;
		}
                    
        return true;
    }

    /// <summary>
    /// Each part is copied with its own method (Copy, Clone or CloneDeep) and the context is
    /// reused; the setters then make the new container the owner of each copy.
    /// </summary>
    internal ContainerShape Duplicate()
    {
        var copy = new ContainerShape(GetContext());
        copy.SetFill(GetFill().Copy());
        copy.SetLine(GetLine().Clone());
        copy.SetShadow(GetShadow().CloneDeep());
        copy.SetText(GetText().Clone());
        copy.SetEffect(GetEffect().Clone());

        return copy;
    }

    /// <summary>
    /// This is the same copy as Duplicate, but each part goes through the given CloneContext and is
    /// cast back to its part type, so a part whose copy returns another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    internal override CacheKey CopyWith(CloneContext scope)
    {
        var copy = new ContainerShape(context);
        copy.SetFill((BodyResult) GetFill().CloneFor(scope));
        copy.SetLine((ParagraphFormat) GetLine().CopyWith(scope));
        copy.SetShadow((CellBorders) GetShadow().CloneFor(scope));
        copy.SetText((FlagSink) GetText().CopyWith(scope));
        copy.SetEffect((CellProperties) GetEffect().CloneFor(scope));

        return copy;
    }

    /// <summary>
    /// A different method is called per part: Apply for fill, Refresh for shadow and effect, and
    /// FlushParts for line and text.
    /// </summary>
    internal override void FlushParts()
    {
        fill.Apply();
        line.FlushParts();
        shadow.Refresh();
        text.FlushParts();
        effect.Refresh();
    }

    DocumentModel? IDocumentContext.GetDocument()
    {
        return OwnerDocument();
    }

    T IDocumentContext.Resolve<T>(CacheKey key, ContentResolver<T> resolver, object[] args) 
    {
        return default(T);
    }

    bool? IDocumentContext.Resolve(CacheKey key, ContentResolver<bool?> resolver, object[] args)
    {
        return default(bool?);
    }

    internal bool TryResolve<T>(CacheKey key, ContentResolver<T> resolver, out T result, object[] args)
    {
        result = default;
        CacheKey part;
        if (key is BodyResult)
        {
            part = GetFill();
        }
        else if (key is ParagraphFormat)
        {
            part = GetLine();
        }
        else if (key is CellBorders)
        {
            part = GetShadow();
        }
        else if (key is FlagSink)
        {
            part = GetText();
        }
        else
        {
            // Any key that is not one of the first four part types is routed to the effect part,
            // so the resolver may receive a part whose type differs from the key's.
            part = GetEffect();
        }

        if (resolver(part, out result, args))
        {
            return true;
        }

        return false;
    }
}
