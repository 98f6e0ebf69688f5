/*
 * A picture shape that holds an Image2 and can also carry text blocks. Constructors load the image
 * from a stream or a file path, or start with an empty Unknown-format image. When no node is
 * given, they build a ShapeBlankElement from the image dimensions, and all of them chain to the
 * main constructor. Copying duplicates the picture and the node description. Render maps the frame
 * onto the target size, then draws the shape format, the image and the text in turn.
 */
using PrivovanSoft.Document.Drawing;

using System;
using System.IO;

internal sealed class PictureElement : IColorSpace
{
    // Fields
    private Image2 picture;

    // Methods
    internal PictureElement(DocumentModel document, ContextualNode node, Image2 picture) : base(document, node)
    {
        this.picture = picture;
        this.GetBuilder().Copy();
        this.GetFormat().GetOutline().Reset();
    }

    internal PictureElement(DocumentModel document, Image2 picture) : this(document, new ShapeBlankElement(picture.GetDimensions()), picture)
    {
    }

    internal PictureElement(DocumentModel document, ContextualNode node) : this(document, node, Image2.Create(Array.Empty<byte>(), PictureFormat.Unknown, default(ColorRange?), default(ColorRange?)))
    {
    }

    public PictureElement(DocumentModel document, ContextualNode node, Stream stream) : this(document, node, Image2.FromStream(stream))
    {
    }

    public PictureElement(DocumentModel document, ContextualNode node, string path) : this(document, node, Image2.FromFile(path, false))
    {
    }

    public PictureElement(DocumentModel document, Stream stream) : this(document, Image2.FromStream(stream))
    {
    }

    public PictureElement(DocumentModel document, string path) : this(document, Image2.FromFile(path, false))
    {
    }

    // Properties
    public override ElementKind2 ElementKind() => ElementKind2.Picture;

    // Methods
    public Image2 GetPicture() => this.picture;

    internal void SetPicture(Image2 picture)
    {
        this.picture = picture;
    }

    protected override ChildElement CreateCopy(bool deep)
    {
        // The copy gets a duplicate of the picture and a description of this node, and CopyFrom
        // then brings over the rest of this element's state. Text blocks are cloned only when deep
        // is true.
        PictureElement copy = new PictureElement(this.GetDocument(), this.GetNode().Describe(), this.GetPicture().Copy());
        copy.CopyFrom(this);
        if (deep)
        {
            foreach (BlockNode item in this.GetTextFrame().GetBlocks())
            {
                copy.GetTextFrame().GetBlocks().Add(item.Clone(true));
            }
        }
        return copy;
    }

    public PictureElement Clone(bool deep) => (PictureElement) this.CreateCopy(deep);

    internal override ChildElement CreateCopy(CloneContext context, bool deep)
    {
        // This works like the other CreateCopy, but it targets the context's document and copies
        // blocks through the context.
        PictureElement copy = new PictureElement(context.TargetDocument(), this.GetNode().Describe(), this.GetPicture().Copy());
        copy.CopyFrom(this, context);
        if (deep)
        {
            foreach (BlockNode item in this.GetTextFrame().GetBlocks())
            {
                copy.GetTextFrame().GetBlocks().Add((BlockNode) item.CreateCopy(context, true));
            }
        }
        return copy;
    }

    internal override void Render(IAudioRenderer renderer, ParserState state, ColorRange size, AffineMatrix2 matrix)
    {
        // Cloning the matrix keeps the transforms below from changing the caller's matrix.
        matrix = matrix.Clone();
        if (!this.IsClipped())
        {
            // Without clipping, the frame's offset and extent are scaled per axis by size /
            // element extent, falling back to the original extent when the scaled one is zero in
            // both axes. With size width 200, extent width 100, frame offset X 10 and frame width
            // 50, the translation is 20 and the new width is 100. An extent of 0 on an axis gives
            // 0 on that axis.
            ColorRange extent = this.GetExtent().Scaled();
            if (extent.Width() == 0 && extent.Height() == 0)
            {
                extent = this.GetExtent().Original();
            }
            ShapeFrame frame = (ShapeFrame) this.GetNode();
            double offsetX;
            double offsetY;

            if (extent.Width() == 0)
            {
                offsetX = 0;
            }
            else
            {
                offsetX = size.Width() * frame.Offset().X() / extent.Width();
            }

            if (extent.Height() == 0)
            {
                offsetY = 0;
            }
            else
            {
                offsetY = size.Height() * frame.Offset().Y() / extent.Height();
            }

            matrix.Translate(offsetX, offsetY);
            double width;
            double height;

            if (extent.Width() == 0)
            {
                width = 0;
            }
            else
            {
                width = size.Width() * frame.Extent().Width() / extent.Width();
            }

            if (extent.Height() == 0)
            {
                height = 0;
            }
            else
            {
                height = size.Height() * frame.Extent().Height() / extent.Height();
            }

            size = new ColorRange(width, height);
        }
        else
        {
            // A clipped element is bracketed by BeginElement here and by EndElement at the end of
            // Render.
            renderer.BeginElement(this);
        }
        SelectorMatcher textLayout = null;
        if (this.GetTextFrame().GetBlocks().Count > 0)
        {
            // Text is laid out only when blocks exist, and the layout may change size by reference
            // before the shape is drawn.
            textLayout = this.GetTextFrame().Layout(state, ref size);
        }
        // The text matrix is taken before ApplyTransform and receives the transform later only for
        // auto-fit text frames.
        AffineMatrix2 textMatrix = matrix.Clone();
        this.ApplyTransform(matrix, size, true, true);
        AffineMatrix2 pictureMatrix = matrix.Clone();
        // The shape format is drawn with true before the image and with false after it, both on a
        // matrix scaled to the size. The image itself uses the unscaled matrix with explicit
        // bounds.
        pictureMatrix.Scale(size.Width(), size.Height());
        base.GetShapeFormat().Draw(renderer, pictureMatrix, true);
        renderer.DrawImage(this.GetPicture(), new Bounds(0, 0, size.Width(), size.Height()), matrix);
        renderer.Flush2();
        if (!this.GetBuilder().IsSupported())
        {
            // When the builder is not supported, Copy is called for the second draw, and the
            // finally block restores the original builder even if drawing throws.
            ContentBuilder builder = this.GetBuilder();
            try
            {
                this.GetBuilder().Copy();
                base.GetShapeFormat().Draw(renderer, pictureMatrix, false);
            }
            finally
            {
                this.SetBuilder(builder);
            }
        }
        else
        {
            base.GetShapeFormat().Draw(renderer, pictureMatrix, false);
        }
        if (textLayout != null)
        {
            if (this.GetTextFrame().IsAutoFit())
            {
                this.ApplyTransform(textMatrix, size, true, false);
            }
            this.GetTextFrame().Draw(renderer, state, textLayout, size, textMatrix);
        }
        if (this.IsClipped())
        {
            renderer.EndElement(new Bounds(0, 0, size.Width(), size.Height()), matrix);
        }
    }
}
