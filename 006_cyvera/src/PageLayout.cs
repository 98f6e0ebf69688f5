/*
 * Lays out a document as a linked chain of pages and keeps them as a read-only, indexed list. The
 * constructor may first process field elements, then creates pages one at a time. Each new page is
 * linked to the one before and laid out with a single shared EQ context. This stops when maxPages
 * is reached or a page's uQFgu() reports false. After the loop the page sequence is passed to
 * context.t, and every page is wrapped in an IFrameProvider with its zero-based position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal sealed partial class PageLayout
{
    private readonly ReadOnlyCollection<IFrameProvider> frames;

    internal PageLayout(DocumentModel document, FormatFlags options, int maxPages)
    {
        DrawingElement first = null;
        // With an empty body section, no page is created and first stays null.
        if (document.GetBodySection().Count > 0)
        {
            IEnumerable<HZ> paragraphs = document.EnumerateParagraphsFiltered(options.Antialias());
            if (options.Ligatures())
            {
                foreach (ChildElement element in ((ChildElement)document).Z(true, new ElementKind2[] { ElementKind2.Field, ElementKind2.SimpleField }))
                {
                    // Any element that is not a ProxyElement is cast to ParsedElement, and that
                    // cast throws for an element of any other type.
                    ProxyElement proxy = (object)element as ProxyElement;
                    if (proxy != null)
                    {
                        proxy.hii();
                    }
                    else
                    {
                        ((ParsedElement)(object)element).keo();
                    }
                }
            }

            using (TextShaper2 shaper = new TextShaper2())
            {
                EQ context = new EQ
                {
                    bhy = options,
                    t = new oZ(),
                    e = new List<AQ>(),
                    u = document,
                    m = new Dictionary<BorderSource, LayoutKey[]>(),
                    k = new Dictionary<BorderCollection, Dimension[]>(),
                    p = new Dictionary<CacheKey, ShapeOptions>(),
                    O = new Dictionary<CacheKey, FormatState>(),
                    I = new Dictionary<CacheKey, XZ>(),
                    d = new Dictionary<CacheKey, zc>(),
                    x = new Dictionary<CacheKey, bj>(),
                    E = new Dictionary<CacheKey, OptionalStyle>(),
                    J = shaper
                };

                int pageCount = 0;
                DrawingElement previous = null;
                // A maxPages of 0 or less creates no page; with maxPages 3 and a second page whose
                // uQFgu() is false, two pages are made.
                while (pageCount < maxPages)
                {
                    DrawingElement page = new DrawingElement(document);
                    if (previous != null)
                    {
                        ((BaseNode)previous).Z((BaseNode)page);
                    }
                    else
                    {
                        first = page;
                    }

                    // U must point at the new page before uQFgZ runs, because one context is
                    // shared by every page.
                    context.U = page;
                    page.uQFgZ(context);
                    pageCount++;
                    previous = page;
                    if (!((BaseNode)page).uQFgu())
                    {
                        break;
                    }
                }

                context.t.Z(EnumeratePages(first));
                // Keeps paragraphs reachable until layout has finished.
                GC.KeepAlive(paragraphs);
            }
        }

        List<IFrameProvider> list = new List<IFrameProvider>();
        foreach (DrawingElement page in EnumeratePages(first))
        {
            // list.Count is read before Add, so the indexes run 0, 1, 2 in chain order.
            list.Add(new IFrameProvider(page, list.Count));
        }
        frames = new ReadOnlyCollection<IFrameProvider>(list);
    }

    /// <summary>
    /// Returns the collection fixed in the constructor; its contents do not change afterwards.
    /// </summary>
    public ReadOnlyCollection<IFrameProvider> Lines()
    {
        return frames;
    }
}
