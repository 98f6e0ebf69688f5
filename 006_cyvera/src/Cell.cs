/// <summary>
/// Base of the block transforms: Z6Fge gives the data type of the buffers, U6FgZ runs the
/// forward and U6Fgu the inverse transform on them. Written from its subclass FloatBlockTransform.
/// </summary>
internal abstract class Cell
{
    public abstract int Z6Fge();

    public abstract void U6FgZ(object source, int sourceOffset, int sourceStride, int count, object target, int targetOffset, int targetStride, object scratch, int scratchOffset, int scratchStride);

    public abstract void U6Fgu(object source, int sourceOffset, int sourceStride, int count, object target, int targetOffset, int targetStride, object scratch, int scratchOffset, int scratchStride);
}
