/// <summary>
/// An element created with the description tag and the Special and Scoped flags. Caption and
/// Description read and write their attribute values through PropertyAccessor, and both setters
/// pass false as the last argument to SetAttribute.
/// </summary>
internal sealed class HtmlDescribedElement : BaseRequest, IHtmlDescribedElement, INode, IElement, Container, Settings, IEventTarget, IParentNode, IChildNode, INonTypeChildNode, IGlobalEvents {
    public HtmlDescribedElement(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.DescriptionTag, prefix, ElementFlags.Special | ElementFlags.Scoped) {
    }

    public string Caption {
        get {
            return PropertyAccessor.GetAttribute((ElementBase2)this, CharsetKeywords.CaptionKey);
        }
        set {
            PropertyAccessor.SetAttribute((ElementBase2)this, CharsetKeywords.CaptionKey, value, false);
        }
    }

    public string Description {
        get {
            return PropertyAccessor.GetAttribute((ElementBase2)this, CharsetKeywords.DescriptionKey);
        }
        set {
            PropertyAccessor.SetAttribute((ElementBase2)this, CharsetKeywords.DescriptionKey, value, false);
        }
    }
}
