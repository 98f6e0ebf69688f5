/*
 * Holds an on/off flag read and set through accessors, beside a fixed 64-entry short buffer.
 */
using System;
#pragma warning disable CS0618 // Type or member is obsolete

internal sealed class BitState {
	private bool enabled;
	internal readonly short[] buffer = new short[64];
	internal BitState() {
	}
	public bool Enabled() {
		return enabled;
	}
	public void SetEnabled(bool value) {
		enabled = value;
	}
}
