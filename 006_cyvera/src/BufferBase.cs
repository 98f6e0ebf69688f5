/*
 * Holds a StreamInfo source and a generation number for subclasses, plus the platform newline
 * string that all subclasses share.
 */
using System;

internal abstract class BufferBase
{
    protected internal StreamInfo source;

    protected internal int generation;

    protected internal static readonly string NewLine = Environment.NewLine;

    protected internal BufferBase(StreamInfo source, int generation)
    {
        this.source = source;
        this.generation = generation;
    }
}
