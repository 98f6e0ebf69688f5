/*
 * Tracks whether a query matches a style host and raises a change event when that state flips. The
 * constructor records the initial state and subscribes to the host; each host change re-evaluates
 * and compares. Handlers are stored under the same key used as the event type.
 */
using System;
using System.ComponentModel.Design;
#pragma warning disable CS0618 // Type or member is obsolete

internal sealed class SourceWatcher : EventSource, @in, Settings {
	private readonly zx query;
	private bool matches;
	public SourceWatcher(StyleHost host, zx query) {
		this.query = query;
		// The state is computed before subscribing, so the first host change is compared against a
		// known starting value.
		this.matches = this.Evaluate(host);
		host.L += new xS(this.OnHostChanged);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void AddChanged(xS handler) {
		this.AddHandler(StringConstants.TextKey12, handler, false);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void RemoveChanged(xS handler) {
		this.RemoveHandler(StringConstants.TextKey12, handler, false);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public string Media() {
		return query.Z;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public zx Query() {
		return query;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsActive() {
		return this.matches;
	}
	private bool Evaluate(StyleHost host) {
		return false;
	}
	private void OnHostChanged(object sender, ElementNode args) {
		StyleHost host = (StyleHost)sender;
		bool current = this.Evaluate(host);
		// Only a real transition raises the event; a repeat result stays silent.
		if (current != this.matches) {
			MediaQueryListEvent changeEvent = new MediaQueryListEvent(StringConstants.TextKey12, false, false, query.Z, current);
			((EventSource)this).Raise((ElementNode)changeEvent);
		}
		// The stored state is updated after Raise, so handlers reading IsActive during the event
		// still see the old value.
		this.matches = current;
	}
}
