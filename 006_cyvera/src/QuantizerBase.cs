/// <summary>
/// An abstract point mapper on a cursor base; subclasses map indices and map or unmap image buffers
/// per component. Create always returns a q6 built from the source and parameters.
/// </summary>
internal abstract class QuantizerBase : CursorBase, IPointMapper, PlaneView {
	public QuantizerBase(IMetricSet metrics, DecodeParams parameters) : base(metrics, parameters) {
	}

	public static QuantizerBase Create(vM source, DecodeParams parameters) {
		return new q6(source, parameters);
	}

	public abstract int MapIndex(int index);

	public abstract ImageBuffer MapPoint(ImageBuffer buffer, int component);

	public abstract ImageBuffer UnmapPoint(ImageBuffer buffer, int component);
}
