using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// Parser of page elements into layout blocks.
/// </summary>
internal sealed partial class PageParser : ElementParserBase
{
    /// <summary>
    /// Enumerates child elements of specified element and creates layout items from them.
    /// Template elements are registered by their key and produce no item.
    /// </summary>
    /// <param name="element">Element whose children are parsed.</param>
    /// <param name="part">Part the created items belong to.</param>
    /// <returns>Sequence of created items.</returns>
    private IEnumerable<XElementItem> ParseChildren(XElement element, Part part)
    {
        foreach (XElement child in element.Elements())
        {
            string name = child.Name.LocalName;
            // Template elements yield no item; they are stored by key so a later template with the
            // same key replaces an earlier one, and a template with a null or empty key is
            // dropped.
            if (name == Strings.dnt(1259735087))
            {
                string key = AttributeHelper.rvq<string>(child, Strings.dnt(1259735196));
                if (!string.IsNullOrEmpty(key))
                {
                    this.ugr[key] = child;
                }
            }
            else if (name == Strings.dnt(1259735103))
            {
                Block block = this.uhx(child, true, part);
                block.eqz().jah(FlowMode.Fixed);
                yield return block;
            }
            else if (name == Strings.dnt(1259735093))
            {
                Block block = this.uhx(child, true, part);
                block.eqz().jah(FlowMode.Static);
                yield return block;
            }
            else if (name == Strings.dnt(1259735233))
            {
                Block block = this.uhx(child, true, part);
                block.eqz().jah(FlowMode.Absolute);
                yield return block;
            }
            else if (name == Strings.dnt(1259735262))
            {
                Block block = this.uhx(child, true, part);
                block.eqz().jah(FlowMode.Static);
                yield return block;
            }
            else if (name == Strings.dnt(1259735275))
            {
                Block block = this.uhx(child, true, part);
                block.eqz().jah(FlowMode.Relative);
                yield return block;
            }
            else if (name == Strings.dnt(1259735291))
            {
                // Shapes, areas and the item below are created with false as the second argument,
                // unlike the flow blocks above.
                Block shape = this.uhx(child, false, part);
                string points = AttributeHelper.rvq<string>(child, Strings.dnt(1259735211));
                if (!string.IsNullOrWhiteSpace(points))
                {
                    // Point values are read in x,y pairs split on spaces and commas, so "0,0 10,5"
                    // gives four values and the spans (0,0) and (10,5).
                    string[] values = points.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // A single value cannot form a pair; the shape is then still returned, only
                    // without spans, binder or extent.
                    if (values.Length > 1)
                    {
                        List<Span> spans = new List<Span>();
                        for (int index = 0; index + 1 < values.Length; index = index + 2)
                        {
                            double first = AttributeHelper.rvl(values[index]);
                            double second = AttributeHelper.rvl(values[index + 1]);
                            spans.Add(new Span(first, second));
                        }

                        // The binder is attached to the shape before layout so the shape already
                        // owns it when qie receives the laid-out spans.
                        Binder binder = new Binder(shape);
                        shape.eqz(binder);
                        Span[] spanArray = spans.ToArray();
                        // Layout runs on the same span array that the mapper then processes and
                        // the binder finally receives, so these three steps share one array and
                        // keep this order.
                        LayoutResult layout = LayoutEngine.idy(spanArray, shape.aaja().acvy());
                        new Mapper(layout.wfc(), layout.wfe()).qvf(spanArray);
                        // The extent is set from the layout result before binding, because the
                        // binder is handed the value read back from the shape's adix afterwards.
                        shape.adix().gya(new Extent(layout.wfg(), layout.wfh()));
                        binder.qie(shape.adix().aati(), spanArray);
                    }
                }

                yield return shape;
            }
            else if (name == Strings.dnt(1259733315))
            {
                Block area = this.uhx(child, false, part);
                Span? start = null;
                Span? end = null;
                string startText = AttributeHelper.rvq<string>(child, Strings.dnt(1259735206));
                if (!string.IsNullOrEmpty(startText))
                {
                    string[] values = startText.Split(new char[] { ',', ' ' }, StringSplitOptions.None);
                    // A missing or blank coordinate stays 0, so "5" gives (5,0) and ",7" gives
                    // (0,7).
                    double startX = 0.0;
                    double startY = 0.0;
                    if (values.Length >= 1 && !string.IsNullOrWhiteSpace(values[0]))
                    {
                        startX = AttributeHelper.rvl(values[0]);
                    }

                    if (values.Length >= 2 && !string.IsNullOrWhiteSpace(values[1]))
                    {
                        startY = AttributeHelper.rvl(values[1]);
                    }

                    start = new Span(startX, startY);
                }

                string endText = AttributeHelper.rvq<string>(child, Strings.dnt(1259735219));
                if (!string.IsNullOrEmpty(endText))
                {
                    string[] values = endText.Split(new char[] { ',', ' ' }, StringSplitOptions.None);
                    double endX = 0.0;
                    double endY = 0.0;
                    if (values.Length >= 1 && !string.IsNullOrWhiteSpace(values[0]))
                    {
                        endX = AttributeHelper.rvl(values[0]);
                    }

                    if (values.Length >= 2 && !string.IsNullOrWhiteSpace(values[1]))
                    {
                        endY = AttributeHelper.rvl(values[1]);
                    }

                    end = new Span(endX, endY);
                }

                // Binding needs both points; with only one of them the area is returned unbound,
                // and the parsed point is discarded.
                if (start.HasValue && end.HasValue)
                {
                    Binder binder = new Binder(area);
                    area.eqz(binder);
                    // The two-point array goes through the same layout, map, extent and bind steps
                    // as a shape's point list.
                    Span[] spanArray = new Span[] { start.Value, end.Value };
                    LayoutResult layout = LayoutEngine.idy(spanArray, area.aaja().acvy());
                    new Mapper(layout.wfc(), layout.wfe()).qvf(spanArray);
                    area.adix().gya(new Extent(layout.wfg(), layout.wfh()));
                    binder.qie(area.adix().aati(), spanArray);
                }

                yield return area;
            }
            else if (name == Strings.dnt(1259735284))
            {
                yield return this.uhx(child, false, part);
            }
            else if (name == Strings.dnt(1259735168))
            {
                yield return this.uhx(child, part);
            }
        }
    }
}

/// <summary>
/// Collection of <see cref="Node"/> objects created from the result elements of a document; the collection is its own enumerator.
/// </summary>
internal sealed partial class ItemEnumerator : IEnumerable<Node>, IEnumerator<Node>
{
    private List<Node> items;
    private Node current;
    private int index;
    private bool disposed;

    /// <summary>
    /// Initializes a new <see cref="ItemEnumerator"/> instance from specified <see cref="Document"/>.
    /// </summary>
    /// <param name="s">Instance of <see cref="Document"/>.</param>
    public ItemEnumerator(Document s)
    {
        this.items = new List<Node>();
        this.disposed = false;
        // Reset puts the index at -1 so the first MoveNext lands on item 0.
        this.Reset();
        // One property dictionary is shared by the nodes of every section, while each part gets a
        // fresh dictionary, so part nodes never share values with section nodes or with other
        // parts.
        Dictionary<PropertyKey, int?[]> x = new Dictionary<PropertyKey, int?[]>();
        foreach (Section y in s.abad())
        {
            this.AddNodes(y.acyd(), x);
            foreach (Part z in y.acyg())
            {
                this.AddNodes(z.addt(), new Dictionary<PropertyKey, int?[]>());
            }
        }
    }

    /// <summary>
    /// Advances the enumerator to the next element of the collection.
    /// </summary>
    /// <returns><see langword="true"/> if moved successfully; otherwise <see langword="false"/>.</returns>
    public bool MoveNext()
    {
        // The index moves on before the bounds check; past the end Current becomes null and false
        // is returned.
        if (++this.index >= this.items.Count)
        {
            this.current = null;
            return false;
        }
        this.current = this.items[this.index];
        return true;
    }

    /// <summary>
    /// Sets the enumerator to its initial position, which is before the first element in the collection.
    /// </summary>
    public void Reset()
    {
        this.index = -1;
        this.current = null;
    }

    /// <summary>
    /// Gets the element in the collection at the current position of the enumerator.
    /// </summary>
    /// <value>The element in the collection at the current position of the enumerator.</value>
    public Node Current
    {
        get
        {
            return this.current;
        }
    }

    /// <summary>
    /// Gets the element in the collection at the current position of the enumerator.
    /// </summary>
    /// <value>The element in the collection at the current position of the enumerator.</value>
    object IEnumerator.Current
    {
        get
        {
            return this.current;
        }
    }

    /// <summary>
    /// Releases the links of the collected nodes when called with <see langword="true"/>.
    /// </summary>
    /// <param name="s">Indicates whether method is called from <see cref="IDisposable.Dispose"/>.</param>
    private void Dispose(bool s)
    {
        // Repeated disposal is a no-op.
        if (this.disposed)
        {
            return;
        }
        // Links are cleared only on explicit disposal; the finalizer passes false and leaves them
        // as they are.
        if (s)
        {
            foreach (Node x in this.items)
            {
                // This undoes the back-link set in AddNodes so result nodes no longer point at the
                // nodes of this collection.
                x.acbg().lpf(null);
            }
        }
        this.disposed = true;
    }

    /// <summary>
    /// Implements IDisposable pattern.
    /// </summary>
    void IDisposable.Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Returns enumerator over current collection.
    /// </summary>
    /// <returns>Generic collection enumerator.</returns>
    IEnumerator<Node> IEnumerable<Node>.GetEnumerator()
    {
        // The collection is its own enumerator, so every caller shares one position; Reset is
        // needed before a second pass.
        return this;
    }
    /// <summary>
    /// Returns enumerator over collection.
    /// </summary>
    /// <returns>Collection enumerator.</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this;
    }
    /// <summary>
    /// Creates <see cref="Node"/> objects for the result elements of specified <see cref="ElementList"/>.
    /// </summary>
    /// <param name="s">Instance of <see cref="ElementList"/>.</param>
    /// <param name="x">Property values shared by the created nodes.</param>
    private void AddNodes(ElementList s, Dictionary<PropertyKey, int?[]> x)
    {
        // Only result-kind elements that pass the cached predicate become nodes.
        foreach (ResultNode y in s.gwm(true, new ItemKind[] { ItemKind.Result }).Where(PredicateCache.Instance.vgm))
        {
            Node z = new Node(y, x);
            // Each result node is linked back to its new node; Dispose clears this link.
            y.lpf(z);
            this.items.Add(z);
        }
    }

    /// <summary>
    /// <para>Destructor.</para>
    /// </summary>
    ~ItemEnumerator()
    {
        this.Dispose(false);
    }

    [Serializable]
    private sealed partial class PredicateCache
    {
        internal static readonly PredicateCache Instance = new PredicateCache();
    }
}

/// <summary>
/// <para>Represents collection of <see cref="Section" /> objects.</para>
/// </summary>
internal sealed class SectionCollection : NodeCollection<Section>
{
    /// <summary>
    /// Initializes a new <see cref="SectionCollection" /> instance.
    /// </summary>
    /// <param name="s">Owner element.</param>
    internal SectionCollection(Entity s)
        : base(s, new ItemKind[] { ItemKind.Section })
    {
    }

    /// <summary>
    /// Resolves specified element into the collection. While the collection is empty, a <see cref="Section" /> is added first.
    /// </summary>
    /// <param name="s">Object to insert to collection.</param>
    /// <param name="x">Context of the operation.</param>
    internal override Result Resolve(Entity s, Context x)
    {
        // Once any section exists, resolution is left entirely to the base collection.
        if (this.Count > 0)
        {
            return base.Resolve(s, x);
        }
        // A section resolved into an empty collection becomes its first member.
        if (s is Section)
        {
            this.Add((Section)s);
            return s.goy();
        }
        // Tree, image, table and field content cannot stand directly in an empty collection, so it
        // is wrapped in a new section that is added first and then receives the content.
        if (s is TreeNode || s is ImageRef || s is TableRef || s is FieldRef)
        {
            Section y = new Section(s.goz());
            this.Add(y);
            return y.dzh(s, y.goy().hte());
        }
        return this.gwm().dzh(s, x);
    }
}

/// <summary>
/// Collection of <see cref="Part"/> objects.
/// </summary>
internal sealed class PartCollection : NodeCollection<Part>
{
    /// <summary>
    /// Initializes a new <see cref="PartCollection"/> instance.
    /// </summary>
    /// <param name="s">Owner element.</param>
    internal PartCollection(Entity s)
        : base(s, new ItemKind[] { ItemKind.Part })
    {
    }

    /// <summary>
    /// <para>Returns <see cref="Part" /> object with specified key.</para>
    /// </summary>
    /// <value><see cref="Part" /> object with specified key, or a null reference if there is none.</value>
    /// <param name="s">Key of <see cref="Part" /> object to retrieve.</param>
    public Part this[Key s]
    {
        get
        {
            // A linear search using ==; the first part with an equal key wins, and null is
            // returned when none matches.
            return this.FirstOrDefault(x => x.addu() == s);
        }
    }

    /// <summary>
    /// Maintains integrity of structure.
    /// </summary>
    /// <param name="s">Index of <see cref="Part" /> object to insert to collection.</param>
    /// <param name="x"><see cref="Part" /> object to insert to collection.</param>
    /// <exception cref="InvalidOperationException">Instance of <see cref="Part" /> with same key is already a member of current collection.</exception>
    protected override void Insert2(int s, Entity x)
    {
        // The key is checked before the base insert so the collection never holds two parts with
        // the same key; the cast assumes the inserted entity is a part.
        if (this[(x as Part).addu()] != null) throw new System.InvalidOperationException(Strings.dnt(1259758888));
        base.Insert2(s, x);
    }
}
