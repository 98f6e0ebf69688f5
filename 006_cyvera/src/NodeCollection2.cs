internal sealed partial class NodeCollection2 : TypedCollection<ElementNode>
{
    /// <summary>
    /// An empty kinds array, including a call with no kinds, falls back to the fourteen
    /// DefaultKinds.
    /// </summary>
    internal NodeCollection2(TreeNode owner, params bji[] kinds) : base(owner, (kinds.Length == 0 ? DefaultKinds : kinds))
    {
    }

    /// <summary>
    /// DefaultKinds covers kinds 8 to 18 plus 20, 22 and 23, with 12 listed first.
    /// </summary>
    static NodeCollection2()
    {
        DefaultKinds = new bji[] { (bji)12, (bji)8, (bji)9, (bji)10, (bji)11, (bji)14, (bji)15, (bji)16, (bji)13, (bji)18, (bji)20, (bji)22, (bji)23, (bji)17 };
    }

    /// <summary>
    /// Undoes the document bookkeeping that InsertNode sets up for the node at index, then removes
    /// it through the base class.
    /// </summary>
    protected override void RemoveNodeAt(int index)
    {
        ElementNode node = this[index];
        // Removing a tc clears its slot in the afbd() entry found by hqi(), and drops that entry
        // once aepi() returns null. A dc does the same using ebb() and aeph(), so an entry lasts
        // while either side remains.
        if (node is tc)
        {
            tc target = (tc)node;
            csz document = GetOwner().jxs();
            cbn entry = document.afbd().zmz(target.hqi());
            if (entry != null)
            {
                entry.tla((tc)null);
                if (entry.aepi() == null)
                {
                    document.afbd().Remove(entry);
                }
            }
        }
        else
        {
            if (node is dc)
            {
                dc source = (dc)node;
                csz document = GetOwner().jxs();
                cbn entry = document.afbd().zmz(source.ebb());
                if (entry != null)
                {
                    entry.tla((dc)null);
                    if (entry.aeph() == null)
                    {
                        document.afbd().Remove(entry);
                    }
                }
            }
            else
            {
                // A bdi or brh is unlinked from its ojz() or rfq() object, which leaves afbe()
                // once acmu() or acmt() returns null.
                bdi start = node as bdi;
                if (start != null)
                {
                    start.ojz().iju((bdi)null);
                    if (start.ojz().acmu() == null)
                    {
                        GetOwner().jxs().afbe().Remove(start.ojz());
                    }
                }
                else
                {
                    brh end = node as brh;
                    if (end != null)
                    {
                        end.rfq().iju((brh)null);
                        if (end.rfq().acmt() == null)
                        {
                            GetOwner().jxs().afbe().Remove(end.rfq());
                        }
                    }
                }
            }
        }

        // For every node type, a non-null advg() is released through afbk().jwe and the node's
        // link is cleared with prn(null).
        if (node.advg() != null)
        {
            node.jxs().afbk().jwe(node.advg());
            node.prn((qf)null);
        }

        // The node is taken out of the collection only after its links are cleared.
        base.RemoveNodeAt(index);
    }

    /// <summary>
    /// Registers the node's document links before the base insert, mirroring RemoveNodeAt for tc,
    /// dc and advg().
    /// </summary>
    protected override void InsertNode(int index, TreeNode node)
    {
        ElementNode element = (ElementNode)node;
        if (element is tc)
        {
            tc target = (tc)element;
            csz document = GetOwner().jxs();
            cbn entry = document.afbd().zmz(target.hqi());
            // The afbd() entry for the key is created on first use; a later tc or dc with the same
            // key reuses it and fills its own slot through tla.
            if (entry == null)
            {
                entry = new cbn(target.hqi());
                ((System.Collections.Generic.ICollection<cbn>)document.afbd()).Add(entry);
            }

            entry.tla(target);
        }
        else
        {
            if (element is dc)
            {
                dc source = (dc)element;
                csz document = GetOwner().jxs();
                cbn entry = document.afbd().zmz(source.ebb());
                if (entry == null)
                {
                    entry = new cbn(source.ebb());
                    ((System.Collections.Generic.ICollection<cbn>)document.afbd()).Add(entry);
                }

                entry.tla(source);
            }
            else
            {
                // An aaz whose acqn() is a vi gets a bcj built from that vi's afgi() instead, the
                // reverse of ShapeCollection's insert.
                if (element is aaz && (element as aaz).acqn() is vi)
                {
                    aaz shape = (aaz)element;
                    shape.izz((cwv)new bcj(shape.acqn().afgi()));
                }
            }
        }

        // A non-null advg() is registered with afbk().jwc, which matches the jwe call on removal.
        if (element.advg() != null)
        {
            element.jxs().afbk().jwc(element.advg());
        }

        base.InsertNode(index, node);
    }

    /// <summary>
    /// When empty, any ElementNode is detached with jxs(null) and added directly; other nodes go to
    /// the owner's erl.
    /// </summary>
    internal override ReferenceResolver ResolveInsertion(TreeNode node, cgh position)
    {
        if (Count > 0)
        {
            return base.ResolveInsertion(node, position);
        }
        else
        {
            if (node is ElementNode)
            {
                node.jxs((NodeCollection)null);
                Add((ElementNode)node);
                return node.jxr();
            }
            else
            {
                return GetOwner().erl(node, position);
            }
        }
    }
}
