/*
 * Places an anchored frame during layout. GetKind measures the marker's content with a
 * LayoutEngine, picks a horizontal reference box (character, column, page, margins or page area)
 * and a vertical one (text, box, page, margin bands or footer), aligns the content in each, and
 * stores the result with SetCachedBounds. For frames whose target is neither Inline nor AboveLine,
 * the position is kept inside the page or area limits and recorded in the context's D map keyed by
 * the marker, so a later pass can reuse it or report Changed. Apply draws the marker moved by the
 * stored bounds, and draws nothing until GetKind has set them.
 */
using System.Linq;

internal sealed class AlignmentArranger : PathSegment2
{
    public AlignmentArranger(NodeBase owner, ShapeOptions options, IResourceItem marker, byte level) : base(owner, options, marker, level, ElementFlags2.None, false)
    {
        // Apply checks for stored bounds and returns early, so a frame that has not been arranged
        // is never drawn.
        SetCachedBounds(null); //变量清空
    }

    /// <summary>
    /// The marker's style must be a RenderState; the cast throws InvalidCastException for any other
    /// style type.
    /// </summary>
    public RenderState GetExtent()
    {
        return (RenderState)Marker.GetStyle();
    }

    /// <summary>
    /// True for every target except Inline and AboveLine; only these frames are clamped to the
    /// limits and recorded in the D map.
    /// </summary>
    public bool IsSelectable()
    {
        return GetExtent().Target() != PathOp.Inline && GetExtent().Target() != PathOp.AboveLine;
    }

    public override ArrangeResult GetKind(ArrangeContext arrangeContext)
    {
        bool isSelectable = IsSelectable();
        ContentGrid cached = null;
        // Deferred is returned only when D already holds an entry for this marker whose Header is
        // Pending; when TryGetValue succeeds, cached keeps that entry for the reuse and comparison
        // steps below.
        if (isSelectable && arrangeContext.D != null && arrangeContext.D.TryGetValue((Enumerable2)Marker, out cached) && cached.Header == ElementKind4.Pending)
        {
            return ArrangeResult.Deferred;
        }

        // This node first takes the X of the NextSameOwner extent with zero size, before the
        // frame's own position is worked out.
        Bounds previous = NextSameOwner().GetExtent();

        ((BaseNode)this).SetExtent(new Bounds(previous.X(), 0, 0, 0));

        // 检查LayoutState和LayoutCache：
        if (cached != null && !arrangeContext.D.ilj())
        {
            // A cached entry is reused whenever D.ilj() returns false: its Primary bounds become
            // this frame's bounds and no measuring is done.
            SetCachedBounds(cached.Primary);
            return ArrangeResult.Complete;
        }

        RenderState state = (RenderState)Marker.GetStyle();

        LayoutEngine engine = new LayoutEngine();
        // The engine lays out the marker with a state built from the context fields and an
        // identity matrix; kgi returns the content box, whose X and Y can be nonzero, so the
        // offsets below subtract content.X() and content.Y().
        engine.Z(Marker, new ParserState { context = arrangeContext.bhy, style = arrangeContext.u, cursor = arrangeContext.U, metrics = arrangeContext.C, pen = arrangeContext.t }, new AffineMatrix2());
        Bounds content = engine.kgi();

        double x = 0;
        double y = 0;

        Measurement horizontal = state.Source();
        Bounds reference = new Bounds();
        switch (horizontal.GetSource())
        {
            case DataSource2.Character:
                // The anchor is the nearest previous node with GetLength true that is neither
                // another arranger nor HasEnumFlagTwo; with no match the frame anchors to itself.
                ShapeElement anchor = EnumeratePreviousValued(false).Cast<ShapeElement>().FirstOrDefault(n => ((BaseNode)n).GetLength() && !(n is AlignmentArranger) && !n.HasEnumFlagTwo()) ?? this;

                Bounds anchorBounds = anchor.GetExtentWhere(n => n is DrawingElement);

                // With HasByteFlagOne the reference starts at the anchor's right edge: an anchor
                // at X 100 and width 20 gives reference X 120.
                if (anchor != this && anchor.HasByteFlagOne())
                {
                    anchorBounds = new Bounds(anchorBounds.X() + anchorBounds.Width(), 0, 0, 0);
                }

                // Only X is kept and the width is zero, so Center and Inner alignment are measured
                // from a single point.
                reference = new Bounds(anchorBounds.X(), 0, 0, 0);

                break;
            case DataSource2.Column:
                // First throws InvalidOperationException when no previous SelectorMatcher exists.
                reference = EnumeratePreviousItems(false).First(n => n is SelectorMatcher).GetExtentWhere(n => n is DrawingElement);

                break;
            case DataSource2.Page:// Get page
                // With an area b the page comes from b.ksp(); without one, from U.hoz().
                if (arrangeContext.b != null)
                {
                    reference = arrangeContext.b.ksp().GetExtentWhere(n => n is DrawingElement);
                }
                else
                {
                    reference = arrangeContext.U.hoz();
                }
                break;

            case DataSource2.LeftMargin:
            case DataSource2.InsideMargin:
                if (arrangeContext.b != null)
                {
                    Bounds area = arrangeContext.b.GetExtentWhere(n => n is DrawingElement);

                    Margins margins = ((BaseNode)arrangeContext.b).GetDefaultValue();

                    // The left margin band starts at the area's X and is margins.Z() wide.
                    reference = new Bounds(area.X(), 0, margins.Z(), 0);
                }
                else
                {
                    Margins margins = ((BaseNode)arrangeContext.U).GetDefaultValue();

                    // Without an area the band starts at 0.
                    reference = new Bounds(0, 0, margins.Z(), 0);
                }
                break;

            case DataSource2.RightMargin:// Right page inner margin
            case DataSource2.OutsideMargin:
                if (arrangeContext.b != null)
                {
                    Bounds area = arrangeContext.b.GetExtentWhere(n => n is DrawingElement);
                    Margins margins = ((BaseNode)arrangeContext.b).GetDefaultValue();

                    // The right band ends at the area's right edge and is margins.u() wide: a
                    // right edge of 600 and u of 50 give X 550 and width 50.
                    reference = new Bounds(area.Right() - margins.u(), 0, margins.u(), 0);
                }
                else
                {
                    Bounds page = arrangeContext.U.hoz();

                    Margins margins = ((BaseNode)arrangeContext.U).GetDefaultValue();

                    reference = new Bounds(page.Right() - margins.u(), 0, margins.u(), 0);
                }
                break;

            case DataSource2.PageArea:// bbox
                if (arrangeContext.b != null)
                {
                    reference = arrangeContext.b.ksp().GetExtentWhere(n => n is DrawingElement);
                }
                else
                {
                    reference = ((BaseNode)arrangeContext.U).GetExtent();
                }
                break;
        }

        // Outer aligns left edges, Center centres, Inner aligns right edges, and any other unit
        // uses the measurement's value as an offset.
        FillKind horizontalAlignment = horizontal.GetUnit();

        switch (horizontalAlignment)
        {
            case FillKind.Outer:
                x = reference.X() - content.X();
                break;

            case FillKind.Center:
                // A reference at X 50 and width 200, with content at X 0 and width 100, gives x =
                // 50 + (200 - 100) / 2 - 0 = 100.
                x = reference.X() + (reference.Width() - content.Width()) / 2 - content.X();
                break;

            case FillKind.Inner:
                x = reference.X() + reference.Width() - content.Width() - content.X();
                break;

            default:
                // A plain offset is added to the reference X without subtracting content.X().
                x = reference.X() + horizontal.GetValue();
                break;
        }

        EndPoint vertical = state.Owner();
        Bounds verticalReference = new Bounds();

        switch (vertical.GetLayer())
        {
            case ArrowKind2.Text:
                // Text uses a zero-height reference at the top of the owner's drawing extent.
                Bounds ownerBounds = GetOwner().GetExtentWhere(n => n is DrawingElement);

                verticalReference = new Bounds(0, ownerBounds.Y(), 0, 0);

                break;
            case ArrowKind2.Bounds:
                // First throws InvalidOperationException when no previous BoxNode exists.
                var boxBounds = EnumeratePreviousItems(false).First(n => n is BoxNode).GetExtentWhere(n => n is DrawingElement);

                verticalReference = new Bounds(0, boxBounds.Y(), 0, 0);
                break;

            case ArrowKind2.Page:
                if (arrangeContext.b != null)
                {
                    verticalReference = arrangeContext.b.ksp().GetExtentWhere(n => n is DrawingElement);
                }
                else
                {
                    verticalReference = arrangeContext.U.hoz();
                }
                break;

            case ArrowKind2.Bottom:
            case ArrowKind2.OuterBottom:
                if (arrangeContext.b != null)
                {
                    var area = arrangeContext.b.GetExtentWhere(n => n is DrawingElement);

                    Margins margins = ((BaseNode)arrangeContext.b).GetDefaultValue();

                    // Bottom and OuterBottom use a band that starts at the area's Y and is
                    // margins.C() high.
                    verticalReference = new Bounds(0, area.Y(), 0, margins.C());
                }
                else
                {
                    Margins margins = ((BaseNode)arrangeContext.U).GetDefaultValue();

                    verticalReference = new Bounds(0, 0, 0, margins.C());
                }
                break;

            case ArrowKind2.Top:
            case ArrowKind2.OuterTop:
                if (arrangeContext.b != null)
                {
                    var area = arrangeContext.b.GetExtentWhere(n => n is DrawingElement);

                    Margins margins = ((BaseNode)arrangeContext.b).GetDefaultValue();

                    // Top and OuterTop use a band that ends at the area's bottom: a bottom of 800
                    // and y of 72 give a band from 728, 72 high.
                    verticalReference = new Bounds(0, area.Bottom() - margins.y(), 0, margins.y());
                }
                else
                {
                    var page = ((BaseNode)arrangeContext.U).GetExtent();

                    Margins margins = ((BaseNode)arrangeContext.U).GetDefaultValue();

                    // Without an area, the band is measured from the page height, so the page is
                    // taken to start at 0.
                    verticalReference = new Bounds(0, page.Height() - margins.y(), 0, margins.y());
                }
                break;

            case ArrowKind2.Footer:
                if (arrangeContext.b != null)
                {
                    verticalReference = arrangeContext.b.ksp().GetExtentWhere(n => n is DrawingElement);
                }
                else
                {
                    verticalReference = ((BaseNode)arrangeContext.U).GetExtent();
                }
                break;
        }

        // Outer and InnerLeft align top edges, Center centres, Inner and InnerRight align bottom
        // edges, and anything else is an offset from the reference Y.
        CapKind verticalAlignment = vertical.GetCategory();

        switch (verticalAlignment)
        {
            case CapKind.Outer:
            case CapKind.InnerLeft:
                y = verticalReference.Y() - content.Y();
                break;

            case CapKind.Center:
                y = verticalReference.Y() + (verticalReference.Height() - content.Height()) / 2 - content.Y();
                break;

            case CapKind.Inner:
            case CapKind.InnerRight:
                // A reference at Y 700 and height 100, with content at Y 0 and height 40, gives y
                // = 700 + 100 - 40 = 760.
                y = verticalReference.Y() + verticalReference.Height() - content.Height() - content.Y();
                break;

            default:
                y = verticalReference.Y() + vertical.GetValue();
                break;
        }

        if (isSelectable)
        {
            if (arrangeContext.b != null || arrangeContext.U != null)
            {
                // The limits are the area's drawing extent, or the page's extent when there is no
                // area. The right check runs first and the left check second, so content wider
                // than the limits ends up aligned to the left edge.
                Bounds limits = arrangeContext.b != null ? arrangeContext.b.GetExtentWhere(n => n is DrawingElement) : ((BaseNode)arrangeContext.U).GetExtent();

                // does it overflow to the right
                if ((x + content.X() + content.Width()) > limits.Right())
                {
                    // Limits from 0 to 500 and content 100 wide at x 450 give a right edge of 550,
                    // so x becomes 400.
                    x = limits.Right() - content.Width() - content.X();
                }

                // does it overflow to the left
                if ((x + content.X()) < limits.X())
                {
                    x = limits.X() - content.X();
                }

                // Vertically, only the top edge is moved back inside the limits.
                if ((y + content.Y()) < limits.Y())
                {
                    y = limits.Y() - content.Y();
                }
            }
        }

        // The stored box uses the aligned origin and the content size; Apply moves the drawing by
        // this X and Y.
        SetCachedBounds(new Bounds(x, y, content.Width(), content.Height()));

        if (isSelectable)
        {
            if (arrangeContext.D != null)
            {
                if (cached != null)
                {
                    // This is reached only for a cached entry that D.ilj() marked for recomputing:
                    // identical bounds give Complete, and any move gives Changed.
                    if (cached.Primary == base.GetExtent())
                    {
                        return ArrangeResult.Complete;
                    }

                    return ArrangeResult.Changed;
                }

                // Primary holds the stored frame box, and Secondary holds the content box in final
                // page coordinates.
                ContentGrid entry = new ContentGrid
                {
                    Primary = base.GetExtent().Value,
                    Secondary = new Bounds(x + content.X(), y + content.Y(), content.Width(), content.Height())
                };
                if (state.Target() == PathOp.TextEndPosition ||
                        state.Target() == PathOp.TextStartPosition)
                {
                    // For text start and end targets, the engine's output at offset (x, y) is also
                    // kept in Rows.
                    entry.Rows = engine.Z(new AffineMatrix2(x, y));
                }

                arrangeContext.D.Add((Enumerable2)Marker, entry);
                // A first-time placement always reports Changed after it is recorded.
                return ArrangeResult.Changed;
            }
        }


        return ArrangeResult.Complete;
    }


    /// <summary>
    /// Lays out and applies this element.
    /// </summary>
    /// <param name="renderer">The graphics context used to apply this element.</param>
    /// <param name="state">The graphics state used to apply this element.</param>
    /// <param name="offset">The offset at which this element should be positioned.</param>
    public override void Apply(IAudioRenderer renderer, ParserState state, AffineMatrix2 offset)
    {
        if (!base.GetExtent().HasValue)
        {
            return;
        }

        // The state is cloned before locking so that the caller's state stays unlocked.
        state = state.Clone();
        state.isLocked = true;

        offset = offset.jah();
        // The drawing is moved by the bounds that GetKind stored.
        offset.Z(base.GetExtent().Value.X(), base.GetExtent().Value.Y());

        Marker.RenderInternal(renderer, state, Marker.GetStyle().ihb(), offset);
    }
}
