/*
 * Wraps a widget dictionary as a push-button and regenerates its appearance streams. Reset calls
 * UpdateAppearance for the normal, down and rollover states in turn. Each pass reads that state's
 * caption and icon from the AnnotationModel held in Layer, draws the background and border, lays
 * the caption and icon into the remaining area, and replaces the state's stored appearance. The
 * fill style is kept as a name entry in the dictionary, and an absent entry reads as Invert.
 * CreateDefault and CreateChild build new instances through CreateFrom.
 */
#pragma warning disable CS1591
#pragma warning disable CS0108, CS0114
using System;

internal sealed class StampAnnotation : IStyleItem
{
    private StampAnnotation(PdfDictionary dictionary) : base(dictionary)
    {
        // Layer is built over this instance, so GetLayer and UpdateAppearance read the model tied
        // to this dictionary.
        Layer = new AnnotationModel(this);
    }

    public AnnotationModel GetLayer()
    {
        // The constructor always sets Layer to an AnnotationModel, so this cast holds.
        return (AnnotationModel)Layer;
    }

    public override LayerKind2 InitializeFromChildren()
    {
        return LayerKind2.PushButton;
    }

    public FillRule2 GetFillStyle()
    {
        // The entry is optional. A missing entry yields null, which the first check treats the
        // same as Mx.
        PdfName name = (PdfName)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Wn, true, new ObjectKind[1] { ObjectKind.Name });
        if (name == null || PdfName.Mx.Equals(name))
        {
            return FillRule2.Invert;
        }
        if (PdfName.G2.Equals(name))
        {
            return FillRule2.None;
        }
        if (PdfName.UL.Equals(name))
        {
            return FillRule2.Outline;
        }
        if (PdfName.fL.Equals(name))
        {
            return FillRule2.Push;
        }
        // Any other name reads back as Unknown, which SetFillStyle refuses to store.
        return FillRule2.Unknown;
    }

    public void SetFillStyle(FillRule2 style)
    {
        if (style == FillRule2.Unknown)
        {
            // Unknown is only a read result for unrecognised names, so it cannot be written.
            throw ExceptionFactory.NotSupportedFormatted(new object[2] { ResourceStringDecoder.GetString(508297139), ResourceStringDecoder.GetString(508155591) });
        }
        // Writing the current style is a no-op, so nothing is changed or re-attached.
        if (style == GetFillStyle())
        {
            return;
        }
        if (style == FillRule2.Invert)
        {
            // Removing the entry is enough for Invert, because GetFillStyle reads a missing entry
            // as Invert.
            NodeExtensions.ToKa(this).Remove(PdfName.Wn);
            Layer.Attach();
        }
        else
        {
            switch (style)
            {
            case FillRule2.None:
                NodeExtensions.ToKa(this)[PdfName.Wn] = PdfName.G2;
                Layer.Attach();
                break;
            case FillRule2.Outline:
                NodeExtensions.ToKa(this)[PdfName.Wn] = PdfName.UL;
                Layer.Attach();
                break;
            default:
                NodeExtensions.ToKa(this)[PdfName.Wn] = PdfName.fL;
                Layer.Attach();
                break;
            }
        }
    }

    internal override Element3 CreateChild(Document2 document)
    {
        Layer.Detach();
        // The copy starts from the default dictionary and is tied to the target document before
        // CopyFrom brings over this instance's content.
        StampAnnotation copy = CreateDefault();
        ((ChangeTracker)NodeExtensions.ToKa(copy)).GetData().Accept(document);
        copy.CopyFrom(this);
        return copy;
    }

    private void UpdateAppearance(Owner kind)
    {
        // Caption and icon are looked up per state, so down and rollover can differ from normal.
        string text = GetLayer().GetText(kind);
        ShapeAnnotation icon = GetLayer().GetStream(kind);
        // An icon with zero width or height is dropped, since the scale factors below divide by
        // its size.
        if (icon != null && (icon.lfa().Width() == 0.0 || icon.lfa().Height() == 0.0))
        {
            icon = null;
        }
        // Down and rollover states with neither caption nor icon are left untouched. The normal
        // state is always redrawn, even when it is empty.
        if (kind != Owner.Normal && string.IsNullOrEmpty(text) && icon == null)
        {
            return;
        }
        // The new form is sized from GetPoints and written into the store that is made writable
        // here.
        ShapeAnnotation appearance = new ShapeAnnotation(((ChangeTracker)((ObjectBase)this).GetStore()).EnsureWritable(), new Dimensions(GetPoints().U(), GetPoints().b()));
        LayerElement canvas = appearance.lfb();
        canvas.jzl();
        QuadBounds bounds = QuadBounds.FromRect(appearance.GetContext());
        // The background is filled before the border is drawn, so the border paints over the fill.
        DrawingExtensions.FillRectangle((LayoutNode2)canvas, bounds, GetLayer().Scale());
        DrawingExtensions.DrawBracket((LayoutNode2)canvas, bounds, GetLayer().Clip(), GetLayer().Matrix(), GetLayer().Offset(), GetLayer().Angle(), false, GetLayer().Scale());
        QuadBounds area;
        // When IsHidden is true the content area is the full bounds. Otherwise it is the rectangle
        // that InsetRect returns for those bounds.
        if (GetLayer().IsHidden())
        {
            area = QuadBounds.FromCoordinates(bounds.MinX(), bounds.MinY(), bounds.Width(), bounds.Height());
        }
        else
        {
            area = GetLayer().InsetRect(bounds, out _);
        }
        // A collapsed area skips all content, but the background, the border and the stored
        // appearance are still produced.
        if (area.Width() > 0.0 && area.Height() > 0.0)
        {
            // A side caption is laid out only when both caption and icon exist and the arrangement
            // places them apart. Each case below draws the caption and then cuts its space out of
            // area, so the icon fits into what is left.
            if (!string.IsNullOrEmpty(text) && icon != null && GetLayer().Rotation() != ArrangeKind.IconOnly && GetLayer().Rotation() != ArrangeKind.CaptionOverlay)
            {
                LayoutNode2 captionNode = ((LayoutNode2)canvas).GetChildren().jyg((Element2)null);
                ClipRegion captionClip = captionNode.GetChildren().jyh((Element2)null);
                captionClip.ksf().jbg().Z(true);
                using (TextShaper shaper = new TextShaper())
                {
                    shaper.SetFontSpec(GetLayer().kun());
                    shaper.SetLineBreaker(GetLayer().Style());
                    shaper.AppendText(text);
                    switch (GetLayer().Rotation())
                    {
                    case ArrangeKind.CaptionLeft:
                        {
                            // The caption block is centred vertically. With MinY 2, height 20 and
                            // a text height of 12, y is 2 + (20 - 12) / 2 = 6. If the text is
                            // taller than the area, y falls below MinY, and the clip start is held
                            // at MinY.
                            double y = area.MinY() + (area.Height() - shaper.GetTotalAdvance()) / 2.0;
                            captionClip.Z(area.MinX(), Math.Max(area.MinY(), y), Math.Min(area.Width(), shaper.GetMaxAdvance()), Math.Min(area.Height(), shaper.GetTotalAdvance()));
                            captionNode.RenderPath(shaper, new Mode(area.MinX(), y));
                            // The area then starts after the caption's widest line. With MinX 2,
                            // width 96 and a caption 30 wide, it becomes x 32 with width 66.
                            area = QuadBounds.FromCoordinates(Math.Min(area.MaxX(), area.MinX() + shaper.GetMaxAdvance()), area.MinY(), Math.Max(0.0, area.Width() - shaper.GetMaxAdvance()), area.Height());
                            break;
                        }
                    case ArrangeKind.CaptionRight:
                        {
                            // The caption sits at the right edge but never starts left of the
                            // area.
                            double x = Math.Max(area.MinX(), area.MaxX() - shaper.GetMaxAdvance());
                            double y = area.MinY() + (area.Height() - shaper.GetTotalAdvance()) / 2.0;
                            captionClip.Z(x, Math.Max(area.MinY(), y), Math.Min(area.Width(), shaper.GetMaxAdvance()), Math.Min(area.Height(), shaper.GetTotalAdvance()));
                            captionNode.RenderPath(shaper, new Mode(x, y));
                            // Only the width shrinks, and Math.Max keeps it from going negative
                            // when the caption is wider than the area.
                            area = QuadBounds.FromCoordinates(area.MinX(), area.MinY(), Math.Max(0.0, area.Width() - shaper.GetMaxAdvance()), area.Height());
                            break;
                        }
                    case ArrangeKind.CaptionBelow:
                        {
                            // The caption is centred horizontally and drawn from MinY.
                            double x = area.MinX() + (area.Width() - shaper.GetMaxAdvance()) / 2.0;
                            captionClip.Z(Math.Max(area.MinX(), x), area.MinY(), Math.Min(area.Width(), shaper.GetMaxAdvance()), Math.Min(area.Height(), shaper.GetTotalAdvance()));
                            captionNode.RenderPath(shaper, new Mode(x, area.MinY()));
                            // The area then starts just past the caption's height, capped at MaxY,
                            // and loses that height.
                            area = QuadBounds.FromCoordinates(area.MinX(), Math.Min(area.MaxY(), area.MinY() + shaper.GetTotalAdvance()), area.Width(), Math.Max(0.0, area.Height() - shaper.GetTotalAdvance()));
                            break;
                        }
                    case ArrangeKind.CaptionAbove:
                        {
                            double x = area.MinX() + (area.Width() - shaper.GetMaxAdvance()) / 2.0;
                            // The caption is drawn at MaxY minus its height, held no lower than
                            // MinY. The area keeps its MinY and loses the caption height.
                            double y = Math.Max(area.MinY(), area.MaxY() - shaper.GetTotalAdvance());
                            captionClip.Z(Math.Max(area.MinX(), x), y, Math.Min(area.Width(), shaper.GetMaxAdvance()), Math.Min(area.Height(), shaper.GetTotalAdvance()));
                            captionNode.RenderPath(shaper, new Mode(x, y));
                            area = QuadBounds.FromCoordinates(area.MinX(), area.MinY(), area.Width(), Math.Max(0.0, area.Height() - shaper.GetTotalAdvance()));
                            break;
                        }
                    }
                }
            }
            // The icon is drawn unless the arrangement is CaptionOnly, and it uses whatever area
            // the caption left.
            if (icon != null && GetLayer().Rotation() != ArrangeKind.CaptionOnly)
            {
                bool fit;
                // The mode decides whether the icon is scaled: always, only when it is larger than
                // the area on either axis, or only when it is smaller on either axis.
                if (GetLayer().Mode() == ScaleModeKind.Always)
                {
                    fit = true;
                }
                else if (GetLayer().Mode() == ScaleModeKind.WhenBigger && (icon.lfa().Width() > area.Width() || icon.lfa().Height() > area.Height()))
                {
                    fit = true;
                }
                else if (GetLayer().Mode() == ScaleModeKind.WhenSmaller && (icon.lfa().Width() < area.Width() || icon.lfa().Height() < area.Height()))
                {
                    fit = true;
                }
                else
                {
                    fit = false;
                }
                double scaleX;
                double scaleY;
                double offsetX;
                double offsetY;
                if (fit)
                {
                    // When IsVisible is true, the icon is scaled evenly by the smaller ratio, and
                    // the leftover space is split by the two values from Anchor(). Example: an
                    // area of 100 by 50 and an icon of 20 by 20 give ratios 5 and 2.5, so the
                    // scale is 2.5 and the icon becomes 50 by 50. Its 50 units of spare width
                    // times an anchor value of 0.5 place it 25 in from MinX.
                    if (GetLayer().IsVisible())
                    {
                        scaleX = scaleY = Math.Min(area.Width() / icon.lfa().Width(), area.Height() / icon.lfa().Height());
                        offsetX = area.MinX() + Math.Max(0.0, (area.Width() - icon.lfa().Width() * scaleX) * GetLayer().Anchor().Z());
                        offsetY = area.MinY() + Math.Max(0.0, (area.Height() - icon.lfa().Height() * scaleY) * GetLayer().Anchor().u());
                    }
                    else
                    {
                        // Otherwise the icon is stretched on each axis to fill the whole area from
                        // its corner.
                        offsetX = area.MinX();
                        offsetY = area.MinY();
                        scaleX = area.Width() / icon.lfa().Width();
                        scaleY = area.Height() / icon.lfa().Height();
                    }
                }
                else
                {
                    // Unscaled icons are placed by the same anchor rule. Math.Max keeps an icon
                    // that is larger than the area pinned at the area's corner instead of shifting
                    // it past the corner.
                    scaleX = scaleY = 1.0;
                    offsetX = area.MinX() + Math.Max(0.0, (area.Width() - icon.lfa().Width()) * GetLayer().Anchor().Z());
                    offsetY = area.MinY() + Math.Max(0.0, (area.Height() - icon.lfa().Height()) * GetLayer().Anchor().u());
                }
                LayoutNode2 iconNode = ((LayoutNode2)canvas).GetChildren().jyg((Element2)null);
                ClipRegion iconClip = iconNode.GetChildren().jyh((Element2)null);
                iconClip.ksf().jbg().Z(true);
                // The icon is clipped to the area, so an unscaled icon larger than the area is cut
                // off.
                iconClip.Z(area.MinX(), area.MinY(), area.Width(), area.Height());
                ((ContentElement)iconNode.GetChildren().Z(icon, (Element2)null)).Z(new Matrix(scaleX, 0.0, 0.0, scaleY, offsetX, offsetY));
            }
            else if (!string.IsNullOrEmpty(text) && GetLayer().Rotation() != ArrangeKind.IconOnly)
            {
                // This branch is reached when there is no icon or the arrangement is CaptionOnly.
                // The caption is centred on both axes, and Max and Min keep its clip inside the
                // area.
                using (TextShaper shaper = new TextShaper())
                {
                    LayoutNode2 textNode = ((LayoutNode2)canvas).GetChildren().jyg((Element2)null);
                    ClipRegion textClip = textNode.GetChildren().jyh((Element2)null);
                    textClip.ksf().jbg().Z(true);
                    shaper.SetFontSpec(GetLayer().kun());
                    shaper.SetLineBreaker(GetLayer().Style());
                    shaper.AppendText(text);
                    double x = area.MinX() + (area.Width() - shaper.GetMaxAdvance()) / 2.0;
                    double y = area.MinY() + (area.Height() - shaper.GetTotalAdvance()) / 2.0;
                    textClip.Z(Math.Max(area.MinX(), x), Math.Max(area.MinY(), y), Math.Min(area.Width(), shaper.GetMaxAdvance()), Math.Min(area.Height(), shaper.GetTotalAdvance()));
                    textNode.RenderPath(shaper, new Mode(x, y));
                }
            }
        }
        canvas.u(false);
        // The state's existing entries are cleared before the new appearance is stored, so the
        // state ends up holding only this drawing.
        GetLayer().SetEntries(kind, null);
        GetLayer().SetEntry(kind, default(ElementKey), appearance);
    }

    internal override void Reset()
    {
        // Normal is always drawn first. Down and rollover are only replaced when they have a
        // caption or an icon.
        UpdateAppearance(Owner.Normal);
        UpdateAppearance(Owner.Down);
        UpdateAppearance(Owner.Rollover);
    }

    internal static StampAnnotation CreateFrom(PdfDictionary dictionary)
    {
        // The private constructor is reached only through the factory passed to
        // NodeExtensions.GetOrCreate here.
        return NodeExtensions.GetOrCreate<StampAnnotation>(dictionary, () => new StampAnnotation(dictionary));
    }

    internal static StampAnnotation CreateDefault()
    {
        PdfDictionary dictionary = PdfDictionary.kbu();
        dictionary.ResolveData();
        dictionary[PdfName.bw] = PdfName.xd;
        dictionary[PdfName.vn] = PdfName.Yh;
        dictionary[PdfName.kT] = PdfNumber.Z(65536);
        // Each new default gets a fresh GUID string, so separate defaults carry different values.
        dictionary[PdfName.w2] = PdfString.FromText(Guid.NewGuid().ToString());
        dictionary[PdfName.x2] = PdfDictionary.kbu();
        return CreateFrom(dictionary);
    }
}
