/*
 * Wraps a PDF DeviceN colour-space array, whose entries at indexes 1, 2 and 3 hold the colorant
 * names, the alternate space and the tint transform. Instances come from FromNode. A colour is
 * converted by running its values through the tint transform and passing the result to the
 * alternate space.
 */
using System.Linq;

internal sealed class DeviceNColorSpace : NumericValue
{
    private DeviceNColorSpace(PdfArray array)
       : base(array)
    {
    }
    public override ColorFamily Family => ColorFamily.DeviceN;
    public NumericValue GetContext()
    {
       // Index 2 may be a bare name, which is resolved through FromType, or an array describing a
       // full space, which is resolved through FromNode.
       PdfObject alternate = ArrayAccess.C(NodeExtensions.ToBa(this), 2, new ObjectKind[2]
       {
          ObjectKind.Name,
          ObjectKind.Array
       });
       if (alternate is PdfName)
       {
          PdfName name = (PdfName)alternate;
          return NumericValue.FromType(name);
       }
       return NumericValue.FromNode((PdfArray)alternate);
    }
    public override int ComponentCount
    {
       get
       {
          PdfArray array = ArrayAccess.C(NodeExtensions.ToBa(this), 1, new ObjectKind[2]
          {
             ObjectKind.Name,
             ObjectKind.Array
          }) as PdfArray;
          // Anything other than an array at index 1, such as a single name, counts as one
          // component.
          if (array == null)
          {
             return 1;
          }
          return array.Count;
       }
    }
    public ColorTransform GetTintTransform()
    {
       return ColorTransform.Z((ChangeTracker)(object)ArrayAccess.C(NodeExtensions.ToBa(this), 3, new ObjectKind[2]
       {
          ObjectKind.Dictionary,
          ObjectKind.Stream
       }));
    }
    /// <summary>
    /// Every component starts at 1.0, so two components give [1.0, 1.0].
    /// </summary>
    internal override ColorEntry InitialColor => new ColorEntry(this, (PageMarginsBase)null, Enumerable.Repeat(1.0, ComponentCount).ToArray());
    /// <summary>
    /// Each component gets a 0,1 pair, so three components give 0,1,0,1,0,1.
    /// </summary>
    internal override double[] DefaultDecode => Enumerable.Range(0, ComponentCount * 2).Select<int, double>(i => i % 2).ToArray();
    internal override bool TryGetValues(double[] values, out double first, out double second, out double third)
    {
       // If the number of inputs is wrong, all three outputs are set to NaN and the tint transform
       // is never called.
       if (values.Length != ComponentCount)
       {
          first = (second = (third = double.NaN));
          return false;
       }
       return this.GetContext().TryGetValues(GetTintTransform().XKFgZ(values), out first, out second, out third);
    }
    public static DeviceNColorSpace FromNode(PdfArray array)
    {
       return NodeExtensions.GetOrCreate<DeviceNColorSpace>((ObjectOwner)array, () => new DeviceNColorSpace(array));
    }
}
