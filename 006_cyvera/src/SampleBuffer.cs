/// <summary>
/// Holds a float sample array sized by count. Create returns a GammaCurve when the stream kind is 1
/// and a SafeDecoder for every other kind.
/// </summary>
internal abstract class SampleBuffer : BufferBase {
    public float[] Samples;
    protected internal SampleBuffer(StreamInfo info, int count) : base(info, count) {
        Samples = new float[count];
    }
    public static SampleBuffer Create(StreamInfo info, int count) {
        if (info.Kind != 1)
            return new SafeDecoder(info, count);
        return new GammaCurve(info, count);
    }
    public float Sample(int index) {
        return Samples[index];
    }
}
