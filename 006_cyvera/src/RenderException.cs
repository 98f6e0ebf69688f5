/*
 * An internal-only exception, created with or without a message.
 */
using System;

internal sealed class RenderException : Exception {
    internal RenderException(string message) : base(message) { }

    internal RenderException() { }
}
