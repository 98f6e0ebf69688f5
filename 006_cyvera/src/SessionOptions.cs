/*
 * Holds one set of processing settings whose constructor assigns every default through the
 * setters, so the clamping in those setters applies from the start. Any change of depth or limit
 * always discards the index list. A progress event can be subscribed and unsubscribed from several
 * threads without locks. A font cache keyed by integer is created once and shared by reference
 * with every caller.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class SessionOptions : IProcessingOptions {
	private Cc category;
	private string label;
	private int depth;
	private int limit;
	private int[] indices;
	private bool enabled;
	private bool visible;
	private bool strict;
	private bool trimmed;
	private bool cached;
	private bool active;
	private bool ready;
	private bool paused;
	private bool locked;
	private bool overlapping;
	private bool reversed;
	private FZ layout;
	private ProgressHandler changed;
	/// <summary>
	/// Created only in the constructor and never replaced, so every GetCache caller sees and
	/// mutates the same dictionary.
	/// </summary>
	private readonly Dictionary<int, FontFile2> cache;

	public
	SessionOptions() {
		this.SetCategory(default(Cc));
		this.SetLabel(string.Empty);
		this.SetTrimmed(true);
		this.SetCached(false);
		// SetDepth and SetLimit each call SetIndices with null, so after construction Indices
		// returns an empty array rather than null.
		this.SetDepth(0);
		this.SetLimit(int.MaxValue);
		this.SetActive(true);
		this.SetVisible(true);
		this.SetStrict(true);
		this.SetReady(true);
		this.SetEnabled(false);
		this.SetPaused(true);
		this.SetLocked(true);
		this.SetOverlapping(true);
		this.SetReversed(false);
		this.SetLayout(new FZ());
		this.cache = new Dictionary<int, FontFile2>();
	}

	internal override IStreamReader Owner() {
		return null;
	}

	public Cc Category() {
		return category;
	}

	public void SetCategory(Cc value) {
		category = value;
	}

	public string Label() {
		return label;
	}

	public void SetLabel(string value) {
		label = value;
	}

	public int Depth() {
		return depth;
	}

	public void SetDepth(int value) {
		// Negative input is stored as zero, so -3 gives 0. The call that follows replaces any
		// earlier index list with an empty one.
		depth = value < 0 ? 0 : value;
		this.SetIndices((int[])null);
	}

	public int Limit() {
		return limit;
	}

	public void SetLimit(int value) {
		// Values below 1 are raised to 1, so zero or negative input yields a limit of 1.
		limit = value < 1 ? 1 : value;
		this.SetIndices((int[])null);
	}

	public int[] Indices() {
		return indices;
	}

	/// <summary>
	/// Null becomes a new empty array. Otherwise every entry is checked first, and one negative
	/// entry throws IndexOutOfRangeException while the old array stays in place. An accepted array
	/// is kept by reference, so later edits by the caller show through Indices.
	/// </summary>
	public void SetIndices(int[] value) {
		if (value == null)
			value = new int[0];
		else {
			for (int i = 0, ic = value.Length; i < ic; i++)
				if (value[i] < 0) throw new IndexOutOfRangeException();
		}
		indices = value;
	}

	public bool Enabled() {
		return enabled;
	}

	public void SetEnabled(bool value) {
		enabled = value;
	}

	public bool Visible() {
		return visible;
	}

	public void SetVisible(bool value) {
		visible = value;
	}

	public bool Strict() {
		return strict;
	}

	public void SetStrict(bool value) {
		strict = value;
	}

	public bool Trimmed() {
		return trimmed;
	}

	public void SetTrimmed(bool value) {
		trimmed = value;
	}

	public bool Cached() {
		return cached;
	}

	public void SetCached(bool value) {
		cached = value;
	}

	public bool Active() {
		return active;
	}

	public void SetActive(bool value) {
		active = value;
	}

	public bool Ready() {
		return this.ready;
	}

	public void SetReady(bool value) {
		this.ready = value;
	}

	public bool Paused() {
		return this.paused;
	}

	public void SetPaused(bool value) {
		this.paused = value;
	}

	public bool Locked() {
		return this.locked;
	}

	public void SetLocked(bool value) {
		this.locked = value;
	}

	public bool Overlapping() {
		return this.overlapping;
	}

	public void SetOverlapping(bool value) {
		this.overlapping = value;
	}

	public bool Reversed() {
		return this.reversed;
	}

	public void SetReversed(bool value) {
		this.reversed = value;
	}

	public FZ Layout() {
		return this.layout;
	}

	public void SetLayout(FZ value) {
		this.layout = value;
	}

	/// <summary>
	/// Builds the combined list from the value last read and publishes it only if the field still
	/// holds that value. If another thread changed it meanwhile, CompareExchange returns the newer
	/// list and the loop retries, so concurrent subscriptions are not lost.
	/// </summary>
	public void Changed(ProgressHandler handler) {
		ProgressHandler current = this.changed;
		ProgressHandler previous;
		do {
			previous = current;
			ProgressHandler combined = (ProgressHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref this.changed, combined, previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	/// <summary>
	/// Uses the same retry loop as Changed. Delegate.Remove leaves the list unchanged when the
	/// handler is absent, and it yields null when the last handler is removed.
	/// </summary>
	public void Unchanged(ProgressHandler handler) {
		ProgressHandler current = this.changed;
		ProgressHandler previous;
		do {
			previous = current;
			ProgressHandler remaining = (ProgressHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref this.changed, remaining, previous);
		}
		while (!ReferenceEquals(current, previous));
	}

	internal void OnChanged(int value, int total) {
		// The null-conditional reads the field once, so a concurrent unsubscribe between the check
		// and the call cannot cause a null dereference.
		changed?.Invoke(value, total);
	}

	internal Dictionary<int, FontFile2> GetCache() {
		return this.cache;
	}

	public delegate void ProgressHandler(int value, int total);
}
