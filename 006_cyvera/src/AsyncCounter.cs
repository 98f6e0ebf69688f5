/*
 * Exposes two counts that fall back to 0 when C() yields null, and asynchronously fetches content
 * for a style and passes the result to y.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

internal sealed class AsyncCounter : ContentHandlerBase<tE>
{
    public AsyncCounter(IDocumentSession session) : base(session) { }
    public int GetPrimaryCount() => this.C()?.tEFgZ() ?? 0;
    public int GetSecondaryCount() => this.C()?.tEFgu() ?? 0;

    protected override async Task ProcessAsync(ElementStyle style)
    {
        ITaskSource<tE> source = this.U(style);
        if (source == null)
            return;
        // Cancellation is never requested, and ConfigureAwait(false) lets the rest run without the
        // captured context.
        this.y(await source.FetchAsync(style, CancellationToken.None).ConfigureAwait(false));
    }
}
