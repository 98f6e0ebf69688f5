/// <summary>
/// Gives Cell's object-typed transform hooks a float[] form. Each override casts its three buffer
/// arguments to float[] and passes every offset, stride and count unchanged to the abstract Forward
/// or Inverse supplied by a subclass.
/// </summary>
internal abstract class FloatBlockTransform : Cell {
    public abstract void Forward(float[] source, int sourceOffset, int sourceStride, int count, float[] target, int targetOffset, int targetStride, float[] scratch, int scratchOffset, int scratchStride);
    public abstract void Inverse(float[] source, int sourceOffset, int sourceStride, int count, float[] target, int targetOffset, int targetStride, float[] scratch, int scratchOffset, int scratchStride);
    protected FloatBlockTransform() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int Z6Fge() {
        return 4;
    }
    public override void U6FgZ(object source, int sourceOffset, int sourceStride, int count, object target, int targetOffset, int targetStride, object scratch, int scratchOffset, int scratchStride) {
        // U6FgZ maps to Forward and U6Fgu to Inverse. A buffer that is not a float[] throws
        // InvalidCastException here, while null passes the cast and arrives as null.
        Forward((float[])source, sourceOffset, sourceStride, count, (float[])target, targetOffset, targetStride, (float[])scratch, scratchOffset, scratchStride);
    }
    public override void U6Fgu(object source, int sourceOffset, int sourceStride, int count, object target, int targetOffset, int targetStride, object scratch, int scratchOffset, int scratchStride) {
        Inverse((float[])source, sourceOffset, sourceStride, count, (float[])target, targetOffset, targetStride, (float[])scratch, scratchOffset, scratchStride);
    }
}
