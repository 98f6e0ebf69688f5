/*
 * Builds a lazy sequence of page renderers for image export. Each renderer is a delegate that
 * produces one bitmap only when it is invoked. When the options carry a non-empty index array,
 * pages are picked by those indices; otherwise a contiguous run of pages is taken. All renderers
 * share one RenderOptions object that wraps the caller's options.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;

internal sealed partial class ImageWriter : IDocumentExporter, IDocumentWriter {
    static IEnumerable<Func<SKBitmap>> CreateFrames(SY document, kZ options) {
        RenderOptions settings = new RenderOptions();
        settings.Options = options;
        var pages = document.ipw();
        // An explicit index array takes precedence, and the contiguous run is then not used at
        // all.
        if (settings.Options.kbl() != null && settings.Options.kbl().Length != 0) {
            for (int i = 0; i < settings.Options.kbl().Length; i++) {
                // A new renderer is made on each pass, so each returned delegate keeps its own
                // page.
                DirectRenderer renderer = new DirectRenderer();
                renderer.context = settings;
                int pageIndex = renderer.context.Options.kbl()[i];
                // Out-of-range indices are skipped without error, and a repeated index renders the
                // same page again.
                if (pageIndex < 0 || pageIndex >= pages.Z().Count) {
                    continue;
                }
                renderer.source = pages.Z()[pageIndex].Z();
                yield return renderer.Render;
            }
            yield break;
        }
        // The run starts at one option value and stops before the sum of the two values or the
        // page count, whichever comes first. For example, values 2 and 5 with 4 pages render
        // indices 2 and 3.
        int end = settings.Options.Z() + settings.Options.u();
        for (int index = settings.Options.Z(); index < end && index < pages.Z().Count; index++) {
            BitmapRenderer renderer = new BitmapRenderer();
            renderer.context = settings;
            renderer.source = pages.Z()[index].Z();
            yield return renderer.Render;
        }
    }
}
