/*
 * Fills in, pushes out and copies the inherited entries PdfName.fU, PdfName.HB and PdfName.OR of
 * the dictionary gmg, walking the dictionaries that DictionaryAccess.EnumerateChain returns.
 * InitializeFromChildren pulls missing values down into this node. TransferKeysTo moves this
 * node's values into a target unless the target's chain already supplies them. CopyFrom takes
 * them, plus PdfName.IB and PdfName.cS, from another element. Any ChangeTracker value is stored as
 * a CopyWithFlag copy, never as the instance that was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal abstract class ResolvedKeyNode : IStyleItem
{
    /// <summary>
    /// The layer is set here to a PlotSettings, which is what GetLayer casts it back to.
    /// </summary>
    private protected ResolvedKeyNode(PdfDictionary dictionary) : base(dictionary)
    {
        Layer = new PlotSettings(this);
    }

    public PlotSettings GetLayer()
    {
        return (PlotSettings)this.Layer;
    }

    internal override void InitializeFromChildren()
    {
        // A value already on this dictionary wins; only a missing key is filled, from the first
        // dictionary in the chain that yields a non-null value.
        if (!this.gmg.ContainsKey(PdfName.fU))
        {
            PdfObject first = DictionaryAccess.EnumerateChain(this.gmg, false).Select(dictionary => DictionaryAccess.GetIndirectValue(dictionary, PdfName.fU, true, new ObjectKind[0])).OfType<PdfObject>().FirstOrDefault();
            if (first != null)
            {
                ChangeTracker tracker = first as ChangeTracker;
                // ChangeTracker values go in as CopyWithFlag(true) copies; any other object is
                // stored as found.
                this.gmg[PdfName.fU] = tracker != null ? tracker.CopyWithFlag(true) : first;
            }
        }
        if (!this.gmg.ContainsKey(PdfName.HB))
        {
            PdfObject second = DictionaryAccess.EnumerateChain(this.gmg, false).Select(dictionary => DictionaryAccess.GetIndirectValue(dictionary, PdfName.HB, true, new ObjectKind[0])).OfType<PdfObject>().FirstOrDefault();
            if (second != null)
            {
                ChangeTracker tracker = second as ChangeTracker;
                this.gmg[PdfName.HB] = tracker != null ? tracker.CopyWithFlag(true) : second;
            }
        }
        // Unlike fU and HB, PdfName.OR is resolved again even when present, and only the first
        // value that is a number counts.
        PdfNumber number = DictionaryAccess.EnumerateChain(this.gmg, true).Select(dictionary => (PdfNumber)DictionaryAccess.GetIndirectValue(dictionary, PdfName.OR, true, new ObjectKind[]
        {
            ObjectKind.Number
        })).OfType<PdfNumber>().FirstOrDefault();
        // A zero stores nothing: a chain value of 0 removes PdfName.OR from this dictionary, while
        // a non-zero number is written here.
        if (number != null && number.Z() != 0)
        {
            this.gmg[PdfName.OR] = number;
        }
        else
        {
            this.gmg.Remove(PdfName.OR);
        }
        base.InitializeFromChildren();
    }

    private protected override void TransferKeysTo(PdfDictionary target)
    {
        base.TransferKeysTo(target);
        PdfObject first = DictionaryAccess.GetIndirectValue(this.gmg, PdfName.fU, true, new ObjectKind[0]);
        if (first != null)
        {
            // The value is written to target only when no dictionary in target's chain already
            // holds the key, but it is removed from this node in either case.
            if (!DictionaryAccess.EnumerateChain(target, true).Any(dictionary => dictionary.ContainsKey(PdfName.fU)))
            {
                ChangeTracker tracker = first as ChangeTracker;
                target[PdfName.fU] = tracker != null ? tracker.CopyWithFlag(true) : first;
            }
            this.gmg.Remove(PdfName.fU);
        }
        PdfObject second = DictionaryAccess.GetIndirectValue(this.gmg, PdfName.HB, true, new ObjectKind[0]);
        if (second != null)
        {
            if (!DictionaryAccess.EnumerateChain(target, true).Any(dictionary => dictionary.ContainsKey(PdfName.HB)))
            {
                ChangeTracker tracker = second as ChangeTracker;
                target[PdfName.HB] = tracker != null ? tracker.CopyWithFlag(true) : second;
            }
            this.gmg.Remove(PdfName.HB);
        }
        PdfNumber number = DictionaryAccess.GetIndirectValue(this.gmg, PdfName.OR, true, new ObjectKind[]
        {
            ObjectKind.Number
        }) as PdfNumber;
        // Three outcomes. If target's chain yields an equal number, the local key is dropped and
        // the method returns. If it yields a different number, the local key stays. If it yields
        // none, the local key is removed and copied to target unless it is zero. For example, a
        // local 2 with nothing inherited ends as target OR = 2 and no local key.
        if (number != null)
        {
            PdfNumber inherited = DictionaryAccess.EnumerateChain(target, true).Select(dictionary => (PdfNumber)DictionaryAccess.GetIndirectValue(dictionary, PdfName.OR, true, new ObjectKind[]
            {
                ObjectKind.Number
            })).OfType<PdfNumber>().FirstOrDefault();
            if (inherited != null)
            {
                if (number.Z() == inherited.Z())
                {
                    this.gmg.Remove(PdfName.OR);
                    return;
                }
            }
            else
            {
                this.gmg.Remove(PdfName.OR);
                if (number.Z() != 0)
                {
                    target[PdfName.OR] = number;
                }
            }
        }
    }

    private protected override void CopyFrom(Element3 source)
    {
        base.CopyFrom(source);
        Document2 document = ((ChangeTracker)NodeExtensions.ToKa(this)).EnsureWritable();
        // Values are resolved through source's whole chain, so a value that source only inherits
        // is written directly onto this node; keys that source cannot resolve leave this node's
        // entries untouched.
        PdfObject first = DictionaryAccess.EnumerateChain(NodeExtensions.ToKa(source), true).Select(dictionary => DictionaryAccess.GetIndirectValue(dictionary, PdfName.fU, true, new ObjectKind[0])).OfType<PdfObject>().FirstOrDefault();
        if (first != null)
        {
            ChangeTracker tracker = first as ChangeTracker;
            // Copies are scoped to the document taken from this node's own dictionary and flagged
            // false, whereas the other two methods flag their copies true.
            NodeExtensions.ToKa(this)[PdfName.fU] = tracker != null ? ScopeExtensions.ApplyScope(tracker, document).CopyWithFlag(false) : first;
        }
        PdfObject second = DictionaryAccess.EnumerateChain(NodeExtensions.ToKa(source), true).Select(dictionary => DictionaryAccess.GetIndirectValue(dictionary, PdfName.HB, true, new ObjectKind[0])).OfType<PdfObject>().FirstOrDefault();
        if (second != null)
        {
            ChangeTracker tracker = second as ChangeTracker;
            NodeExtensions.ToKa(this)[PdfName.HB] = tracker != null ? ScopeExtensions.ApplyScope(tracker, document).CopyWithFlag(false) : second;
        }
        PdfNumber number = DictionaryAccess.EnumerateChain(NodeExtensions.ToKa(source), true).Select(dictionary => DictionaryAccess.GetIndirectValue(dictionary, PdfName.OR, true, new ObjectKind[]
        {
            ObjectKind.Number
        })).OfType<PdfNumber>().FirstOrDefault();
        // There is no zero check here, so a zero PdfName.OR is copied.
        if (number != null)
        {
            NodeExtensions.ToKa(this)[PdfName.OR] = number;
        }
        // PdfName.IB is read only from source's own dictionary, not its chain, and only when it is
        // a string.
        PdfString text = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(source), PdfName.IB, true, new ObjectKind[]
        {
            ObjectKind.String
        }) as PdfString;
        if (text != null)
        {
            NodeExtensions.ToKa(this)[PdfName.IB] = text;
        }
        PdfObject content = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(source), PdfName.cS, true, new ObjectKind[]
        {
            ObjectKind.String,
            ObjectKind.Stream
        });
        // A string is copied unchanged and ends the method. A stream is copied into this node's
        // scope with the flag true. Anything else leaves the entry as it was.
        PdfString contentText = content as PdfString;
        if (contentText != null)
        {
            NodeExtensions.ToKa(this)[PdfName.cS] = contentText;
            return;
        }
        XmlBinaryContent contentStream = content as XmlBinaryContent;
        if (contentStream != null)
        {
            NodeExtensions.ToKa(this)[PdfName.cS] = ScopeExtensions.ApplyScope((ChangeTracker)contentStream, document).CopyWithFlag(true);
        }
    }
}
