/*
 * Wraps a LocatorValue and exposes its parts as get/set pairs that raise a Changed event. Each
 * setter first records the whole current value. It then compares the new part with the stored one
 * through IntConverter, writes it only when they differ, and notifies handlers with the old and
 * new whole values. The fragment, suffix and extension getters add a separator only when the part
 * is non-empty. Handlers are added and removed without locks.
 */
using System;

using System.Threading;

internal sealed class ObservableSetting : IDataRecord, IEntryData {
	/// <summary>
	/// Event data carrying the whole value before and after a change, plus a flag that only the
	/// fragment setter sets to true.
	/// </summary>
	internal sealed class ChangedEventArgs : EventArgs {
		private bool isRemove;

		private string oldValue;

		private string newValue;

		public ChangedEventArgs(bool isRemove, string oldValue, string newValue) {
			this.SetIsRemove(isRemove);
			this.SetOldValue(oldValue);
			this.SetNewValue(newValue);
		}

		/// <summary>
		/// Returns the negation of IntConverter.Z applied to the old and new values, the same helper
		/// most setters use to compare input.
		/// </summary>
		public bool IsDifferent() {
			return !IntConverter.Z(this.OldValue(), this.NewValue());
		}

		public bool IsRemove() {
			return this.isRemove;
		}

		private void SetIsRemove(bool value) {
			this.isRemove = value;
		}

		public string OldValue() {
			return this.oldValue;
		}

		private void SetOldValue(string value) {
			this.oldValue = value;
		}

		public string NewValue() {
			return this.newValue;
		}

		private void SetNewValue(string value) {
			this.newValue = value;
		}
	}

	private readonly LocatorValue source;

	private EventHandler<ChangedEventArgs> changed;

	internal ObservableSetting(string value)
	: this(new LocatorValue(value)) {
	}

	internal ObservableSetting(LocatorValue value) {
		// A null argument becomes an empty LocatorValue, so source is never null.
		this.source = value ?? new LocatorValue(string.Empty);
	}

	/// <summary>
	/// Lock-free add: combines the handler with the delegate just read and swaps it in only if the
	/// field still holds that delegate. Otherwise it retries, so concurrent adds are not lost.
	/// </summary>
	public void AddChangedHandler(EventHandler<ChangedEventArgs> handler) {
		EventHandler<ChangedEventArgs> current = this.changed;
		EventHandler<ChangedEventArgs> previous;
		do {
			previous = current;
			EventHandler<ChangedEventArgs> combined = (EventHandler<ChangedEventArgs>)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref this.changed, combined, previous);
		} while (!ReferenceEquals(current, previous));
	}

	/// <summary>
	/// Uses the same compare-and-swap loop as adding; removing a handler that is not attached
	/// leaves the list unchanged.
	/// </summary>
	public void RemoveChangedHandler(EventHandler<ChangedEventArgs> handler) {
		EventHandler<ChangedEventArgs> current = this.changed;
		EventHandler<ChangedEventArgs> previous;
		do {
			previous = current;
			EventHandler<ChangedEventArgs> remaining = (EventHandler<ChangedEventArgs>)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref this.changed, remaining, previous);
		} while (!ReferenceEquals(current, previous));
	}

	public LocatorValue Source() {
		return this.source;
	}

	public string Name() {
		return this.source.Z();
	}

	public bool IsEmpty() {
		return this.source.u();
	}

	public string Title() {
		return this.source.kuh();
	}

	public void Title(string value) {
		this.source.kue(value);
	}

	public string Description() {
		return this.source.kui();
	}

	public void Description(string value) {
		this.source.u(value);
	}

	public string Fragment() {
		return PrefixIfPresent(this.source.U(), ResourceStringDecoder.GetString(508184789));
	}

	/// <summary>
	/// Input is normalised before the comparison. A value that IntConverter.Z matches against '#'
	/// at index 0 loses its first character, and an empty string becomes null, so clearing the
	/// fragment stores null.
	/// </summary>
	public void Fragment(string value) {
		string previous = this.source.t();
		if (value != null) {
			if (IntConverter.Z(value, '#', 0)) {
				value = value.Substring(1);
			} else if (value.Length == 0) {
				value = null;
			}
		}
		if (!IntConverter.Z(value, this.source.U())) {
			this.source.C(value);
			// This is the only path that raises the event with the flag set to true.
			this.NotifyFragmentChanged(previous);
		}
	}

	public string Location() {
		return this.source.b();
	}

	public void Location(string value) {
		string previous = this.source.t();
		// Location, query, scheme and suffix compare through IntConverter.u, while value, origin,
		// extension and fragment use IntConverter.Z.
		if (!IntConverter.u(value, this.source.b())) {
			this.source.y(value);
			this.NotifyChanged(previous);
		}
	}

	public string Query() {
		return this.source.D();
	}

	public void Query(string value) {
		string previous = this.source.t();
		if (!IntConverter.u(value, this.source.D())) {
			this.source.U(value);
			this.NotifyChanged(previous);
		}
	}

	public string Value() {
		return this.source.t();
	}

	public void Value(string value) {
		string previous = this.source.t();
		if (!IntConverter.Z(value, this.source.t())) {
			this.source.b(value);
			this.NotifyChanged(previous);
		}
	}

	public string Origin() {
		// When y() yields null or empty, falls back to a resource-string prefix joined to M().
		string origin = this.source.y();
		if (!string.IsNullOrEmpty(origin)) {
			return origin;
		}
		return ResourceStringDecoder.GetString(508168406) + this.source.M();
	}

	public void Origin(string value) {
		string previous = this.source.t();
		if (!IntConverter.Z(value, this.source.M())) {
			this.source.D(value);
			this.NotifyChanged(previous);
		}
	}

	public string Scheme() {
		return this.source.e();
	}

	public void Scheme(string value) {
		string previous = this.source.t();
		if (!IntConverter.u(value, this.source.e())) {
			this.source.t(value);
			this.NotifyChanged(previous);
		}
	}

	public string Suffix() {
		return SuffixIfPresent(this.source.m(), ResourceStringDecoder.GetString(508184633));
	}

	public void Suffix(string value) {
		string previous = this.source.t();
		if (!IntConverter.u(value, this.source.m())) {
			this.source.M(value);
			this.NotifyChanged(previous);
		}
	}

	public string Extension() {
		return PrefixIfPresent(this.source.k(), ResourceStringDecoder.GetString(508168414));
	}

	public void Extension(string value) {
		string previous = this.source.t();
		if (!IntConverter.Z(value, this.source.k())) {
			this.source.e(value);
			this.NotifyChanged(previous);
		}
	}

	/// <summary>
	/// Unlike the part setters, this compares against the whole current value; ReplaceValue behaves
	/// identically.
	/// </summary>
	public void ReplaceSource(string value) {
		string previous = this.source.t();
		if (!IntConverter.Z(previous, value)) {
			this.source.b(value);
			this.NotifyChanged(previous);
		}
	}

	public void ReplaceValue(string value) {
		string previous = this.source.t();
		if (!IntConverter.Z(previous, value)) {
			this.source.b(value);
			this.NotifyChanged(previous);
		}
	}

	/// <summary>
	/// Fires with old and new both set to the current value, so handlers are called even though
	/// nothing changed.
	/// </summary>
	public void RaiseChanged() {
		this.changed?.Invoke(this, new ChangedEventArgs(false, this.source.t(), this.source.t()));
	}

	public override string ToString() {
		return this.source.t();
	}

	private void NotifyFragmentChanged(string previous) {
		this.changed?.Invoke(this, new ChangedEventArgs(true, previous, this.source.t()));
	}

	/// <summary>
	/// Reads the whole value after the write, so NewValue reflects it; the null-conditional call
	/// skips the event when no handler is attached.
	/// </summary>
	private void NotifyChanged(string previous) {
		this.changed?.Invoke(this, new ChangedEventArgs(false, previous, this.source.t()));
	}

	/// <summary>
	/// Null or empty input gives an empty string rather than a bare prefix; for example, "a" with
	/// prefix "p" gives "pa".
	/// </summary>
	private static string PrefixIfPresent(string value, string prefix) {
		if (!string.IsNullOrEmpty(value)) {
			return prefix + value;
		}
		return string.Empty;
	}

	private static string SuffixIfPresent(string value, string suffix) {
		if (!string.IsNullOrEmpty(value)) {
			return value + suffix;
		}
		return string.Empty;
	}
}
