/// <summary>
/// A text form control created with the text area tag. Its hint is the element's text content.
/// Label, maximum length and width live in attributes, and the two numeric ones are parsed by
/// IntConverter.ToInt with 2 and 20 as its second arguments. Form submission appends the type text,
/// and a snapshot stores name, type text and value so Restore can put the value back.
/// </summary>
internal sealed class HtmlTextAreaElement : TextFormControl, IHtmlTextAreaElement, INode, IElement, Container, Settings, IEventTarget, IParentNode, IChildNode, INonTypeChildNode, IGlobalEvents, IValidatable {
    public HtmlTextAreaElement(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.TextAreaTag, prefix, ElementFlags.LineTolerance) {
    }

    public string Label {
        get {
            return PropertyAccessor.GetAttribute((ElementBase2)this, CharsetKeywords.LabelKey);
        }
        set {
            PropertyAccessor.SetAttribute((ElementBase2)this, CharsetKeywords.LabelKey, value, false);
        }
    }

    public override string Hint {
        get {
            return TextContent;
        }
        set {
            ((ITextContainer)this).TextContent = value;
        }
    }

    public int Select {
        get {
            return Value.Length;
        }
    }

    public int MaxLength {
        get {
            return IntConverter.ToInt(PropertyAccessor.GetAttribute((ElementBase2)this, CharsetKeywords.MaxLengthKey), 2);
        }
        set {
            PropertyAccessor.SetAttribute((ElementBase2)this, CharsetKeywords.MaxLengthKey, value.ToString(), false);
        }
    }

    public int Width {
        get {
            return IntConverter.ToInt(PropertyAccessor.GetAttribute((ElementBase2)this, CharsetKeywords.WidthKey), 20);
        }
        set {
            PropertyAccessor.SetAttribute((ElementBase2)this, CharsetKeywords.WidthKey, value.ToString(), false);
        }
    }

    public string DefaultText {
        get {
            // The type text is the same constant as the tag name, and Apply, Snapshot and Restore
            // all use it.
            return Defaults2.TextAreaTag;
        }
    }

    internal bool IsEmpty() {
        return !base.IsDisabled && !IsReadOnly;
    }

    internal override void Apply(FormData data, INode submitter) {
        AppendTo(data, DefaultText);
    }

    internal override ControlState Snapshot() {
        return new ControlState(Name, DefaultText, Value);
    }

    internal override void Restore(ControlState state) {
        // Both the stored type and the stored name must match this control, so a state saved from
        // another control leaves Value unchanged.
        if (IntConverter.Matches(state.Type(), DefaultText) && IntConverter.Matches(state.Name(), Name)) {
            Value = state.Value();
        }
    }
}
