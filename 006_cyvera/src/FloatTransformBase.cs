/// <summary>
/// Turns the object-typed record calls into float-array calls. WriteRecord casts all three buffers
/// to float[] and calls ProcessForward; ReadRecord does the same and calls ProcessInverse. Any
/// other array type throws InvalidCastException. Offsets, lengths and steps pass through unchanged,
/// so each subclass decides how they are used. Compression always reports 4.
/// </summary>
internal abstract class FloatTransformBase : ImageCodec
{
    public abstract void ProcessForward(float[] first, int firstOffset, int firstLength, int firstStep, float[] second, int secondOffset, int secondLength, int secondStep, float[] third, int thirdOffset, int thirdStep);

    public abstract void ProcessInverse(float[] first, int firstOffset, int firstLength, int firstStep, float[] second, int secondOffset, int secondLength, int secondStep, float[] third, int thirdOffset, int thirdStep);

    public override int Compression()
    {
        return 4;
    }

    public override void WriteRecord(object first, int firstOffset, int firstLength, int firstStep, object second, int secondOffset, int secondLength, int secondStep, object third, int thirdOffset, int thirdStep)
    {
        ProcessForward((float[])first, firstOffset, firstLength, firstStep, (float[])second, secondOffset, secondLength, secondStep, (float[])third, thirdOffset, thirdStep);
    }

    public override void ReadRecord(object first, int firstOffset, int firstLength, int firstStep, object second, int secondOffset, int secondLength, int secondStep, object third, int thirdOffset, int thirdStep)
    {
        ProcessInverse((float[])first, firstOffset, firstLength, firstStep, (float[])second, secondOffset, secondLength, secondStep, (float[])third, thirdOffset, thirdStep);
    }
}
