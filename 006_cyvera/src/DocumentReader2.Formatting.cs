/*
 * Copies formatting settings from the child elements of an XML node into cell, border, flag, point
 * and paragraph format objects. Each reader walks the node's direct children, tests each local
 * name against decoded resource strings in an if/else chain, and passes the converted value to a
 * setter on the target; a name with no match is skipped. Most integer lengths are divided by 20
 * and tagged LengthUnit.Pt. ReadBody also uses reader state: itemsByName for style lookups,
 * entries caching GroupLink objects by list id, and document for new field states and context
 * registration. ReadCommon runs ReadBody with no frame and no template and discards its outputs.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;

internal sealed partial class DocumentReader2 : IStreamReader
{
    /// <summary>
    /// Fills properties and, when paint is given, paint from the children of element. Only the
    /// first matching branch runs for each child, and a child whose value fails a check is skipped
    /// with continue, so it sets nothing.
    /// </summary>
    private void ReadElements(XElement element, CellProperties properties, PaintState paint)
    {
        foreach (XElement node in element.Elements())
        {
            string name = node.Name.LocalName;
            if (name == null)
            {
                continue;
            }

            // Every branch compares the local name with a decoded string, so elements are matched
            // by local name alone, whatever namespace they carry.
            if (name == ResourceStringDecoder.GetString(508097419))
            {
                properties.Z(XmlValueReader.t<Alignment5>(node, XmlNamespaces.eto));
            }
            else if (name == ResourceStringDecoder.GetString(508097428))
            {
                properties.Z(this.ComputeEffectiveColor(node));
            }
            else if (name == ResourceStringDecoder.GetString(508097438))
            {
                // The flag is true only when U yields BoolFlag.True. Any other result, including a
                // missing or unrecognised value, passes false.
                properties.Z(XmlValueReader.U<BoolFlag>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508172695)) == BoolFlag.True);
            }
            else if (name == ResourceStringDecoder.GetString(508097134))
            {
                this.ParseFlags(node, properties.kia());
            }
            else if (name == ResourceStringDecoder.GetString(508097104))
            {
                properties.u(XmlValueReader.t<int>(node, XmlNamespaces.eto));
            }
            else if (name == ResourceStringDecoder.GetString(508097066))
            {
                properties.Z(XmlValueReader.t<int>(node, XmlNamespaces.eto));
            }
            else if (name == ResourceStringDecoder.GetString(508097151))
            {
                properties.Z(this.ReadMargins(node));
            }
            else if (name == ResourceStringDecoder.GetString(508097028))
            {
                WeightedHandle cellSpacing = XmlValueReader.M<WeightedHandle>(node, XmlNamespaces.eto);
                // Only Dxa values are kept. A spacing in any other unit is dropped and the current
                // setting stays as it was.
                if (cellSpacing.Handle() != MeasureUnit.Dxa)
                {
                    continue;
                }

                // The magnitude is wrapped in double? here, while the indent branch below passes a
                // plain double. The two calls therefore pick different Z overloads.
                properties.Z(new double?(cellSpacing.Magnitude()));
            }
            else if (name == ResourceStringDecoder.GetString(508097049))
            {
                WeightedHandle indent = XmlValueReader.M<WeightedHandle>(node, XmlNamespaces.eto);
                // The same Dxa-only rule applies to this measurement. Values in other units are
                // ignored.
                if (indent.Handle() != MeasureUnit.Dxa)
                {
                    continue;
                }

                properties.Z(indent.Magnitude());
            }
            else if (name == ResourceStringDecoder.GetString(508097254))
            {
                // Positioning data goes only into paint, so when no paint state is supplied the
                // whole element is skipped.
                if (paint == null)
                {
                    continue;
                }

                int top = XmlValueReader.U<int>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508097243));
                int left = XmlValueReader.U<int>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508097198));
                int bottom = XmlValueReader.U<int>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508097152));
                int right = XmlValueReader.U<int>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508097172));
                // The four edge values are kept in their raw integer units and tagged
                // LengthUnit.Tw, not divided by 20 like the positions below.
                Margins margins = new Margins(top, left, bottom, right, LengthUnit.Tw);
                // A missing attribute defaults to LineStyleKind.Text and ArrowKind.Page. The casts
                // keep the underlying integer, so ArrowKind2 and DataSource2 must use the same
                // numbering as the source enums.
                ArrowKind2 horizontalAnchor = (ArrowKind2)XmlValueReader.U<LineStyleKind?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508099945)).GetValueOrDefault(LineStyleKind.Text);
                DataSource2 verticalAnchor = (DataSource2)XmlValueReader.U<ArrowKind?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508099962)).GetValueOrDefault(ArrowKind.Page);
                Measurement verticalPosition;
                EndPoint horizontalPosition;
                CapKind? horizontalSpec = XmlValueReader.U<CapKind?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508099915));
                // A named alignment takes precedence over a numeric offset. The numeric form is
                // read only when the CapKind attribute is absent.
                if (horizontalSpec.HasValue)
                {
                    horizontalPosition = new EndPoint(horizontalSpec.GetValueOrDefault(), horizontalAnchor);
                }
                else
                {
                    // The offset is divided by 20 and labelled points. For example, 1440 becomes
                    // 72 pt.
                    double x = XmlValueReader.U<int>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508099931)) / 20d;
                    horizontalPosition = new EndPoint(x, LengthUnit.Pt, horizontalAnchor);
                }

                // The vertical position follows the same rule: a FillKind value wins, and
                // otherwise the integer is divided by 20 into points.
                FillKind? verticalSpec = XmlValueReader.U<FillKind?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508099879));
                if (verticalSpec.HasValue)
                {
                    verticalPosition = new Measurement(verticalSpec.GetValueOrDefault(), verticalAnchor);
                }
                else
                {
                    double y = XmlValueReader.U<int>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508099895)) / 20d;
                    verticalPosition = new Measurement(y, LengthUnit.Pt, verticalAnchor);
                }

                // All three values are applied together only after every attribute has been read,
                // so paint never receives a partial position.
                paint.Settings(margins);
                paint.Feature(verticalPosition);
                paint.Spacing(horizontalPosition);
            }
            else if (name == ResourceStringDecoder.GetString(508097267))
            {
                properties.Z(XmlValueReader.M<WeightedHandle>(node, XmlNamespaces.eto));
            }
            else if (name == ResourceStringDecoder.GetString(508097278))
            {
                // The style id must be non-empty and already present in itemsByName, so styles
                // have to be loaded before this runs. An unknown id is ignored.
                string styleId = XmlValueReader.t<string>(node, XmlNamespaces.eto);
                if (string.IsNullOrEmpty(styleId) || !this.itemsByName.ContainsKey(styleId))
                {
                    continue;
                }

                DocumentComponent component = this.itemsByName[styleId];
                // Only components whose W8FgZ() is ComponentKey.Table are accepted. The as cast
                // gives null if the component is not an ObjectReference.
                if (component.W8FgZ() != ComponentKey.Table)
                {
                    continue;
                }

                properties.Z(component as ObjectReference);
            }
            else if (name == ResourceStringDecoder.GetString(508097229))
            {
                properties.Z(XmlValueReader.M<ChartItem>(node, XmlNamespaces.eto));
            }
        }
    }

    /// <summary>
    /// Reads border and merge settings. Most values go to the CellBorders object from
    /// state.Styles(), while the two merge values and the width are set on state itself.
    /// </summary>
    private void ReadFillProperties(XElement element, TextState state)
    {
        CellBorders borders = state.Styles();
        foreach (XElement node in element.Elements())
        {
            string name = node.Name.LocalName;
            if (name == null)
            {
                continue;
            }

            if (name == ResourceStringDecoder.GetString(508097428))
            {
                borders.SetWeight(this.ComputeEffectiveColor(node));
            }
            else if (name == ResourceStringDecoder.GetString(508099853))
            {
                this.ParseFlags(node, borders.GetBorders());
            }
            else if (name == ResourceStringDecoder.GetString(508099869))
            {
                // A missing value counts as true, so an element with no value turns this setting
                // on.
                borders.SetEnabled(XmlValueReader.t<bool?>(node, XmlNamespaces.eto).GetValueOrDefault(true));
            }
            else if (name == ResourceStringDecoder.GetString(508100077))
            {
                borders.SetColor(this.ReadMargins(node));
            }
            else if (name == ResourceStringDecoder.GetString(508099843))
            {
                borders.SetLineStyle(XmlValueReader.M<WeightedHandle>(node, XmlNamespaces.eto));
            }
            else if (name == ResourceStringDecoder.GetString(508100089))
            {
                // When the element has no readable value, BorderKind.Horizontal is used.
                borders.SetThickness(XmlValueReader.t<BorderKind?>(node, XmlNamespaces.eto).GetValueOrDefault(BorderKind.Horizontal));
            }
            else if (name == ResourceStringDecoder.GetString(508100045))
            {
                borders.SetPattern(XmlValueReader.t<Direction2>(node, XmlNamespaces.eto));
            }
            else if (name == ResourceStringDecoder.GetString(508100007))
            {
                // The value is negated before it is stored, so an element with no value, which
                // reads as true, gives SetVisible(false).
                borders.SetVisible(!XmlValueReader.t<bool?>(node, XmlNamespaces.eto).GetValueOrDefault(true));
            }
            else if (name == ResourceStringDecoder.GetString(508100058))
            {
                // A missing merge value defaults to ColorMode.Continue. The vertical merge goes to
                // state.Fill and the horizontal merge to state.Stroke below.
                ColorMode? verticalMerge = XmlValueReader.t<ColorMode?>(node, XmlNamespaces.eto);
                state.Fill(verticalMerge.GetValueOrDefault(ColorMode.Continue));
            }
            else if (name == ResourceStringDecoder.GetString(508100020))
            {
                ColorMode? horizontalMerge = XmlValueReader.t<ColorMode?>(node, XmlNamespaces.eto);
                state.Stroke(horizontalMerge.GetValueOrDefault(ColorMode.Continue));
            }
            else if (name == ResourceStringDecoder.GetString(508099969))
            {
                // The width defaults to 1 when no value is given.
                state.Width(XmlValueReader.t<int?>(node, XmlNamespaces.eto).GetValueOrDefault(1));
            }
        }
    }

    /// <summary>
    /// Walks every child without a null-name guard and applies each recognised name to flags. Every
    /// branch ends with continue, so at most one setter runs for each child.
    /// </summary>
    private void ReadFlags(XElement element, FlagSink flags)
    {
        foreach (XElement node in element.Elements())
        {
            string name = node.Name.LocalName;
            if (name == ResourceStringDecoder.GetString(508099984))
            {
                // The read value is negated, so a bare element, which defaults to true, sets
                // false.
                flags.Z(!XmlValueReader.t<bool?>(node, XmlNamespaces.eto).GetValueOrDefault(true));
                continue;
            }

            if (name == ResourceStringDecoder.GetString(508099680))
            {
                flags.Z(XmlValueReader.M<DoubleSink>(node, XmlNamespaces.eto));
                continue;
            }

            if (name == ResourceStringDecoder.GetString(508099695))
            {
                // Here the element's presence alone sets true; any value it carries is not read.
                flags.C(true);
                continue;
            }

            if (name == ResourceStringDecoder.GetString(508099711))
            {
                // Both integer entries default to 0 when the value is missing. They go to the
                // separate Z and u setters.
                flags.Z(XmlValueReader.t<int?>(node, XmlNamespaces.eto).GetValueOrDefault(0));
                continue;
            }

            if (name == ResourceStringDecoder.GetString(508099664))
            {
                flags.u(XmlValueReader.t<int?>(node, XmlNamespaces.eto).GetValueOrDefault(0));
                continue;
            }

            if (name == ResourceStringDecoder.GetString(508184047))
            {
                // A missing value counts as true, and unlike the first flag it is not negated.
                flags.u(XmlValueReader.t<bool?>(node, XmlNamespaces.eto).GetValueOrDefault(true));
            }
        }
    }

    /// <summary>
    /// Reads only the children whose name matches the decoded string in the eto namespace. Each
    /// child becomes a LayoutKey that is passed to target only if its size is within range.
    /// </summary>
    private void ReadPoints(XElement element, BorderSource target)
    {
        foreach (XElement node in XmlExtensions.ElementsByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508091054), XmlNamespaces.eto.NamespaceName)))
        {
            LayoutKey key = XmlValueReader.M<LayoutKey>(node, XmlNamespaces.eto);
            // A key is kept when Size() is from -1584.05 to 1584.05 inclusive. For example,
            // 1584.05 is kept and 1600 is dropped.
            if (!(key.Size() < -1584.05) && !(key.Size() > 1584.05))
            {
                target.Z(key);
            }
        }
    }

    /// <summary>
    /// Applies only the format settings. With a null frame the positioning branch is skipped, and
    /// with a null template any field state is created fresh. All outputs are thrown away.
    /// </summary>
    private void ReadCommon(XElement element, ParagraphFormat format)
    {
        BodyResult body;
        GroupLink link;
        FieldState2 fieldState;
        ChildElement2 child;
        this.ReadBody(element, format, out body, out link, out fieldState, out child, null, null);
    }

    /// <summary>
    /// Outputs start as null and are set only when a matching child is found, so a missing element
    /// leaves null. If two children share a name, the later one replaces the earlier output.
    /// </summary>
    private void ReadBody(XElement element, ParagraphFormat format, out BodyResult body, out GroupLink link, out FieldState2 fieldState, out ChildElement2 child, FieldContext frame, FieldState2 template)
    {
        body = null;
        link = null;
        fieldState = null;
        child = null;
        foreach (XElement node in element.Elements())
        {
            string name = node.Name.LocalName;
            if (name == null)
            {
                continue;
            }

            if (name == ResourceStringDecoder.GetString(508086868))
            {
                // With a template, the field state is built by the template's lct(); without one,
                // a new FieldState2 is bound to this document. In both cases ReadAttributes then
                // fills it from the node.
                if (template != null)
                {
                    fieldState = template.lct();
                }
                else
                {
                    fieldState = new FieldState2(this.document);
                }

                this.ReadAttributes(node, fieldState);
            }
            else if (name == ResourceStringDecoder.GetString(508087021))
            {
                // A new BodyResult is filled by ReadEntryChildren, which also supplies the child
                // output.
                body = new BodyResult();
                ChildElement2 entryChild;
                this.ReadEntryChildren(node, body, out entryChild);
                child = entryChild;
            }
            else if (name == ResourceStringDecoder.GetString(508099639))
            {
                // Frame settings need a FieldContext. Callers such as ReadCommon pass null, and
                // then this element is ignored.
                if (frame == null)
                {
                    continue;
                }

                ShapeType2? dropCap = XmlValueReader.U<ShapeType2?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100421));
                // Missing attributes default to ShapeType2.None, 1 and FontStyle.Regular. All
                // three are passed through overloads of Z.
                frame.Z(dropCap.GetValueOrDefault(ShapeType2.None));
                int? lines = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100435));
                frame.Z(lines.GetValueOrDefault(1));
                FontStyle? wrap = XmlValueReader.U<FontStyle?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508085097));
                frame.Z(wrap.GetValueOrDefault(FontStyle.Regular));
                LineStyleKind? horizontalAnchorValue = XmlValueReader.U<LineStyleKind?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100447));
                // Both anchors default to Margin, not the Text and Page defaults used in
                // ReadElements. The enum casts rely on the two enum types sharing the same
                // underlying numbering.
                ArrowKind2 horizontalAnchor = (ArrowKind2)horizontalAnchorValue.GetValueOrDefault(LineStyleKind.Margin);
                ArrowKind? verticalAnchorValue = XmlValueReader.U<ArrowKind?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100397));
                DataSource2 verticalAnchor = (DataSource2)verticalAnchorValue.GetValueOrDefault(ArrowKind.Margin);
                EndPoint horizontalPosition;
                CapKind? horizontalSpec = XmlValueReader.U<CapKind?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100411));
                // As in ReadElements, a named CapKind alignment takes precedence. Otherwise the
                // integer offset is divided by 20 into points.
                if (horizontalSpec.HasValue)
                {
                    horizontalPosition = new EndPoint(horizontalSpec.GetValueOrDefault(), horizontalAnchor);
                }
                else
                {
                    double x = XmlValueReader.U<int>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508091407)) / 20d;
                    horizontalPosition = new EndPoint(x, LengthUnit.Pt, horizontalAnchor);
                }

                Measurement verticalPosition;
                FillKind? verticalSpec = XmlValueReader.U<FillKind?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100360));
                if (verticalSpec.HasValue)
                {
                    verticalPosition = new Measurement(verticalSpec.GetValueOrDefault(), verticalAnchor);
                }
                else
                {
                    double y = XmlValueReader.U<int>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508256986)) / 20d;
                    verticalPosition = new Measurement(y, LengthUnit.Pt, verticalAnchor);
                }

                // Each of the four distances defaults to 0 and is divided by 20. For example, 180
                // becomes 9 pt.
                double first = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508091538)).GetValueOrDefault(0) / 20d;
                double second = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508089839)).GetValueOrDefault(0) / 20d;
                double third = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100373)).GetValueOrDefault(0) / 20d;
                double fourth = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100578)).GetValueOrDefault(0) / 20d;
                frame.Z(verticalPosition);
                frame.Z(horizontalPosition);
                // ColorRange receives second before first. The remaining two distances form a
                // point-based Margins.
                frame.Z(new ColorRange(second, first));
                frame.Z(new Margins(third, fourth, LengthUnit.Pt));
            }
            else if (name == ResourceStringDecoder.GetString(508099603))
            {
                // List linkage is skipped when the format belongs to a StyleProperties or
                // ContainerShape owner.
                if (((CacheKey)format).Z() is StyleProperties || ((CacheKey)format).Z() is ContainerShape)
                {
                    continue;
                }

                // The list id is taken from the first descendant with the decoded local name. If
                // that element or its value is missing or empty, no link is made.
                XElement idElement = XmlExtensions.FirstElementByLocalName(node, XName.Get(ResourceStringDecoder.GetString(508100591), XmlNamespaces.eto.NamespaceName));
                if (idElement == null)
                {
                    continue;
                }

                string listId = XmlValueReader.t<string>(idElement, XmlNamespaces.eto);
                if (string.IsNullOrEmpty(listId))
                {
                    continue;
                }

                int? listLevel = null;
                XElement levelElement = XmlExtensions.FirstElementByLocalName(node, XName.Get(ResourceStringDecoder.GetString(508100603), XmlNamespaces.eto.NamespaceName));
                if (levelElement != null)
                {
                    int levelValue = XmlValueReader.t<int>(levelElement, XmlNamespaces.eto);
                    // Only levels 0 through 8 are accepted. A value such as 9 or -1 leaves
                    // listLevel null, so level 0 is used further down.
                    if (levelValue >= 0 && levelValue <= 8)
                    {
                        listLevel = levelValue;
                    }
                }

                link = null;
                // Operator precedence gives A || (B && u()) || (link == null && id match). When a
                // DocumentPart owns the format, the cached entry is never looked up. When the
                // lookup fails, link is null, so the last test applies only to an uncached id.
                if (((CacheKey)format).Z() is DocumentPart || (this.entries.TryGetValue(listId, out link) && link.u() || link == null && listId == ResourceStringDecoder.GetString(508198427)))
                {
                    // This path returns a fresh link with a null palette. Its level is the parsed
                    // level, or the link's own iee() value when no level was given. The entries
                    // cache is not changed.
                    link = new GroupLink();
                    link.Z(listLevel.GetValueOrDefault(link.iee()));
                    link.Z((ColorPalette)null);
                    continue;
                }

                if (link == null)
                {
                    // For the first use of a list id, a new palette from this.Z() is wrapped in a
                    // GroupLink and cached under the id. Later paragraphs with the same id then
                    // reuse that entry.
                    ColorPalette palette = this.Z();
                    GroupLink created = new GroupLink();
                    created.Z(palette);
                    link = created;
                    this.entries[listId] = link;
                    if (listLevel.HasValue)
                    {
                        link.Z(listLevel.Value);
                        // The value passed to ief().u comes from the palette entry at the parsed
                        // level, or from entry 0 when no level was given. The index is always 0 to
                        // 8.
                        link.ief().u(palette.iid()[listLevel.Value].C());
                    }
                    else
                    {
                        link.ief().u(palette.iid()[0].C());
                    }
                }
                else if (((CacheKey)link).Z() != null)
                {
                    // When the cached link's Z() is non-null, a new link carrying the same ieg()
                    // is used. The level set below then goes onto this copy and not onto the entry
                    // stored in entries.
                    GroupLink copy = new GroupLink();
                    copy.Z(link.ieg());
                    link = copy;
                }

                // Unless kgp returns true for the link's ieg() component, that component's context
                // is first set to null and then passed to the document context's Z with true.
                if (!this.document.GetContext().kgp((DocumentComponent)link.ieg()))
                {
                    ((DocumentComponent)link.ieg()).Z((IDocumentContext)null);
                    this.document.GetContext().Z((DocumentComponent)link.ieg(), true);
                }

                // A cached link whose Z() was null is updated in place here, so the level persists
                // on the shared entry.
                if (listLevel.HasValue)
                {
                    link.Z(listLevel.Value);
                }
            }
            else if (name == ResourceStringDecoder.GetString(508097419))
            {
                format.SetAlignment(XmlValueReader.t<Alignment5>(node, XmlNamespaces.eto));
            }
            else if (name == ResourceStringDecoder.GetString(508097428))
            {
                format.SetUnit(this.ComputeEffectiveColor(node));
            }
            else if (name == ResourceStringDecoder.GetString(508099615))
            {
                this.ParseFlags(node, format.GetBorders());
            }
            else if (name == ResourceStringDecoder.GetString(508099776))
            {
                format.SetKeepTogether(XmlValueReader.t<bool?>(node, XmlNamespaces.eto).GetValueOrDefault(true));
            }
            else if (name == ResourceStringDecoder.GetString(508099792))
            {
                format.SetKeepWithNext(XmlValueReader.t<bool?>(node, XmlNamespaces.eto).GetValueOrDefault(true));
            }
            else if (name == ResourceStringDecoder.GetString(508099629))
            {
                // A hanging value takes precedence and is negated, so 360 gives -18. The
                // first-line attribute is read only when no hanging value exists.
                int? hanging = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100550));
                if (hanging.HasValue)
                {
                    format.SetLineSpacing(-hanging.GetValueOrDefault(0) / 20d);
                }
                else
                {
                    int? firstLine = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100564));
                    if (firstLine.HasValue)
                    {
                        format.SetLineSpacing(firstLine.GetValueOrDefault(0) / 20d);
                    }
                }

                // The left value takes precedence. The start attribute is used as a fallback only
                // when left is absent.
                int? leftIndent = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508188676));
                if (leftIndent.HasValue)
                {
                    format.SetLeftIndent(leftIndent.GetValueOrDefault(0) / 20d);
                }
                else
                {
                    int? startIndent = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508185817));
                    if (startIndent.HasValue)
                    {
                        format.SetLeftIndent(startIndent.GetValueOrDefault(0) / 20d);
                    }
                }

                int? rightIndent = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508188687));
                // The right value is used first and ends this child's handling with continue. The
                // end attribute is read only as a fallback.
                if (rightIndent.HasValue)
                {
                    format.SetSpaceBefore(rightIndent.GetValueOrDefault(0) / 20d);
                    continue;
                }

                int? endIndent = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508185765));
                if (!endIndent.HasValue)
                {
                    continue;
                }

                format.SetSpaceBefore(endIndent.GetValueOrDefault(0) / 20d);
            }
            else if (name == ResourceStringDecoder.GetString(508099589))
            {
                // Each attribute here is optional and applied on its own. An absent one leaves
                // that setting untouched.
                int? after = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508193039));
                if (after.HasValue)
                {
                    format.SetSpaceAfter(after.GetValueOrDefault(0) / 20d);
                }

                bool? afterAuto = XmlValueReader.U<bool?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100516));
                if (afterAuto.HasValue)
                {
                    format.SetSuppressLineNumbers(afterAuto.GetValueOrDefault(false));
                }

                int? before = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508193052));
                if (before.HasValue)
                {
                    format.SetSpacingValue(before.GetValueOrDefault(0) / 20d);
                }

                bool? beforeAuto = XmlValueReader.U<bool?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100540));
                if (beforeAuto.HasValue)
                {
                    format.SetAutoSpacing(beforeAuto.GetValueOrDefault(false));
                }

                // The rule is read before the line value, but neither is applied unless the line
                // attribute exists.
                BorderType? lineRuleValue = XmlValueReader.U<BorderType?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508100499));
                int? line = XmlValueReader.U<int?>(node, XmlNamespaces.eto, ResourceStringDecoder.GetString(508189272));
                if (!line.HasValue)
                {
                    continue;
                }

                // A missing rule counts as BorderType.Auto and is stored before the line value is
                // scaled.
                BorderType lineRule = lineRuleValue.GetValueOrDefault(BorderType.Auto);
                format.SetIndentUnit(lineRule);
                if (lineRule == BorderType.Auto)
                {
                    // For the Auto rule, the line value is divided by 240 rather than 20. For
                    // example, 360 gives 1.5, while another rule would give 18.
                    format.SetFirstLineIndent(line.GetValueOrDefault(0) / 240d);
                    continue;
                }

                format.SetFirstLineIndent(line.GetValueOrDefault(0) / 20d);
            }
            else if (name == ResourceStringDecoder.GetString(508099807))
            {
                format.SetPageBreakBefore(XmlValueReader.t<bool?>(node, XmlNamespaces.eto).GetValueOrDefault(true));
            }
            else if (name == ResourceStringDecoder.GetString(508099763))
            {
                format.SetWidowControl(XmlValueReader.t<bool?>(node, XmlNamespaces.eto).GetValueOrDefault(true));
            }
            else if (name == ResourceStringDecoder.GetString(508099723))
            {
                // A missing value defaults to 9, and 9 is skipped. Any other value is shifted by
                // one before the cast, so 0 becomes (LineSpacingRule)1.
                int outlineLevel = XmlValueReader.t<int?>(node, XmlNamespaces.eto).GetValueOrDefault(9);
                if (outlineLevel == 9)
                {
                    continue;
                }

                format.SetLineSpacingRule((LineSpacingRule)(outlineLevel + 1));
            }
            else if (name == ResourceStringDecoder.GetString(508099740))
            {
                format.SetHyphenate(XmlValueReader.t<bool?>(node, XmlNamespaces.eto).GetValueOrDefault(true));
            }
            else if (name == ResourceStringDecoder.GetString(508099818))
            {
                format.SetContextualSpacing(XmlValueReader.t<bool?>(node, XmlNamespaces.eto).GetValueOrDefault(true));
            }
            else if (name == ResourceStringDecoder.GetString(508099616))
            {
                // This uses the same itemsByName lookup as the table style branch, but accepts
                // only ComponentKey.Paragraph components. They are cast to DocumentPart.
                string styleId = XmlValueReader.t<string>(node, XmlNamespaces.eto);
                if (string.IsNullOrEmpty(styleId) || !this.itemsByName.ContainsKey(styleId))
                {
                    continue;
                }

                DocumentComponent component = this.itemsByName[styleId];
                if (component.W8FgZ() != ComponentKey.Paragraph)
                {
                    continue;
                }

                format.SetDocumentPart(component as DocumentPart);
            }
            else if (name == ResourceStringDecoder.GetString(508099829))
            {
                // The child elements of this node are filtered by ReadPoints' size range before
                // they reach format.GetItems().
                this.ReadPoints(node, format.GetItems());
            }
            else if (name == ResourceStringDecoder.GetString(508100466))
            {
                // As with the other boolean settings here, an element with no value turns the
                // setting on.
                format.SetAllowOverlap(XmlValueReader.t<bool?>(node, XmlNamespaces.eto).GetValueOrDefault(true));
            }
        }
    }
}
