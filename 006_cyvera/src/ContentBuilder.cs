/*
 * Creates fills and builder copies tied to an optional owner. Every factory method builds its
 * object with that owner and, when the owner is not null, passes the new object to owner.xkFgZ
 * before returning it. A builder made with the parameterless constructor has a null owner, so its
 * objects are created but handed to nothing.
 */
using System.Runtime;
using System.IO;
using PrivovanSoft.Document.Drawing;

internal class ContentBuilder {
    private    xk owner;

    internal ContentBuilder(xk owner)
    {
        this.owner = owner;
        return;
    }

    internal ContentBuilder() : this(null)
    {
        return;
    }

    public virtual bool IsSupported()
    {
        return true;
    }

    /// <summary>
    /// The copy shares this builder's owner rather than getting a new one, and it is passed to
    /// owner.xkFgZ just like the fills are.
    /// </summary>
    public ContentBuilder Copy()
    {
        ContentBuilder copy = new ContentBuilder(this.owner);
        if (this.owner != null)
        {
            this.owner.xkFgZ(copy);
        }
        return copy;
    }

    public SolidFillStyle WithStyle(ArgbColor color)
    {
        SolidFillStyle fill = new SolidFillStyle(this.owner);
        fill.Z(color);
        if (this.owner != null)
        {
            this.owner.xkFgZ(fill);
        }
        return fill;
    }

    internal TransparentFill AddSource(Image2 image)
    {
        TransparentFill fill = new TransparentFill(this.owner, image);
        if (this.owner != null)
        {
            this.owner.xkFgZ(fill);
        }
        return fill;
    }

    public TransparentFill AddPicture(Stream stream, PictureFormat format)
    {
        Image2 image = Image2.Z(stream);
        TransparentFill fill = new TransparentFill(this.owner, image);
        if (this.owner != null)
        {
            this.owner.xkFgZ(fill);
        }
        return fill;
    }

    public TransparentFill AddPictureFile(string path)
    {
        Image2 image = Image2.Z(path, false);
        TransparentFill fill = new TransparentFill(this.owner, image);
        if (this.owner != null)
        {
            this.owner.xkFgZ(fill);
        }
        return fill;
    }

    /// <summary>
    /// Ignores this builder's owner and returns a plain ContentBuilder for the given owner, without
    /// calling xkFgZ. It is virtual so a subclass can return its own builder type.
    /// </summary>
    internal virtual ContentBuilder Wrap(xk owner)
    {
        return new ContentBuilder(owner);
    }
}
