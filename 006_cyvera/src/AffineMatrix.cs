/// <summary>
/// Holds a flat list of transform values and presents them as a named function call. It uses the 2D
/// name when there are exactly 6 values and the 3D name otherwise. Each value becomes a ColorValue2
/// argument, and the label is the function name wrapped around those arguments joined by a resource
/// separator. ToMatrix expands the 6-value form into a 16-entry Matrix4 and passes any other length
/// through unchanged.
/// </summary>
internal sealed class AffineMatrix : IShape, ExpressionBase, INamed {
    internal AffineMatrix(double[] values) {
        values6 = values;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetFunctionName() => values6.Length != 6 ? Keywords2.Matrix3d : Keywords2.Matrix;
    [System.Runtime.CompilerServices.SpecialName]
    public INamed[] GetArguments() {
        INamed[] arguments = new INamed[values6.Length];
        for (int i = 0; i < arguments.Length; i++)
            arguments[i] = (INamed)new ColorValue2(values6[i], ColorValue2.ColorSpace.Default);
        return arguments;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetLabel() => IntConverter.FormatFunction(GetFunctionName(), CollectionHelper.Join<INamed>(GetArguments(), ResourceStringDecoder.GetString(508184828)));
    public double this[int index] {
        get => values6[index];
    }
    public Matrix4 ToMatrix(IMeasureSource source) {
        double[] values = values6;
        // With six values a..f in array order, the first four entries become a, c, 0, e and the
        // next four b, d, 0, f. An identity tail follows for the third axis and the translation
        // row.
        if (values.Length == 6)
            values = new double[]
                {
                    values6[0],
                    values6[2],
                    0,
                    values6[4],
                    values6[1],
                    values6[3],
                    0,
                    values6[5],
                    0,
                    0,
                    1.0,
                    0,
                    0,
                    0,
                    0,
                    1.0
                };
        return new Matrix4(values);
    }
    private readonly double[] values6;
}
