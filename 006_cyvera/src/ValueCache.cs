/*
 * Per-document caches live in a dictionary stored under PdfName.g2 in the document's properties.
 * GetDictionaryNode reads that entry, and CreateDictionaryNode makes a new dictionary and
 * registers it there. Each aa<> collection gets two delegates: one turns a stored node into a
 * typed value, and the other turns a value back into a node for storage. One collection holds
 * PageDestination values under PdfName.rg, and the other holds XmlBinaryContent under PdfName.nA.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ValueCache : ObjectBase
{
    private readonly Document2 document;

    #region Constructors
    internal ValueCache(Document2 document)
        : base()
    {
        this.document = document;
        this.factory = new AnnotationSet(document);
        // A stored destination is either a dictionary that holds its array under PdfName.eg, or
        // the array itself. Both forms end up wrapped by PageDestination.Wrap. A node that is
        // neither fails the explicit PdfArray cast.
        this.objectCache = new aa<PageDestination>(document, PdfName.rg, delegate (ChangeTracker node)
        {
            PdfDictionary dictionary = node as PdfDictionary;
            return PageDestination.Wrap(dictionary != null ? ((PdfArray)DictionaryAccess.GetIndirectValue(dictionary, PdfName.eg, ObjectKind.Array)!) : ((PdfArray)node)!);
        }, (PageDestination destination) => ((ObjectBase)destination).GetDictionaryNode().CopyWithFlag(true));
        this.colorCache = new aa<XmlBinaryContent>(document, PdfName.nA, (ChangeTracker node) => (XmlBinaryContent)node, (XmlBinaryContent content) => content.CopyWithFlag(true));
    }
    #endregion

    #region Properties (5)

    internal override ObjectOwner GetDictionaryNode()
    {
        return (PdfDictionary)DictionaryAccess.GetIndirectValue(this.document.Properties(), PdfName.g2, true, ObjectKind.Dictionary)!;
    }
    internal override ObjectOwner CreateDictionaryNode()
    {
        PdfDictionary dictionary = PdfDictionary.kbu();
        // The new dictionary is stored under PdfName.g2 so that later calls to GetDictionaryNode
        // find it.
        this.document.Properties()[PdfName.g2] = dictionary;
        return dictionary;
    }

    public KeyValueCollection<PdfString, PageDestination> GetObjectCache()
    {
        return this.objectCache;
    }

    public AnnotationSet GetFactory()
    {
        return this.factory;
    }

    internal aa<XmlBinaryContent> GetColorCache()
    {
        return this.colorCache;
    }

    #endregion Properties
}
