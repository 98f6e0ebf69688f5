/*
 * Tracks one fetch task and keeps its latest result. GetState reports Completed when the task
 * handle says so. It reports Pending while a handle exists but the base returns no C(), and Idle
 * in every other case, including when there is no handle.
 */
using System;

using System.Threading;
using System.Threading.Tasks;

internal sealed class ContentHandler<T0> : ContentHandlerBase<T0> where T0 : IWebSocketSource {
	private T0 current;

	public ContentHandler(IDocumentSession session)
	: base(session) {
	}

	public T0 Current() {
		return this.current;
	}

	private void SetCurrent(T0 value) {
		this.current = value;
	}

	public HandlerResult GetState() {
		TaskHandleBase handle = this.O7FgZ();
		if (handle != null) {
			if (handle.mAFgu()) {
				return HandlerResult.Completed;
			}
			if (base.C() == null) {
				return HandlerResult.Pending;
			}
		}
		return HandlerResult.Idle;
	}

	/// <summary>
	/// CancellationToken.None is passed, so this call cannot cancel the fetch; a null source leaves
	/// the previous result in place.
	/// </summary>
	protected override async Task ExecuteAsync(ElementStyle style) {
		ITaskSource<T0> source = this.U(style);
		if (source != null) {
			T0 result = await source.FetchAsync(style, CancellationToken.None).ConfigureAwait(false);
			this.SetCurrent(result);
		}
	}
}
