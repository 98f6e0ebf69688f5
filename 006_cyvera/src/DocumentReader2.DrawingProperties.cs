/*
 * Turns drawing-related XML into the reader's object model. ParseSymbol walks one drawing element
 * and gathers placement, wrapping, size and description data into a RenderState, then attaches it
 * to the resource item built by CreateDrawingObject. The color helpers look up keyed colors in
 * colorsByKind and adjust their lightness or alpha. ComputeEffectiveColor combines the
 * ReadStrokeColor and ReadFillColor results using a percentage pattern. ReadOutlineStyle feeds
 * ParseFlags, which applies one border per recognised child, while ParseContainer routes a
 * container's children to ReadPageSetup, ParseItems, ReadFillProperties, ReadElement and
 * ReadElements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

internal sealed partial class DocumentReader2 : IStreamReader
{
    /// <summary>
    /// Returns null when element has no child element or when no resource item is created from the
    /// content. Otherwise it returns the item with its size, a RenderState or ShapeBlankElement,
    /// and any description attached.
    /// </summary>
    private IResourceItem ParseSymbol(XElement element)
    {
        // Only the first child element is treated as the frame; the walk below visits that frame's
        // own child nodes.
        XElement frame = element.Elements().FirstOrDefault();
        if (frame == null)
        {
            return null;
        }

        // state stays null unless the frame's local name matches the first decoded name. Every
        // later branch that writes placement or wrapping checks for null, so for other frame kinds
        // only size, description and the item itself are read.
        RenderState state = null;
        bool useSimplePosition = false;
        if (frame.Name.LocalName == ResourceStringDecoder.GetString(508098541))
        {
            // The RenderState starts from default Measurement, EndPoint and ColorRange values;
            // placement is filled in during the walk and Context only after it.
            state = new RenderState(default(Measurement), default(EndPoint), default(ColorRange));
            state.SetVisible(XmlValueReader.b<bool>(frame, ResourceStringDecoder.GetString(508098220)));
            // This layering choice is only a starting value: any wrap element met later in the
            // walk calls SetTarget again and overrides it, so the last wrap-style element
            // processed wins.
            if (XmlValueReader.b<bool>(frame, ResourceStringDecoder.GetString(508098239)))
            {
                state.SetTarget(PathOp.BehindText);
            }
            else
            {
                state.SetTarget(PathOp.InFrontOfText);
            }

            state.SetEnabled(XmlValueReader.b<bool>(frame, ResourceStringDecoder.GetString(508098191)));
            state.SetDepth(XmlValueReader.b<int>(frame, ResourceStringDecoder.GetString(508096866)));
            // The same decoded name is later compared against child local names, and that child's
            // coordinates are applied only when this flag read true.
            useSimplePosition = XmlValueReader.b<bool>(frame, ResourceStringDecoder.GetString(508096887));
            // Each distance is read as a long, cast to int and then to double, and passed to
            // UnitConverter.Z with LengthUnit.Emu. They reach SetLayoutB in left, top, right,
            // bottom order, which differs from the order they are read in.
            double bottomDistance = UnitConverter.Z((double)(int)XmlValueReader.b<long>(frame, ResourceStringDecoder.GetString(508096839)), LengthUnit.Emu);
            double leftDistance = UnitConverter.Z((double)(int)XmlValueReader.b<long>(frame, ResourceStringDecoder.GetString(508096851)), LengthUnit.Emu);
            double rightDistance = UnitConverter.Z((double)(int)XmlValueReader.b<long>(frame, ResourceStringDecoder.GetString(508096863)), LengthUnit.Emu);
            double topDistance = UnitConverter.Z((double)(int)XmlValueReader.b<long>(frame, ResourceStringDecoder.GetString(508096811)), LengthUnit.Emu);
            state.SetLayoutB(new Margins(leftDistance, topDistance, rightDistance, bottomDistance));
        }

        // item, size and description are filled in during the walk. size starts at (0, 0), so a
        // frame with no extent element still gives the aspect adjustment below a ColorRange to
        // work on.
        IResourceItem item = null;
        ColorRange size = new ColorRange(0d, 0d);
        string description = null;
        // The walk is iterative: node moves along siblings, and parents holds each element whose
        // next sibling should resume once a selected option's children run out. Only the option
        // chosen inside the branching element at the bottom of the loop is descended into; other
        // elements are handled whole, without visiting their children.
        XNode node = frame.FirstNode;
        Stack<XNode> parents = new Stack<XNode>();
        while (true)
        {
            // At the end of a sibling list the walk either stops, when no parent is pending, or
            // resumes with the next sibling of the element it descended into.
            if (node == null)
            {
                if (parents.Count == 0)
                {
                    break;
                }

                node = parents.Pop().NextNode;
                continue;
            }

            // Text, comments and other non-element nodes are skipped.
            XElement child = node as XElement;
            if (child == null)
            {
                node = node.NextNode;
                continue;
            }

            // Children are dispatched by namespace first. XmlNamespaces.D elements feed placement,
            // size, wrap and description data, XmlNamespaces.k elements feed the item, and
            // anything else is checked against the branching element's name.
            if (child.Name.Namespace.Equals(XmlNamespaces.D))
            {
                string localName = child.Name.LocalName;
                if (localName == ResourceStringDecoder.GetString(508096887))
                {
                    // Both axes are set together from the two coordinate values, each passed
                    // through UnitConverter.Z with LengthUnit.Emu, relative to DataSource2.Column
                    // and ArrowKind2.Paragraph. A horizontal or vertical element met later
                    // replaces these through its own SetSource or SetOwner call.
                    if (state != null && useSimplePosition)
                    {
                        double x = UnitConverter.Z((double)XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508256986)), LengthUnit.Emu);
                        Measurement horizontal = new Measurement(x, LengthUnit.Point, DataSource2.Column);
                        double y = UnitConverter.Z((double)XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508091407)), LengthUnit.Emu);
                        EndPoint vertical = new EndPoint(y, LengthUnit.Point, ArrowKind2.Paragraph);
                        state.SetSource(horizontal);
                        state.SetOwner(vertical);
                    }
                }
                else if (localName == ResourceStringDecoder.GetString(508096823))
                {
                    if (state != null)
                    {
                        // relativeFrom falls back to DataSource2.Column when the value is missing.
                        // Only the first child element is inspected: one local name gives an
                        // alignment, the other an offset, and any other first child, or none,
                        // leaves offset at 0.
                        DataSource2 relativeFrom = XmlValueReader.b<DataSource2?>(child, ResourceStringDecoder.GetString(508096613)).GetValueOrDefault(DataSource2.Column);
                        FillKind? alignment = null;
                        double offset = 0d;
                        XElement first = child.Elements().FirstOrDefault();
                        if (first != null)
                        {
                            if (first.Name.LocalName == ResourceStringDecoder.GetString(508173289))
                            {
                                alignment = XmlValueReader.C<FillKind?>(first.Value);
                            }
                            else if (first.Name.LocalName == ResourceStringDecoder.GetString(508096632))
                            {
                                offset = UnitConverter.Z((double)XmlValueReader.C<int>(child.Value), LengthUnit.Emu);
                            }
                        }

                        // An alignment, when present, takes precedence over the offset. With no
                        // child elements at all, SetSource is still called, with offset 0 in
                        // points relative to relativeFrom.
                        if (alignment.HasValue)
                        {
                            state.SetSource(new Measurement(alignment.GetValueOrDefault(), relativeFrom));
                        }
                        else
                        {
                            state.SetSource(new Measurement(offset, LengthUnit.Point, relativeFrom));
                        }
                    }
                }
                else if (localName == ResourceStringDecoder.GetString(508096775))
                {
                    if (state != null)
                    {
                        // Mirrors the horizontal branch for the vertical axis: CapKind alignments,
                        // ArrowKind2.Paragraph as the default reference, and SetOwner in place of
                        // SetSource.
                        ArrowKind2 relativeFrom = XmlValueReader.b<ArrowKind2?>(child, ResourceStringDecoder.GetString(508096613)).GetValueOrDefault(ArrowKind2.Paragraph);
                        CapKind? alignment = null;
                        double offset = 0d;
                        XElement first = child.Elements().FirstOrDefault();
                        if (first != null)
                        {
                            if (first.Name.LocalName == ResourceStringDecoder.GetString(508173289))
                            {
                                alignment = XmlValueReader.C<CapKind?>(first.Value);
                            }
                            else if (first.Name.LocalName == ResourceStringDecoder.GetString(508096632))
                            {
                                offset = UnitConverter.Z((double)XmlValueReader.C<int>(child.Value), LengthUnit.Emu);
                            }
                        }

                        if (alignment.HasValue)
                        {
                            state.SetOwner(new EndPoint(alignment.GetValueOrDefault(), relativeFrom));
                        }
                        else
                        {
                            state.SetOwner(new EndPoint(offset, LengthUnit.Point, relativeFrom));
                        }
                    }
                }
                else if (localName == ResourceStringDecoder.GetString(508096791))
                {
                    if (state != null)
                    {
                        // Sets the wrap target and a mode that falls back to Alignment's default
                        // when absent. Path rules are set only when a polygon element is found.
                        state.SetTarget(PathOp.Tight);
                        state.SetMode(XmlValueReader.b<Alignment?>(child, ResourceStringDecoder.GetString(508096596)).GetValueOrDefault());
                        // The polygon is first looked up by local name in the XmlNamespaces.D
                        // namespace. If that fails, the first direct child satisfying
                        // Predicates.Instance.IsBookmarkElement is used.
                        XElement polygon = XmlExtensions.FirstElementByLocalName(child, XName.Get(ResourceStringDecoder.GetString(508084994), XmlNamespaces.D.NamespaceName));
                        if (polygon == null)
                        {
                            polygon = child.Elements().FirstOrDefault(Predicates.Instance.IsBookmarkElement);
                        }

                        if (polygon != null)
                        {
                            state.SetRules(ParsePath(polygon));
                        }
                    }
                }
                else if (localName == ResourceStringDecoder.GetString(508096999))
                {
                    // The extent is read whether or not state exists, because it also sizes the
                    // ShapeBlankElement used when there is no RenderState. A later matching
                    // element overwrites an earlier one.
                    double width = UnitConverter.Z((double)XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508097677)), LengthUnit.Emu);
                    double height = UnitConverter.Z((double)XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508188081)), LengthUnit.Emu);
                    size = new ColorRange(width, height);
                }
                else if (localName == ResourceStringDecoder.GetString(508097012))
                {
                    if (state != null)
                    {
                        // These four edges are read in left, top, right, bottom order and stored
                        // with SetLayoutA, separately from the SetLayoutB distances read from the
                        // frame.
                        double left = UnitConverter.Z((double)XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508091546)), LengthUnit.Emu);
                        double top = UnitConverter.Z((double)XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508277652)), LengthUnit.Emu);
                        double right = UnitConverter.Z((double)XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508039493)), LengthUnit.Emu);
                        double bottom = UnitConverter.Z((double)XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508180416)), LengthUnit.Emu);
                        state.SetLayoutA(new Margins(left, top, right, bottom));
                    }
                }
                else if (localName == ResourceStringDecoder.GetString(508096967))
                {
                    // description is applied to the item only if it is non-null after the walk. A
                    // later matching element replaces any earlier value.
                    description = XmlValueReader.b<string>(child, ResourceStringDecoder.GetString(508096584));
                }
                else if (localName == ResourceStringDecoder.GetString(508096979))
                {
                    // Like the tight branch, this sets a PathOp target and a mode, but no polygon
                    // rules are read.
                    if (state != null)
                    {
                        state.SetTarget(PathOp.Square);
                        state.SetMode(XmlValueReader.b<Alignment?>(child, ResourceStringDecoder.GetString(508096596)).GetValueOrDefault());
                    }
                }
                else if (localName == ResourceStringDecoder.GetString(508096932))
                {
                    if (state != null)
                    {
                        state.SetTarget(PathOp.Through);
                        state.SetMode(XmlValueReader.b<Alignment?>(child, ResourceStringDecoder.GetString(508096596)).GetValueOrDefault());
                    }
                }
                else if (localName == ResourceStringDecoder.GetString(508096950))
                {
                    if (state != null)
                    {
                        state.SetTarget(PathOp.TopAndBottom);
                        state.SetMode(XmlValueReader.b<Alignment?>(child, ResourceStringDecoder.GetString(508096596)).GetValueOrDefault());
                    }
                }
                else if (localName == ResourceStringDecoder.GetString(508096909))
                {
                    if (state != null)
                    {
                        // Only when FirstElementByLocalName finds the named element in the
                        // XmlNamespaces.k namespace is SetActive called, using a flag read from
                        // that element.
                        XElement locks = XmlExtensions.FirstElementByLocalName(child, XName.Get(ResourceStringDecoder.GetString(508096547), XmlNamespaces.k.NamespaceName));
                        if (locks != null)
                        {
                            state.SetActive(XmlValueReader.b<bool>(locks, ResourceStringDecoder.GetString(508096571)));
                        }
                    }
                }
            }
            else if (child.Name.Namespace.Equals(XmlNamespaces.k))
            {
                // Only the first k-namespace element that yields an item is used; once item is
                // set, later ones are ignored. If the expected data child or its first element is
                // missing, item stays null and the next such element gets a chance.
                if (item == null)
                {
                    XElement data = child.Elements(XName.Get(ResourceStringDecoder.GetString(508096528), XmlNamespaces.k.NamespaceName)).FirstOrDefault();
                    if (data != null)
                    {
                        XElement content = data.Elements().FirstOrDefault();
                        if (content != null)
                        {
                            item = CreateDrawingObject(content);
                        }
                    }
                }
            }
            else if (child.Name.LocalName == ResourceStringDecoder.GetString(508086817))
            {
                // Options are scanned in document order and the first acceptable one wins. An
                // option of the first kind is accepted only when its requirement string is
                // non-empty and is a key of XmlNamespaces.Q. The fallback kind is accepted as soon
                // as it is reached, so a fallback placed before a matching option is chosen
                // instead.
                XElement selected = null;
                foreach (XElement option in child.Elements())
                {
                    if (option.Name.LocalName == ResourceStringDecoder.GetString(508086840))
                    {
                        string requirement = XmlValueReader.b<string>(option, ResourceStringDecoder.GetString(508086789));
                        if (string.IsNullOrEmpty(requirement) || !XmlNamespaces.Q.ContainsKey(requirement))
                        {
                            continue;
                        }

                        selected = option;
                        break;
                    }

                    if (option.Name.LocalName == ResourceStringDecoder.GetString(508086804))
                    {
                        selected = option;
                        break;
                    }
                }

                // Pushing child makes the walk continue with child's next sibling once the
                // selected option's nodes are used up. With no option selected, the element is
                // passed over like any other.
                if (selected != null)
                {
                    parents.Push(child);
                    node = selected.FirstNode;
                    continue;
                }
            }

            // Handled elements end here, so their own children are never visited.
            node = node.NextNode;
        }

        if (item != null)
        {
            // The read size is rescaled using the ratio in item.jza().Context. For example, size
            // (100, 200) with natural (50, 80) takes the first branch and becomes (100*80/50, 100)
            // = (160, 100). Size (200, 100) with the same natural value takes the second branch
            // and becomes (100, 100*50/80) = (100, 62.5).
            ColorRange natural = item.jza().Context;
            // Each branch checks the divisor it uses, so a zero in the natural value leaves size
            // as read instead of dividing by zero.
            if (size.Z() < size.u())
            {
                if (natural.Z() != 0.0)
                {
                    size = new ColorRange(size.Z() * natural.u() / natural.Z(), size.Z());
                }
            }
            else if (natural.u() != 0.0)
            {
                size = new ColorRange(size.u(), size.u() * natural.Z() / natural.u());
            }

            // With a RenderState, the final size becomes its Context before it is handed to
            // item.Z. Without one, only the size reaches the item, wrapped in a ShapeBlankElement.
            if (state != null)
            {
                state.Context = size;
                item.Z(state);
            }
            else
            {
                item.Z(new ShapeBlankElement(size));
            }

            if (description != null)
            {
                item.Z(description);
            }

            return item;
        }

        // Returning null here discards any RenderState built from the frame.
        return null;
    }

    /// <summary>
    /// Looks up a ColorKey in the XmlNamespaces.eto namespace and maps it through colorsByKind,
    /// returning null when the key is missing or not in the map. The found color is then darkened
    /// and then lightened, in that order, each only when its value is non-empty. Each factor is
    /// XmlValueReader.kmy of the value divided by 255.
    /// </summary>
    private ArgbColor? ReadFillColor(XElement element)
    {
        ColorKey? key = XmlValueReader.U<ColorKey?>(element, XmlNamespaces.eto, ResourceStringDecoder.GetString(508096738));
        ArgbColor color;
        if (key.HasValue && colorsByKind.TryGetValue(key.Value, out color))
        {
            string darken = XmlValueReader.U<string>(element, XmlNamespaces.eto, ResourceStringDecoder.GetString(508096755));
            if (!string.IsNullOrEmpty(darken))
            {
                // Darkening scales lightness directly: if kmy returns 128 the factor is about
                // 0.502, so a lightness of 0.8 drops to about 0.40.
                double factor = XmlValueReader.kmy(darken) / 255.0;
                ColorMath.Z(color, out var hue, out var saturation, out var lightness);
                lightness *= factor;
                color = ColorMath.lad(hue, saturation, lightness);
            }

            string lighten = XmlValueReader.U<string>(element, XmlNamespaces.eto, ResourceStringDecoder.GetString(508096708));
            if (!string.IsNullOrEmpty(lighten))
            {
                double factor2 = XmlValueReader.kmy(lighten) / 255.0;
                ColorMath.Z(color, out var hue2, out var saturation2, out var lightness2);
                // Lightening moves lightness toward 1. With a factor of 0.4, a lightness of 0.5
                // becomes 0.5*0.4 + 0.6 = 0.8, and a factor of 1 leaves it unchanged.
                lightness2 = lightness2 * factor2 + (1.0 - factor2);
                color = ColorMath.lad(hue2, saturation2, lightness2);
            }

            return color;
        }

        return null;
    }

    /// <summary>
    /// Same steps as ReadFillColor, using a different set of decoded names for the key and the two
    /// adjustment values. ComputeEffectiveColor stores its result in the variable named fill.
    /// </summary>
    private ArgbColor? ReadStrokeColor(XElement element)
    {
        ColorKey? key = XmlValueReader.U<ColorKey?>(element, XmlNamespaces.eto, ResourceStringDecoder.GetString(508096724));
        ArgbColor color;
        if (key.HasValue && colorsByKind.TryGetValue(key.Value, out color))
        {
            string darken = XmlValueReader.U<string>(element, XmlNamespaces.eto, ResourceStringDecoder.GetString(508096676));
            if (!string.IsNullOrEmpty(darken))
            {
                double factor = XmlValueReader.kmy(darken) / 255.0;
                ColorMath.Z(color, out var hue, out var saturation, out var lightness);
                lightness *= factor;
                color = ColorMath.lad(hue, saturation, lightness);
            }

            string lighten = XmlValueReader.U<string>(element, XmlNamespaces.eto, ResourceStringDecoder.GetString(508096697));
            if (!string.IsNullOrEmpty(lighten))
            {
                double factor2 = XmlValueReader.kmy(lighten) / 255.0;
                ColorMath.Z(color, out var hue2, out var saturation2, out var lightness2);
                lightness2 = lightness2 * factor2 + (1.0 - factor2);
                color = ColorMath.lad(hue2, saturation2, lightness2);
            }

            return color;
        }

        return null;
    }

    /// <summary>
    /// Builds a color from one of five element kinds, picked by local name, then applies modifier
    /// children in document order. A null element or an unknown kind returns ArgbColor.q without
    /// reading modifiers. invertAlpha only affects the alpha modifier.
    /// </summary>
    private ArgbColor ParseColor(XElement element, XNamespace ns, bool invertAlpha)
    {
        if (element == null)
        {
            return ArgbColor.q;
        }

        ArgbColor result = ArgbColor.q;
        string localName = element.Name.LocalName;
        if (localName == ResourceStringDecoder.GetString(508096653))
        {
            // Each channel is a proportion cast to int, multiplied by 255 and divided by 100. For
            // example, 50 gives 127.5, which the byte cast truncates to 127. A missing value falls
            // back to the default Proportion.
            byte red = (byte)(255 * (int)XmlValueReader.U<Proportion?>(element, ns, ResourceStringDecoder.GetString(508039493)).GetValueOrDefault() / 100d);
            byte green = (byte)(255 * (int)XmlValueReader.U<Proportion?>(element, ns, ResourceStringDecoder.GetString(508097364)).GetValueOrDefault() / 100d);
            byte blue = (byte)(255 * (int)XmlValueReader.U<Proportion?>(element, ns, ResourceStringDecoder.GetString(508180416)).GetValueOrDefault() / 100d);
            result = new ArgbColor(red, green, blue);
        }
        else if (localName == ResourceStringDecoder.GetString(508096668))
        {
            result = XmlValueReader.t<ArgbColor?>(element, ns).GetValueOrDefault(ArgbColor.q);
        }
        else if (localName == ResourceStringDecoder.GetString(508097386))
        {
            // The hue value is divided by 360 and the other two proportions by 100 before
            // ColorMath.lad builds the color; a hue of 180 becomes 0.5.
            double hue = XmlValueReader.U<double>(element, ns, ResourceStringDecoder.GetString(508186537)) / 360.0;
            double sat = (double)XmlValueReader.U<Proportion?>(element, ns, ResourceStringDecoder.GetString(508097372)).GetValueOrDefault() / 100.0;
            double lum = (double)XmlValueReader.U<Proportion?>(element, ns, ResourceStringDecoder.GetString(508097318)).GetValueOrDefault() / 100.0;
            result = ColorMath.lad(hue, sat, lum);
        }
        else if (localName == ResourceStringDecoder.GetString(508097399))
        {
            result = XmlValueReader.U<ArgbColor?>(element, ns, ResourceStringDecoder.GetString(508097328)).GetValueOrDefault(ArgbColor.q);
        }
        else if (localName == ResourceStringDecoder.GetString(508097348))
        {
            // A missing ColorKey falls back to its default value before the colorsByKind lookup.
            ColorKey key = XmlValueReader.t<ColorKey?>(element, ns).GetValueOrDefault();
            colorsByKind.TryGetValue(key, out result);
        }
        else
        {
            return ArgbColor.q;
        }

        // Modifiers are skipped entirely when result.kub() is true. Repeated modifiers compound,
        // since each one starts from the color produced by the one before.
        if (!result.kub())
        {
            foreach (XElement item in element.Elements())
            {
                string modifier = item.Name.LocalName;
                if (modifier == ResourceStringDecoder.GetString(508097342))
                {
                    double factor = (double)XmlValueReader.t<Proportion?>(item, ns).GetValueOrDefault() / 100.0;
                    ColorMath.Z(result, out var hue, out var saturation, out var lightness);
                    // This is the same blend toward 1 as ReadFillColor's lighten step, but the
                    // factor is a proportion over 100: 40 gives 0.4, turning a lightness of 0.5
                    // into 0.8.
                    lightness = lightness * factor + (1.0 - factor);
                    result = ColorMath.lad(hue, saturation, lightness);
                }
                else if (modifier == ResourceStringDecoder.GetString(508097289))
                {
                    // The new alpha byte replaces the old one, and result.u(), result.C() and
                    // result.y() are kept. For example, 25 gives 0.25, or 0.75 when invertAlpha is
                    // set, which becomes alpha 191.
                    double opacity = (double)XmlValueReader.t<Proportion?>(item, ns).GetValueOrDefault() / 100.0;
                    if (invertAlpha)
                    {
                        opacity = 1.0 - opacity;
                    }

                    result = new ArgbColor((byte)(255.0 * opacity), result.u(), result.C(), result.y());
                }
                else if (modifier == ResourceStringDecoder.GetString(508097301) || modifier == ResourceStringDecoder.GetString(508097505))
                {
                    // Both local names share this branch and multiply lightness by the proportion
                    // over 100, so 60 turns 0.5 into 0.3.
                    double factor2 = (double)XmlValueReader.t<Proportion?>(item, ns).GetValueOrDefault() / 100.0;
                    ColorMath.Z(result, out var hue2, out var saturation2, out var lightness2);
                    lightness2 *= factor2;
                    result = ColorMath.lad(hue2, saturation2, lightness2);
                }
                else if (modifier == ResourceStringDecoder.GetString(508097518))
                {
                    // Adds the proportion over 100 to lightness and caps the sum at 1.0. For
                    // example, 0.9 plus 30 would reach 1.2 and is clamped to 1.0.
                    double increase = (double)XmlValueReader.t<Proportion?>(item, ns).GetValueOrDefault() / 100.0;
                    ColorMath.Z(result, out var hue3, out var saturation3, out var lightness3);
                    lightness3 += increase;
                    if (lightness3 > 1.0)
                    {
                        lightness3 = 1.0;
                    }

                    result = ColorMath.lad(hue3, saturation3, lightness3);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Picks one color for an element from a ReadStrokeColor result, stored as fill, and a
    /// ReadFillColor result, stored as color. Each falls back to a directly read color and then to
    /// ArgbColor.q. If color.Value.kub() holds, fill is returned at once; otherwise a percentage
    /// pattern decides how the two are combined.
    /// </summary>
    private ArgbColor ComputeEffectiveColor(XElement element)
    {
        ArgbColor? fill = ReadStrokeColor(element);
        if (!fill.HasValue)
        {
            fill = XmlValueReader.U<ArgbColor?>(element, XmlNamespaces.eto, ResourceStringDecoder.GetString(508185775)).GetValueOrDefault(ArgbColor.q);
        }

        ArgbColor? color = ReadFillColor(element);
        if (!color.HasValue)
        {
            color = XmlValueReader.U<ArgbColor?>(element, XmlNamespaces.eto, ResourceStringDecoder.GetString(508186427)).GetValueOrDefault(ArgbColor.q);
        }

        if (color.Value.kub())
        {
            return fill.Value;
        }

        // The pattern is read from the element itself. A missing or empty pattern leaves percent
        // at 0, and one equal to the second decoded name means 100. One starting with the first
        // decoded prefix has its first three characters dropped and the rest parsed, and any other
        // pattern returns fill unchanged.
        string pattern = XmlValueReader.t<string>(element, XmlNamespaces.eto);
        int percent = 0;
        if (!string.IsNullOrEmpty(pattern))
        {
            if (pattern.StartsWith(ResourceStringDecoder.GetString(508090653)))
            {
                // int.TryParse leaves percent at 0 when the remainder is not a whole number.
                pattern = pattern.Substring(3);
                int.TryParse(pattern, out percent);
            }
            else if (pattern == ResourceStringDecoder.GetString(508184511))
            {
                percent = 100;
            }
            else
            {
                return fill.Value;
            }
        }

        // When fill.Value.kub() or kuc() holds, or fill equals ArgbColor.N, color is lightened
        // toward 1 by the percentage instead of being blended. Percent 25 turns a lightness of 0.4
        // into 0.4*0.25 + 0.75 = 0.85, and percent 0 always gives lightness 1.0.
        if (fill.Value.kub() || fill.Value.kuc() || fill.Value == ArgbColor.N)
        {
            // A color for which kuc() holds is swapped for ArgbColor.gmz before the lightness
            // step.
            if (color.Value.kuc())
            {
                color = ArgbColor.gmz;
            }

            double factor = percent / 100.0;
            ColorMath.Z(color.Value, out var hue, out var saturation, out var lightness);
            lightness = lightness * factor + (1.0 - factor);
            color = ColorMath.lad(hue, saturation, lightness);
            return color.Value;
        }

        // Outside that case, a color for which kuc() holds yields fill unchanged. Otherwise
        // ColorBlender.Z receives color, fill and the percentage as a 0-to-1 factor, for example
        // 0.25 for percent 25.
        if (color.Value.kuc())
        {
            return fill.Value;
        }

        return ColorBlender.Z(color.Value, fill.Value, percent / 100.0);
    }

    /// <summary>
    /// Reads the outline kind, color and two integers from the element and packs them into a
    /// Dimension. A missing kind becomes LineJoin2.None, and a missing color falls back to a
    /// directly read value and then ArgbColor.q.
    /// </summary>
    private Dimension ReadOutlineStyle(XElement element)
    {
        LineJoin2? kind = XmlValueReader.t<LineJoin2?>(element, XmlNamespaces.eto);
        ArgbColor? color = ReadFillColor(element);
        if (!color.HasValue)
        {
            color = XmlValueReader.U<ArgbColor?>(element, XmlNamespaces.eto, ResourceStringDecoder.GetString(508186427)).GetValueOrDefault(ArgbColor.q);
        }

        // Missing values count as 0. spacing is clamped to 0..31. width is clamped to 0..96 and
        // then divided by 8, so it ranges from 0 to 12: 12 gives 1.5, 200 gives 12 and -5 gives 0.
        double spacing = Math.Max(0, Math.Min(31, XmlValueReader.U<int?>(element, XmlNamespaces.eto, ResourceStringDecoder.GetString(508189577)).GetValueOrDefault(0)));
        double width = Math.Max(Math.Min(XmlValueReader.U<int?>(element, XmlNamespaces.eto, ResourceStringDecoder.GetString(508084361)).GetValueOrDefault(0), 96), 0) / 8.0;
        return new Dimension(kind.GetValueOrDefault(LineJoin2.None), color.Value, width, spacing);
    }

    /// <summary>
    /// Applies one border per recognised child, in document order, to borders, skipping
    /// unrecognised local names. Left, right and inside-horizontal each accept two alternative
    /// names. A repeated side is applied again, so the effect depends on what Apply does with it.
    /// </summary>
    private void ParseFlags(XElement element, BorderCollection borders)
    {
        foreach (XElement item in element.Elements())
        {
            string localName = item.Name.LocalName;
            BorderSides side;
            if (localName == ResourceStringDecoder.GetString(508188676) || localName == ResourceStringDecoder.GetString(508185817))
            {
                side = BorderSides.Left;
            }
            else if (localName == ResourceStringDecoder.GetString(508188629))
            {
                side = BorderSides.Top;
            }
            else if (localName == ResourceStringDecoder.GetString(508188687) || localName == ResourceStringDecoder.GetString(508185765))
            {
                side = BorderSides.Right;
            }
            else if (localName == ResourceStringDecoder.GetString(508184274))
            {
                side = BorderSides.Bottom;
            }
            else if (localName == ResourceStringDecoder.GetString(508097491) || localName == ResourceStringDecoder.GetString(508097441))
            {
                side = BorderSides.InsideHorizontal;
            }
            else if (localName == ResourceStringDecoder.GetString(508097455))
            {
                side = BorderSides.InsideVertical;
            }
            else if (localName == ResourceStringDecoder.GetString(508097531))
            {
                side = BorderSides.TopLeftToBottomRight;
            }
            else if (localName == ResourceStringDecoder.GetString(508097479))
            {
                side = BorderSides.TopRightToBottomLeft;
            }
            else
            {
                continue;
            }

            // The Dimension from ReadOutlineStyle is unpacked into its kind, unit, size and extent
            // for borders.Apply.
            Dimension border = ReadOutlineStyle(item);
            borders.Apply(side, border.GetKind(), border.GetUnit(), border.GetSize(), border.GetExtent());
        }
    }

    /// <summary>
    /// Adds a DoubleValue to collection for every element ElementsByLocalName finds under the
    /// decoded name in the eto namespace, in the order found. If none is found, the collection is
    /// left unchanged.
    /// </summary>
    private void ParseItems(XElement element, ElementCollection2 collection)
    {
        foreach (XElement item in XmlExtensions.ElementsByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508097469), XmlNamespaces.eto.NamespaceName)))
        {
            DoubleValue val = XmlValueReader.M<DoubleValue>(item, XmlNamespaces.eto);
            collection.Add(val);
        }
    }

    /// <summary>
    /// Routes each direct child of element, by local name, to the reader for the matching part of
    /// container. Children with other names are ignored, and a repeated name is processed again
    /// into the same target.
    /// </summary>
    private void ParseContainer(XElement element, ContainerShape container)
    {
        foreach (XElement item in element.Elements())
        {
            string localName = item.Name.LocalName;
            if (localName == ResourceStringDecoder.GetString(508087021))
            {
                ReadPageSetup(item, container.Z());
            }
            else if (localName == ResourceStringDecoder.GetString(508087011))
            {
                ParseItems(item, container.jpy());
            }
            else if (localName == ResourceStringDecoder.GetString(508086857))
            {
                // A fresh TextState collects the fill properties, and only its Styles are handed
                // to container.Z.
                TextState val = new TextState();
                ReadFillProperties(item, val);
                container.Z(val.Styles);
            }
            else if (localName == ResourceStringDecoder.GetString(508086977))
            {
                ReadElement(item, container.jqa());
            }
            else if (localName == ResourceStringDecoder.GetString(508086967))
            {
                ReadElements(item, container.jqb(), null);
            }
        }
    }

    /// <summary>
    /// Builds Margins whose four sides stay null unless a matching child has Handle equal to
    /// MeasureUnit.Dxa. In that case the side's Magnitude is used without conversion. Left and
    /// right accept two alternative local names, and a later match for the same side overwrites an
    /// earlier one.
    /// </summary>
    private Margins ReadMargins(XElement element)
    {
        double? left = null;
        double? top = null;
        double? right = null;
        double? bottom = null;
        foreach (XElement item in element.Elements())
        {
            string localName = item.Name.LocalName;
            if (localName == ResourceStringDecoder.GetString(508188676) || localName == ResourceStringDecoder.GetString(508185817))
            {
                WeightedHandle val = XmlValueReader.M<WeightedHandle>(item, XmlNamespaces.eto);
                if (val.Handle == MeasureUnit.Dxa)
                {
                    left = val.Magnitude;
                }
            }
            else if (localName == ResourceStringDecoder.GetString(508188629))
            {
                WeightedHandle val2 = XmlValueReader.M<WeightedHandle>(item, XmlNamespaces.eto);
                if (val2.Handle == MeasureUnit.Dxa)
                {
                    top = val2.Magnitude;
                }
            }
            else if (localName == ResourceStringDecoder.GetString(508188687) || localName == ResourceStringDecoder.GetString(508185765))
            {
                WeightedHandle val3 = XmlValueReader.M<WeightedHandle>(item, XmlNamespaces.eto);
                if (val3.Handle == MeasureUnit.Dxa)
                {
                    right = val3.Magnitude;
                }
            }
            else if (localName == ResourceStringDecoder.GetString(508184274))
            {
                WeightedHandle val4 = XmlValueReader.M<WeightedHandle>(item, XmlNamespaces.eto);
                if (val4.Handle == MeasureUnit.Dxa)
                {
                    bottom = val4.Magnitude;
                }
            }
        }

        // Sides never found, or given in another unit, reach the Margins constructor as null.
        return new Margins(left, top, right, bottom);
    }
}
