/// <summary>
/// Plain mutable options holder; each instance gets its own eight-element sbyte buffer.
/// </summary>
internal sealed class RenderOptions3
{
    public bool Enabled;

    public int Level;

    public bool Compressed;

    public bool Embedded;

    public sbyte[] Buffer = new sbyte[8];
}
