/*
 * A plain mutable holder of public layout counters and flags; it enforces no ranges, and every
 * field starts at its default value.
 */
using System;

internal sealed class LayoutState {
    public byte Marker;

    public int Index;

    public int Start;

    public int Previous;

    public int Length;

    public int Current;

    public int Count;

    public bool HasFirst;

    public int Remaining;

    public bool Completed;

    public Bj Area;

    public bool Stopped;

    public LayoutState() { }
}
